// Stand-in for the Unity engine: InputField; setting text fires onValueChanged (and the old onValueChange), typing is done by the host.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, ISubmitHandler
	{
		public enum ContentType
		{
			Standard = 0,
			Autocorrected = 1,
			IntegerNumber = 2,
			DecimalNumber = 3,
			Alphanumeric = 4,
			Name = 5,
			EmailAddress = 6,
			Password = 7,
			Pin = 8,
			Custom = 9
		}

		public enum InputType
		{
			Standard = 0,
			AutoCorrect = 1,
			Password = 2
		}

		public enum LineType
		{
			SingleLine = 0,
			MultiLineSubmit = 1,
			MultiLineNewline = 2
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		private string m_Text = string.Empty;
		private SubmitEvent m_OnEndEdit = new SubmitEvent();
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public ContentType contentType { get; set; }
		public InputType inputType { get; set; }
		public LineType lineType { get; set; }
		public int characterLimit { get; set; }
		public bool readOnly { get; set; }
		public bool shouldHideMobileInput { get; set; }
		public char asteriskChar { get; set; } = '*';
		public Color selectionColor { get; set; } = new Color(0.65882355f, 0.807843149f, 1f, 0.7529412f);
		public float caretBlinkRate { get; set; } = 0.85f;
		public int caretPosition { get; set; }
		public bool isFocused { get; private set; }
		public bool multiLine { get { return lineType != LineType.SingleLine; } }

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		[Obsolete("onValueChange has been renamed to onValueChanged")]
		public OnChangeEvent onValueChange { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// Setting text cuts it to characterLimit, shows it on the text component and fires onValueChanged when it changed.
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
				m_OnValueChanged.Invoke(m_Text);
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

		public void ForceLabelUpdate() { UpdateLabel(); }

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

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			if (!isFocused) ActivateInputField();
			else DeactivateInputField();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}
	}
}
