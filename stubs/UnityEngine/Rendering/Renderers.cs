// Stand-in for the Unity engine: Renderer and its kind LineRenderer, MeshFilter and TextMesh:
// holders of what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_SharedMaterials = new Material[0];
		private bool m_Instanced;
		private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
			set
			{
				if (m_SharedMaterials.Length == 0) m_SharedMaterials = new Material[1];
				m_SharedMaterials[0] = value;
				m_Instanced = false;
			}
		}

		// As in Unity, the first read makes this renderer's own copies of the shared materials.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		private void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_SharedMaterials.Length; i++)
			{
				Material m = m_SharedMaterials[i];
				if (m == null) continue;
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				m_SharedMaterials[i] = copy;
			}
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class LineRenderer : Renderer
	{
		private readonly List<Vector3> m_Positions = new List<Vector3>();

		public int positionCount
		{
			get { return m_Positions.Count; }
			set
			{
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
				if (value >= 0 && m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
			}
		}

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) return;
			m_Positions[index] = position;
		}
	}

	public enum TextAlignment
	{
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public float lineSpacing { get; set; } = 1f;
	}
}
