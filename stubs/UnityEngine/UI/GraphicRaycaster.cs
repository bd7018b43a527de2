// Stand-in for the Unity engine: GraphicRaycaster, the canvas raycaster; with no screen nothing is ever hit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
