// Stand-in for the Unity engine: Sprite, a rectangle of a texture with its pivot, border and pixels per unit.
namespace UnityEngine
{
	public enum SpriteMeshType
	{
		FullRect = 0,
		Tight = 1
	}

	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit = 100f;
		private Vector4 m_Border;

		// The blank sprite a placeholder load gives.
		private Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f, 0u, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, 0u, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
		}

		// pivot is given normalised (0..1) as in Unity; the pivot property answers in pixels.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			if (texture == null) return null;
			Sprite s = new Sprite();
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.m_PixelsPerUnit = pixelsPerUnit;
			s.m_Border = border;
			return s;
		}

		public Texture2D texture { get { return m_Texture; } }
		public Texture2D associatedAlphaSplitTexture { get { return null; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }
		public bool packed { get { return false; } }

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
