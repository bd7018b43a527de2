// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the model base class that the project's
// Live2DModelUnityCustom derives from. A model file is not parsed: loading notes where the model came from and
// gives an empty model.
using System.IO;

namespace live2d
{
	public abstract class ALive2DModel
	{
		protected ModelContext modelContext;

		public ALive2DModel()
		{
			modelContext = new ModelContext(this);
		}

		/**
		 * モデルをロードする(ファイル)
		 */
		protected static void loadModel_exe(ALive2DModel model, string filepath)
		{
			model.modelContext.init(filepath);
		}

		/**
		 * モデルをロードする(ストリーム): 中身は読むだけで解釈しない
		 */
		protected static void loadModel_exe(ALive2DModel model, Stream bin)
		{
			long length = 0;
			if (bin != null)
			{
				byte[] buf = new byte[4096];
				int n;
				while ((n = bin.Read(buf, 0, buf.Length)) > 0)
				{
					length += n;
				}
			}
			model.modelContext.init("(" + length + " bytes)");
		}

		public void update()
		{
			modelContext.update();
		}

		public abstract void draw();

		public abstract DrawParam getDrawParam();

		public virtual void deleteTextures()
		{
		}
	}
}
