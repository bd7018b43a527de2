// Stand-in for the Unity engine: Font, a holder of a font's name and material; no glyphs are rasterised.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public Material material { get; set; }
	}
}
