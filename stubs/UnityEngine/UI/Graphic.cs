// Stand-in for the Unity engine: Graphic and MaskableGraphic, the UI drawables (colour); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual Texture mainTexture { get { return null; } }

		public virtual void SetNativeSize() { }

		// Unity 4.6/5.0 vertex hook (List<UIVertex>) that old subclasses override.
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }

		// Cross-fades are applied to the colour at once: there are no frames of a tween to see.
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
