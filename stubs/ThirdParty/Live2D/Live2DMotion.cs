// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): a motion. Motion files are not parsed:
// a motion only has its name, moves no parameter and lasts no time.
namespace live2d
{
	public class Live2DMotion
	{
		private string name;

		public Live2DMotion(string name)
		{
			this.name = name;
		}

		public static Live2DMotion loadMotion(string name)
		{
			return new Live2DMotion(name);
		}
	}
}
