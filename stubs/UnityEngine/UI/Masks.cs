// Stand-in for the Unity engine: Mask, a plain holder (nothing is clipped, since nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}
}
