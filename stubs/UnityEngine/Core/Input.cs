// Stand-in for the Unity engine: Input. Nothing is pressed unless the host sets EngineHost.Touches,
// MouseButtons or MousePosition ("Down"/"Up" edges are not modelled: they stay false).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public float pressure { get; set; }
	}

	public sealed class Input
	{
		public static int touchCount { get { return EngineHost.Touches.Count; } }
		public static Touch[] touches { get { return EngineHost.Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return EngineHost.Touches[index]; }
		public static bool touchSupported { get { return true; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool mousePresent { get { return false; } }
		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static bool anyKey { get { return EngineHost.MouseButtons.Count > 0; } }
		public static bool anyKeyDown { get { return false; } }

		public static bool GetMouseButton(int button) { return EngineHost.MouseButtons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }

		internal static void ResetState()
		{
			EngineHost.Touches.Clear();
			EngineHost.MouseButtons.Clear();
			EngineHost.MousePosition = Vector3.zero;
		}
	}
}
