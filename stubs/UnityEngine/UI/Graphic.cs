// Stand-in for the Unity engine: Graphic and MaskableGraphic, the UI drawables (colour, material, raycast target); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultUI;

		protected Material m_Material;
		private Color m_Color = Color.white;
		private bool m_RaycastTarget = true;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default"));
				return s_DefaultUI;
			}
		}

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public int depth { get { return -1; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}
		public virtual Material materialForRendering { get { return material; } }
		public virtual Texture mainTexture { get { return null; } }

		public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }

		// Unity 4.6/5.0 vertex hook (List<UIVertex>) that old subclasses override.
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }

		// Cross-fades are applied to the colour at once: there are no frames of a tween to see.
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			Color c = color;
			if (useRGB) { c.r = targetColor.r; c.g = targetColor.g; c.b = targetColor.b; }
			if (useAlpha) c.a = targetColor.a;
			color = c;
		}
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}

		public virtual void OnRebuildRequested() { SetAllDirty(); }
		protected override void OnRectTransformDimensionsChange() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		private bool m_Maskable = true;

		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
		public virtual void RecalculateClipping() { }
		public virtual void RecalculateMasking() { }
		public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
	}
}
