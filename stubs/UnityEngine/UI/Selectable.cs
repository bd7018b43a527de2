// Stand-in for the Unity engine: Selectable, the base of interactive UI controls (interactable, transition, colours, target graphic).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		private Transition m_Transition = Transition.ColorTint;
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		private SpriteState m_SpriteState;
		private bool m_Interactable = true;
		private Graphic m_TargetGraphic;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
		public Graphic targetGraphic { get { return PrefabTargetGraphic(); } set { m_TargetGraphic = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return PrefabTargetGraphic() as Image; } set { m_TargetGraphic = value; } }

		// On a placeholder (prefab content) the button's own Image is its target graphic, as the editor sets it.
		private Graphic PrefabTargetGraphic()
		{
			if (m_TargetGraphic == null && gameObject.m_IsPlaceholder) m_TargetGraphic = GetComponent<Image>();
			return m_TargetGraphic;
		}

		// Interactable when itself is and no parent CanvasGroup forbids it (as in Unity).
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			Transform t = transform;
			while (t != null)
			{
				CanvasGroup[] groups = t.GetComponents<CanvasGroup>();
				foreach (CanvasGroup g in groups)
				{
					if (g.enabled && !g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
				t = t.parent;
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }

		protected override void Awake()
		{
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}
	}

	[System.Serializable]
	public struct ColorBlock
	{
		private Color m_NormalColor;
		private Color m_HighlightedColor;
		private Color m_PressedColor;
		private Color m_DisabledColor;
		private float m_ColorMultiplier;
		private float m_FadeDuration;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
		public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
		public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.m_NormalColor = new Color32(255, 255, 255, 255);
				c.m_HighlightedColor = new Color32(245, 245, 245, 255);
				c.m_PressedColor = new Color32(200, 200, 200, 255);
				c.m_DisabledColor = new Color32(200, 200, 200, 128);
				c.m_ColorMultiplier = 1f;
				c.m_FadeDuration = 0.1f;
				return c;
			}
		}
	}

	[System.Serializable]
	public struct SpriteState
	{
		private Sprite m_HighlightedSprite;
		private Sprite m_PressedSprite;
		private Sprite m_DisabledSprite;

		public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
		public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
	}
}
