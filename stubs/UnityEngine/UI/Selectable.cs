// Stand-in for the Unity engine: Selectable, the base of interactive UI controls (interactable, colours, sprite state, target graphic).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		private SpriteState m_SpriteState;
		private bool m_Interactable = true;
		private Graphic m_TargetGraphic;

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

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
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
		private Color m_DisabledColor;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.m_NormalColor = new Color32(255, 255, 255, 255);
				c.m_DisabledColor = new Color32(200, 200, 200, 128);
				return c;
			}
		}
	}

	[System.Serializable]
	public struct SpriteState
	{
		private Sprite m_DisabledSprite;

		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
	}
}
