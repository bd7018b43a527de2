// Stand-in for the Unity engine: Scrollbar; value is clamped to 0..1 and fires onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		private float m_Value;
		private float m_Size = 0.2f;
		private int m_NumberOfSteps;
		private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }
		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; } }

		public float value
		{
			get
			{
				float v = m_Value;
				if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return v;
			}
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_Value == v) return;
				m_Value = v;
				m_OnValueChanged.Invoke(this.value);
			}
		}
	}
}
