// Stand-in for the Unity engine: Sprite, a rectangle of a texture.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		// The blank sprite a placeholder load gives (the only kind there is: no script makes sprites).
		private Sprite() { }

		public Texture2D texture { get { return null; } }
		public Rect rect { get { return new Rect(); } }
	}
}
