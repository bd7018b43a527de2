// Stand-in for the Unity engine: Screen and SystemInfo, fixed values taken from EngineHost's settings.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
		public static float dpi { get { return EngineHost.ScreenDpi; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return EngineHost.DeviceUniqueIdentifier; } }
		public static string deviceModel { get { return EngineHost.DeviceModel; } }
		public static string deviceName { get { return EngineHost.DeviceName; } }
		public static string operatingSystem { get { return EngineHost.OperatingSystem; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static string graphicsDeviceVendor { get { return "StandIn"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
		public static string processorType { get { return "ARMv7"; } }
		public static int processorCount { get { return 4; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsVibration { get { return true; } }
	}
}
