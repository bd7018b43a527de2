// Stand-in for the Unity engine: GraphicRaycaster, the canvas raycaster; with no screen nothing is ever hit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

		public bool ignoreReversedGraphics { get; set; } = true;
		public BlockingObjects blockingObjects { get; set; }

		public override Camera eventCamera
		{
			get
			{
				Canvas c = GetComponent<Canvas>();
				if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null;
				return c.worldCamera != null ? c.worldCamera : Camera.main;
			}
		}

		public override int sortOrderPriority
		{
			get { Canvas c = GetComponent<Canvas>(); return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; }
		}
	}
}
