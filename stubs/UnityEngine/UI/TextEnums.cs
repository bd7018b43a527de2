// Stand-in for the Unity engine: the text layout enums (TextAnchor).
namespace UnityEngine
{
	public enum TextAnchor
	{
	}
}
