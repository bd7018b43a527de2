// Stand-in for the Unity engine: EventSystem, the holder of the current selection (there is no pointer input here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		public static EventSystem current
		{
			get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
			set
			{
				int index = s_Systems.IndexOf(value);
				if (index >= 0)
				{
					s_Systems.RemoveAt(index);
					s_Systems.Insert(0, value);
				}
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard) return;
			if (selected == m_CurrentSelected) return;
			m_SelectionGuard = true;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			m_SelectionGuard = false;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!s_Systems.Contains(this)) s_Systems.Add(this);
		}

		protected override void OnDisable()
		{
			s_Systems.Remove(this);
			base.OnDisable();
		}

		public override string ToString() { return "<b>Selected:</b>" + currentSelectedGameObject; }
	}
}
