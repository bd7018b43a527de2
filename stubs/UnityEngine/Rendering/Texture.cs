// Stand-in for the Unity engine: Texture, Texture2D and their settings; pixels are kept in memory, nothing reaches a GPU.
using System;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize { get { return new Vector2(m_Width == 0 ? 0f : 1f / m_Width, m_Height == 0 ? 0f : 1f / m_Height); } }
	}

	public sealed class Texture2D : Texture
	{
		private Color[] m_Pixels;
		private byte[] m_Data;

		// The blank texture a placeholder load gives.
		private Texture2D() : this(2, 2) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			this.format = format;
			mipmapCount = mipmap ? 1 : 0;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }
		public bool alphaIsTransparency { get; set; }

		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.black)); return t; } }

		private static Color[] Fill(int n, Color c)
		{
			Color[] a = new Color[n];
			for (int i = 0; i < n; i++) a[i] = c;
			return a;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_Width), (int)(v * m_Height)); }

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
				{
					int k = j * blockWidth + i;
					if (k < colors.Length) SetPixel(x + i, y + j, colors[k]);
				}
		}

		public void SetPixels32(Color32[] colors)
		{
			Color[] c = new Color[colors.Length];
			for (int i = 0; i < colors.Length; i++) c[i] = colors[i];
			SetPixels(c);
		}

		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] c = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					c[j * blockWidth + i] = GetPixel(x + i, y + j);
			return c;
		}

		public Color32[] GetPixels32()
		{
			Color32[] c = new Color32[m_Pixels.Length];
			for (int i = 0; i < c.Length; i++) c[i] = m_Pixels[i];
			return c;
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			this.format = format;
			return Resize(width, height);
		}

		// The image is not decoded; the bytes are kept and the size is read from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			m_Data = data;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				if (w > 0 && h > 0 && (long)w * h <= 16 * 1024 * 1024) Resize(w, h);
			}
			return true;
		}

		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

		// The kept bytes, or an empty array: no PNG encoder here.
		public byte[] EncodeToPNG() { return m_Data != null ? (byte[])m_Data.Clone() : new byte[0]; }
		public byte[] EncodeToJPG() { return EncodeToPNG(); }
		public byte[] GetRawTextureData() { return m_Data != null ? (byte[])m_Data.Clone() : new byte[0]; }
		public void LoadRawTextureData(byte[] data) { m_Data = data; }
	}
}
