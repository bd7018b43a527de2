// Stand-in for the Unity engine: Input. Nothing is pressed unless the host sets EngineHost.Touches,
// MouseButtons or MousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		public static Touch[] touches { get { return EngineHost.Touches.ToArray(); } }
		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

		public static bool GetMouseButton(int button) { return EngineHost.MouseButtons.Contains(button); }

		internal static void ResetState()
		{
			EngineHost.Touches.Clear();
			EngineHost.MouseButtons.Clear();
			EngineHost.MousePosition = Vector3.zero;
		}
	}
}
