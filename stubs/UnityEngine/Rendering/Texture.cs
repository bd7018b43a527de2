// Stand-in for the Unity engine: Texture, Texture2D and their settings; no pixels are kept (no script reads or writes them), nothing reaches a GPU.

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		// The blank texture a placeholder load gives.
		private Texture2D() : this(2, 2) { }

		// For WWW.texture.
		internal Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}
}
