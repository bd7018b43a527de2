// Stand-in for the Unity engine: RectOffset, the left/right/top/bottom padding of a layout.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public RectOffset() { }

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
	}
}
