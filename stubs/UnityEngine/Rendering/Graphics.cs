// Stand-in for the Unity engine: Graphics, the immediate drawing calls; nothing is drawn, so they do nothing.
namespace UnityEngine
{
	public sealed class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
	}
}
