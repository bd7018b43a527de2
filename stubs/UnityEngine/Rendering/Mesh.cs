// Stand-in for the Unity engine: Mesh and CombineInstance, holders of vertex data; CombineMeshes really appends the meshes.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MeshTopology
	{
		Triangles = 0,
		Quads = 2,
		Lines = 3,
		LineStrip = 4,
		Points = 5
	}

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
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_UV = new Vector2[0];
		private Vector2[] m_UV2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		private Bounds m_Bounds;

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public int vertexCount { get { return m_Vertices.Length; } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
		public Color32[] colors32
		{
			get
			{
				Color32[] c = new Color32[m_Colors.Length];
				for (int i = 0; i < c.Length; i++) c[i] = m_Colors[i];
				return c;
			}
			set
			{
				m_Colors = new Color[value != null ? value.Length : 0];
				for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i];
			}
		}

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

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
				if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
			}
		}

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
		public int[] GetIndices(int submesh) { return GetTriangles(submesh); }

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= m_SubMeshes.Count) subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
		}

		public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles.ToArray(), submesh); }
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { SetTriangles(indices, submesh); }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
		public void SetColors(List<Color32> inColors) { colors32 = inColors.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs)
		{
			if (channel == 0) uv = uvs.ToArray();
			else if (channel == 1) uv2 = uvs.ToArray();
		}

		public void Clear() { Clear(true); }

		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Tangents = new Vector4[0];
			m_UV = new Vector2[0];
			m_UV2 = new Vector2[0];
			m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			m_Bounds = b;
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

		public void RecalculateTangents() { }
		public void MarkDynamic() { }
		public void Optimize() { }
		public void UploadMeshData(bool markNoLongerReadable) { }

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

		// Appends every instance's vertices (moved by its transform when useMatrices), uvs, colours and triangles.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Vector2> uvs2 = new List<Vector2>();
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
				uvs2.AddRange(m.m_UV2);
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
			m_UV2 = uvs2.Count == verts.Count ? uvs2.ToArray() : new Vector2[0];
			m_Colors = cols.Count == verts.Count ? cols.ToArray() : new Color[0];
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
			RecalculateBounds();
		}
	}
}
