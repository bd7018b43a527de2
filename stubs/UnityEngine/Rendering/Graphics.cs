// Stand-in for the Unity engine: Graphics, the immediate drawing calls; nothing is drawn, so they do nothing.
namespace UnityEngine
{
	public sealed class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix, int materialIndex) { }
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
	}
}
