// Stand-in for the Unity engine: Time. Game time advances a fixed step of 1/30 s per
// EngineHost.Frame(); realtimeSinceStartup is the real wall-clock time (the scripts compare it with DateTime.Now).
using System.Diagnostics;

namespace UnityEngine
{
	public sealed class Time
	{
		public const float FrameStep = 1f / 30f;

		static double s_Time;          // accumulated in double so that n frames give n/30 s exactly
		static double s_UnscaledTime;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();

		public static float time { get { return (float)s_Time; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return (float)s_Time - EngineLoop.s_LevelLoadTime; } }

		internal static void Advance()
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = FrameStep;
			s_UnscaledTime += 1.0 / 30.0;
			s_DeltaTime = FrameStep * s_TimeScale;
			s_Time += s_TimeScale / 30.0;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
			s_Clock.Restart();
		}
	}
}
