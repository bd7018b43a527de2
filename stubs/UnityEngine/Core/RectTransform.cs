// Stand-in for the Unity engine: RectTransform. A plain holder of the layout values; anchoredPosition is
// kept as localPosition.xy (the layout system is not run), rect follows sizeDelta and the parent's rect.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				m_SizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, m_Pivot);
			}
		}

		Vector2 ParentSize
		{
			get
			{
				RectTransform p = m_Parent as RectTransform;
				if ((object)p == null) return Vector2.zero;
				Rect r = p.rect;
				return new Vector2(r.width, r.height);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta + Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 sd = m_SizeDelta;
			sd[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
			m_SizeDelta = sd;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchorValue = end ? 1f : 0f;
			Vector2 v = m_AnchorMin; v[axis] = anchorValue; m_AnchorMin = v;
			v = m_AnchorMax; v[axis] = anchorValue; m_AnchorMax = v;
			v = m_SizeDelta; v[axis] = size; m_SizeDelta = v;
			v = anchoredPosition;
			v[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
			anchoredPosition = v;
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			if (fourCornersArray == null || fourCornersArray.Length < 4) return;
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}

		public void ForceUpdateRectTransforms() { }
	}
}
