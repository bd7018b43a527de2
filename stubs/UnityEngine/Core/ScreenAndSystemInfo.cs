// Stand-in for the Unity engine: Screen and SystemInfo, fixed values taken from EngineHost's settings.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return EngineHost.DeviceModel; } }
		public static string operatingSystem { get { return EngineHost.OperatingSystem; } }
	}
}
