// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the SDK's own Unity model (the project's
// Live2DModelUnityCustom is a copy of it with its own draw param). Loading gives an empty model that holds its
// parameters (see ALive2DModel); it has no drawables, so drawing draws nothing.
namespace live2d
{
	public class Live2DModelUnity : ALive2DModel
	{
		private DrawParamUnity drawParamUnity;

		public Live2DModelUnity() : base()
		{
			drawParamUnity = new DrawParamUnity();
		}

		public static Live2DModelUnity loadModel(string filepath)
		{
			Live2DModelUnity ret = new Live2DModelUnity();
			loadModel_exe(ret, filepath);
			return ret;
		}

		public override void draw()
		{
			modelContext.draw(drawParamUnity);
		}

		public override DrawParam getDrawParam()
		{
			return drawParamUnity;
		}
	}

	/// <summary>
	/// Live2DModelUnity の描画情報: 描画するものがない
	/// </summary>
	internal class DrawParamUnity : DrawParam
	{
		public override void drawTexture(int textureNo
				, int vertexCount_, ushort[] indexArray, float[] vertexArray, float[] uvArray, float opacity, int colorType)
		{
		}
	}
}
