// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): its debug printer, handed on to Debug.Log.
using UnityEngine;

namespace live2d
{
	public class UtDebug
	{
		public static void println(string msg)
		{
			Debug.Log(msg);
		}

		public static void print(string msg)
		{
			Debug.Log(msg);
		}
	}
}
