// Stand-in for the Unity engine: Debug. Messages go to standard output as they happen, one line each;
// warnings start with "Warning: ", errors and exceptions with "Error: ".
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Console.Out.Flush();
		}

		public static void Log(object message) { Write(Text(message)); }

		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }

		public static void LogError(object message) { Write("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { Write("Error: " + Text(message)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: " + string.Format(format, args)); }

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
	}
}
