// Stand-in for the Unity engine: RawImage, a UI texture holder (texture).
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		private Texture m_Texture;
		private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }

		public override Texture mainTexture { get { return m_Texture; } }

		// The RectTransform takes the texture's pixel size scaled by uvRect, as in Unity.
		public override void SetNativeSize()
		{
			Texture t = mainTexture;
			RectTransform rt = rectTransform;
			if (t == null || rt == null) return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(t.width * m_UVRect.width, t.height * m_UVRect.height);
		}
	}
}
