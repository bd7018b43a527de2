// Stand-in for the Unity engine: UIVertex, one vertex of a UI mesh (position, normal, colour, uvs, tangent).
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;
		public Vector4 tangent;
	}
}
