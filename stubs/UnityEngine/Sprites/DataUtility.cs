// Stand-in for the Unity engine: Sprites.DataUtility, a sprite's atlas data (all zero: no atlases here).
namespace UnityEngine.Sprites
{
	public sealed class DataUtility
	{
		public static Vector4 GetInnerUV(Sprite sprite) { return Vector4.zero; }
		public static Vector4 GetOuterUV(Sprite sprite) { return Vector4.zero; }
		public static Vector4 GetPadding(Sprite sprite) { return Vector4.zero; }
		public static Vector2 GetMinSize(Sprite sprite) { return Vector2.zero; }
	}
}
