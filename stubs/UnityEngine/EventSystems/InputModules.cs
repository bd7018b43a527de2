// Stand-in for the Unity engine: the input modules and raycaster base of the event system (no input is read here).
namespace UnityEngine.EventSystems
{
	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public abstract class PointerInputModule : BaseInputModule
	{
	}

	public class StandaloneInputModule : PointerInputModule
	{
	}

	public class TouchInputModule : PointerInputModule
	{
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
