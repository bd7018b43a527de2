// Stand-in for the Unity engine: ScrollRect, holding its content and scroll position; setting a position moves the content.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		public enum MovementType
		{
			Elastic = 1,
			Clamped = 2
		}

		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }

		private RectTransform viewRect { get { return transform as RectTransform; } }

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalizedPosition(0); }
			set { SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		// Content and view edges along an axis, in the view's space (content pivot and anchors taken as set).
		private bool GetExtents(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
		{
			contentMin = contentSize = viewMin = viewSize = 0f;
			RectTransform view = viewRect;
			if (content == null || view == null) return false;
			Rect vr = view.rect;
			Rect cr = content.rect;
			viewMin = vr.min[axis];
			viewSize = vr.size[axis];
			contentSize = cr.size[axis];
			contentMin = content.localPosition[axis] + cr.min[axis];
			return true;
		}

		private float GetNormalizedPosition(int axis)
		{
			float contentMin, contentSize, viewMin, viewSize;
			if (!GetExtents(axis, out contentMin, out contentSize, out viewMin, out viewSize)) return 0f;
			if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			float contentMin, contentSize, viewMin, viewSize;
			if (!GetExtents(axis, out contentMin, out contentSize, out viewMin, out viewSize)) return;
			float hidden = contentSize - viewSize;
			float newMin = viewMin - value * hidden;
			float offset = newMin - contentMin;
			Vector3 lp = content.localPosition;
			if (Mathf.Abs(offset) > 0.01f)
			{
				lp[axis] += offset;
				content.localPosition = lp;
				velocity = new Vector2(axis == 0 ? 0f : velocity.x, axis == 1 ? 0f : velocity.y);
			}
		}

		public void StopMovement() { velocity = Vector2.zero; }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }

		// A drag moves the content by the pointer's delta along the enabled axes.
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null || !IsActive()) return;
			Vector2 d = eventData.delta;
			if (!horizontal) d.x = 0f;
			if (!vertical) d.y = 0f;
			if (d == Vector2.zero) return;
			content.localPosition += new Vector3(d.x, d.y, 0f);
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (content == null || !IsActive()) return;
			Vector2 d = data.scrollDelta * scrollSensitivity;
			d.y *= -1f;
			if (!horizontal) d.x = 0f;
			if (!vertical) d.y = 0f;
			if (d == Vector2.zero) return;
			content.localPosition += new Vector3(d.x, d.y, 0f);
		}
	}
}
