// Stand-in for the Unity engine: Mesh and CombineInstance, holders of vertex data; CombineMeshes really appends the meshes.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_UV = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				m_SubMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
			}
		}

		// Face normals summed per vertex and normalised.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			foreach (int[] tris in m_SubMeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
					Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
					n[a] += f; n[b] += f; n[c] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		// No bounds are kept.
		public void RecalculateBounds() { }
		public void MarkDynamic() { }
		public void Optimize() { }

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

		// Appends every instance's vertices (moved by its transform when useMatrices), uvs, colours and triangles.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Color> cols = new List<Color>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int offset = verts.Count;
				Matrix4x4 mat = ci.transform;
				foreach (Vector3 v in m.m_Vertices) verts.Add(useMatrices ? mat.MultiplyPoint3x4(v) : v);
				foreach (Vector3 nv in m.m_Normals) norms.Add(useMatrices ? mat.MultiplyVector(nv).normalized : nv);
				uvs.AddRange(m.m_UV);
				cols.AddRange(m.m_Colors);
				int[] tris = ci.subMeshIndex < m.m_SubMeshes.Count ? m.m_SubMeshes[ci.subMeshIndex] : new int[0];
				int[] shifted = new int[tris.Length];
				for (int i = 0; i < tris.Length; i++) shifted[i] = tris[i] + offset;
				if (mergeSubMeshes) merged.AddRange(shifted);
				else subs.Add(shifted);
			}
			m_Vertices = verts.ToArray();
			m_Normals = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
			m_UV = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
			m_Colors = cols.Count == verts.Count ? cols.ToArray() : new Color[0];
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
		}
	}
}
