// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the state of one model. It notes where
// the model came from; a model here has no drawables, so draw() only lets the draw param set up.
namespace live2d
{
	public class ModelContext
	{
		private ALive2DModel model;
		private string source = string.Empty;

		public ModelContext(ALive2DModel model)
		{
			this.model = model;
		}

		internal void init(string source)
		{
			this.source = source;
			UtDebug.println("Live2D stand-in: model loaded " + source);
		}

		public void update()
		{
		}

		public void draw(DrawParam dp)
		{
			dp.setupDraw();
		}
	}
}
