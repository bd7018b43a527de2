// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the id of a drawable in a model.
// One instance per name, as in the SDK; ToString() gives the name (the draw params key their caches on it).
using System.Collections.Generic;

namespace live2d
{
	public class DrawDataID
	{
		private static Dictionary<string, DrawDataID> idTable = new Dictionary<string, DrawDataID>();

		private string id;

		private DrawDataID(string id)
		{
			this.id = id;
		}

		public static DrawDataID getID(string id)
		{
			DrawDataID ret;
			if (!idTable.TryGetValue(id, out ret))
			{
				ret = new DrawDataID(id);
				idTable[id] = ret;
			}
			return ret;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
