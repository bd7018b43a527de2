// Stand-in for the Unity engine: Canvas, a plain holder of its camera.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }

		public static void ForceUpdateCanvases() { }
	}
}
