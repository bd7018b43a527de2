// Stand-in for the namespaces Live2D and Live2D.RuntimeViewer that ResultGraphControl and DownloadControl name in
// `using` lines but take nothing from (the Live2D viewer they came from is not part of the game). A namespace needs
// a type to exist; these empty classes are only that.
namespace Live2D
{
	internal static class Live2DNamespace
	{
	}
}

namespace Live2D.RuntimeViewer
{
	internal static class RuntimeViewerNamespace
	{
	}
}
