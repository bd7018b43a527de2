// Stand-in for the Unity engine: Sprite, a rectangle of a texture with its pivot, border and pixels per unit.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		// The blank sprite a placeholder load gives (the only kind there is: no script makes sprites).
		private Sprite() { }

		public Texture2D texture { get { return null; } }
		public Rect rect { get { return new Rect(); } }
		public Vector2 pivot { get { return Vector2.zero; } }
		public float pixelsPerUnit { get { return 100f; } }
		public Vector4 border { get { return Vector4.zero; } }
	}
}
