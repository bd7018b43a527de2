// Stand-in for the Unity engine: RenderTexture, a texture holder of its size (nothing renders into it).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private RenderTexture() { }

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public int depth { get; set; }
		public static RenderTexture active { get; set; }

		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
