// Stand-in for the Unity engine: the layout groups (horizontal, vertical, grid), plain holders of their settings; children are not arranged.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		private RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
	}

	public class LayoutRebuilder
	{
		// Layout is not computed here: rebuilding does nothing.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}
