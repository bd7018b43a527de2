// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the SDK's start-up class.
// init() only notes that the SDK was started; there is no native library to start.
using UnityEngine;

namespace live2d
{
	public class Live2D
	{
		private static bool initialized = false;

		public static void init()
		{
			if (initialized)
			{
				return;
			}
			initialized = true;
			Debug.Log("Live2D stand-in: init");
		}
	}
}
