// Stand-in for the Unity engine: Mask, a plain holder (nothing is clipped, since nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
		public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
	}
}
