// Stand-in for the Unity engine: Toggle; setting isOn fires onValueChanged and tells its ToggleGroup, which turns the others off.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public Graphic graphic { get; set; }
		private ToggleGroup m_Group;
		private ToggleEvent m_OnValueChanged = new ToggleEvent();
		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		private bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			ToggleGroup old = m_Group;
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (setMemberValue) m_Group = newGroup;
			if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
			if (newGroup != null && newGroup != old && isOn && IsActive()) newGroup.NotifyToggleOn(this);
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}
	}
}
