// Stand-in for the Unity engine: InputField; setting text shows it on the text component, typing is done by the host.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, ISubmitHandler
	{
		public enum ContentType
		{
			Password = 7,
		}

		public enum InputType
		{
			Password = 2
		}

		public enum LineType
		{
			SingleLine = 0,
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		private string m_Text = string.Empty;
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public ContentType contentType { get; set; }
		public InputType inputType { get; set; }
		public LineType lineType { get; set; }
		public int characterLimit { get; set; }
		public char asteriskChar { get; set; } = '*';
		public int caretPosition { get; set; }
		public bool isFocused { get; private set; }
		public bool multiLine { get { return lineType != LineType.SingleLine; } }

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		// Setting text cuts it to characterLimit, and shows it on the text component.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? string.Empty;
				if (!multiLine) v = v.Replace("\n", "").Replace("\r", "");
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (m_Text == v) return;
				m_Text = v;
				caretPosition = v.Length;
				UpdateLabel();
			}
		}

		private void UpdateLabel()
		{
			if (textComponent != null)
			{
				bool hide = contentType == ContentType.Password || inputType == InputType.Password;
				textComponent.text = hide ? new string(asteriskChar, m_Text.Length) : m_Text;
			}
			if (placeholder != null) placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		public void ActivateInputField() { isFocused = true; }

		// Ends editing: fires onEndEdit with the text, as Unity does when the keyboard closes.
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}
	}
}
