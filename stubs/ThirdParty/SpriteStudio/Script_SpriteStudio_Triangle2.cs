// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): a sprite part drawn as two triangles.
// Hiding is held.
using UnityEngine;

public class Script_SpriteStudio_Triangle2 : MonoBehaviour
{
	private bool flagHideForce = false;

	public void HideSetForce(bool FlagSwitch, bool FlagSetChild = false, bool FlagSetInstance = false)
	{
		flagHideForce = FlagSwitch;
	}
}
