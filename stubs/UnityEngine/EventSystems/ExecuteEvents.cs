// Stand-in for the Unity engine: ExecuteEvents, which really calls a handler interface on the target's components.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			T t = data as T;
			if (t == null) throw new System.ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			return t;
		}

		private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IInitializePotentialDragHandler> s_InitializePotentialDragHandler = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IBeginDragHandler> s_BeginDragHandler = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IDragHandler> s_DragHandler = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IEndDragHandler> s_EndDragHandler = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<IScrollHandler> s_ScrollHandler = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
		private static readonly EventFunction<ISelectHandler> s_SelectHandler = (h, d) => h.OnSelect(d);
		private static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (h, d) => h.OnDeselect(d);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return s_InitializePotentialDragHandler; } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return s_BeginDragHandler; } }
		public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return s_EndDragHandler; } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return s_ScrollHandler; } }
		public static EventFunction<ISelectHandler> selectHandler { get { return s_SelectHandler; } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return s_DeselectHandler; } }

		// The enabled components of the target that implement T (Unity skips disabled Behaviours).
		private static void GetEventList<T>(GameObject go, List<IEventSystemHandler> results) where T : IEventSystemHandler
		{
			results.Clear();
			if (go == null || !go.activeInHierarchy) return;
			Component[] components = go.GetComponents<Component>();
			foreach (Component c in components)
			{
				if (!(c is T)) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				results.Add((IEventSystemHandler)c);
			}
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<IEventSystemHandler> handlers = new List<IEventSystemHandler>();
			GetEventList<T>(target, handlers);
			foreach (IEventSystemHandler h in handlers)
			{
				try
				{
					functor((T)h, eventData);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			Transform t = root != null ? root.transform : null;
			while (t != null)
			{
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
				t = t.parent;
			}
			return null;
		}
	}
}
