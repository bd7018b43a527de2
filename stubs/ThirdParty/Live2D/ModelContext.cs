// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the state of one model. It holds the
// parameter values; a model here has no drawables, so draw() only lets the draw param set up.
using System.Collections.Generic;

namespace live2d
{
	public class ModelContext
	{
		private ALive2DModel model;
		private string source = string.Empty;
		private Dictionary<string, float> paramValues = new Dictionary<string, float>();

		public ModelContext(ALive2DModel model)
		{
			this.model = model;
		}

		internal void init(string source)
		{
			this.source = source;
			paramValues.Clear();
			UtDebug.println("Live2D stand-in: model loaded " + source);
		}

		public void setParamFloat(string paramID, float value)
		{
			paramValues[paramID] = value;
		}

		public float getParamFloat(string paramID)
		{
			float value;
			if (paramValues.TryGetValue(paramID, out value))
			{
				return value;
			}
			return 0.0f;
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
