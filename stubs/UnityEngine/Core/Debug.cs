// Stand-in for the Unity engine: Debug. Messages go to standard output as they happen, one line each;
// warnings start with "Warning: ", errors and exceptions with "Error: ".
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static bool developerConsoleVisible { get; set; }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Console.Out.Flush();
		}

		public static void Log(object message) { Write(Text(message)); }
		public static void Log(object message, Object context) { Write(Text(message)); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Write(string.Format(format, args)); }

		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { Write("Warning: " + Text(message)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: " + string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning: " + string.Format(format, args)); }

		public static void LogError(object message) { Write("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { Write("Error: " + Text(message)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: " + string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error: " + string.Format(format, args)); }

		// One line: the exception's type and message, and where it was thrown.
		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			if (exception == null) { Write("Error: Null"); return; }
			string where = string.Empty;
			string stack = exception.StackTrace;
			if (!string.IsNullOrEmpty(stack))
			{
				string first = stack.Split('\n')[0].Trim();
				where = " (" + first + ")";
			}
			Write("Error: " + exception.GetType().Name + ": " + exception.Message + where);
		}

		public static void Assert(bool condition) { if (!condition) Write("Error: Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Error: " + Text(message)); }
		public static void Assert(bool condition, string message) { if (!condition) Write("Error: " + message); }
		public static void Assert(bool condition, object message, Object context) { if (!condition) Write("Error: " + Text(message)); }
		public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write("Error: " + string.Format(format, args)); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}
}
