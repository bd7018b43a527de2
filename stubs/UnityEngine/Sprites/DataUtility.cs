// Stand-in for the Unity engine: Sprites.DataUtility, a sprite's atlas data. No script calls it; the type is kept
// (with no members) so that the namespace UnityEngine.Sprites exists for the scripts' `using UnityEngine.Sprites;`.
namespace UnityEngine.Sprites
{
	public sealed class DataUtility
	{
	}
}
