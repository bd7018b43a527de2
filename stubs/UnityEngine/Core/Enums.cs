// Stand-in for the Unity engine: small enums and the engine's exception type.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		DontSaveInEditor = 4,
		DontSave = 52
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public sealed class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public class UnityException : Exception
	{
		public UnityException() : base("A Unity Runtime error occurred!") { }
		public UnityException(string message) : base(message) { }
	}
}
