// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): the view that draws the animations
// put under it. The scripts only parent effects to its transform; nothing is drawn.
using UnityEngine;

public class Script_SpriteStudio_DrawManagerView : MonoBehaviour
{
}
