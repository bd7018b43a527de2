// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): a NULL part (a node of an animation).
// Hiding is held.
using UnityEngine;

public class Script_SpriteStudio_PartsNULL : MonoBehaviour
{
	private bool flagHideForce = false;

	public void HideSetForce(bool FlagSwitch, bool FlagSetChild = false, bool FlagSetInstance = false)
	{
		flagHideForce = FlagSwitch;
	}
}
