// Stand-in for the Unity engine: Image, a UI sprite holder (sprite, type, fill settings).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		private Sprite m_Sprite;
		private Type m_Type = Type.Simple;
		private bool m_PreserveAspect;
		private bool m_FillCenter = true;
		private float m_FillAmount = 1f;
		private bool m_FillClockwise = true;
		private Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
		public bool fillCenter { get { return m_FillCenter; } set { m_FillCenter = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
		public bool hasBorder { get { Sprite s = overrideSprite; return s != null && s.border.sqrMagnitude > 0f; } }

		public override Texture mainTexture { get { Sprite s = overrideSprite; return s != null ? s.texture : null; } }

		public float preferredWidth { get { Sprite s = overrideSprite; return s != null ? s.rect.width : 0f; } }
		public float preferredHeight { get { Sprite s = overrideSprite; return s != null ? s.rect.height : 0f; } }

		// The RectTransform takes the sprite's pixel size, as in Unity.
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			RectTransform rt = rectTransform;
			if (s == null || rt == null) return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}
}
