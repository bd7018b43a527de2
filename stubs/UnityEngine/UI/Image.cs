// Stand-in for the Unity engine: Image, a UI sprite holder (sprite, fill amount).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		private Sprite m_Sprite;
		private float m_FillAmount = 1f;
		private Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		public override Texture mainTexture { get { Sprite s = overrideSprite; return s != null ? s.texture : null; } }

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
