// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): one drawable's mesh, as BatchedDrawParam and
// DrawBatch (002_live2d) use it. The SDK ships obfuscated: de() sets the mesh, df() describes the command.
using UnityEngine;

namespace live2d
{
	internal class DrawCommand
	{
		public string name;
		public CombineInstance combine;

		public int opacity = -1;
		public Color color;

		public Vector3[] vertices;
		public Color[] colors;

		public DrawCommand()
		{
			combine = new CombineInstance();
			combine.transform = Matrix4x4.identity;
			color.a = 0;
		}

		// メッシュを設定する
		public void de(Mesh mesh)
		{
			combine.mesh = mesh;
			combine.mesh.hideFlags = HideFlags.DontSave;
			vertices = mesh.vertices;
			colors = mesh.colors;
		}

		// デバッグ用の文字列
		public string df()
		{
			return string.Format("DrawCommand {0} opacity:{1} color{2}", name, opacity, color.ToString());
		}
	}
}
