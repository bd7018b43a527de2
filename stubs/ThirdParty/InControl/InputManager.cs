// Stand-in for the InControl input plug-in (a device layer, not rebuilt). ResultSkipControl names the namespace
// and reads nothing from it: there is no controller, so nothing is ever pressed.
namespace InControl
{
	public static class InputManager
	{
	}
}
