// Stand-in for the Live2D Cubism 2 SDK (a renderer, not rebuilt): the id of a drawable in a model.
// A model here has no drawables, so none is made.
namespace live2d
{
	public class DrawDataID
	{
	}
}
