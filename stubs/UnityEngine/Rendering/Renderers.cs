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
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;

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

		public Material[] sharedMaterials
		{
			get { return (Material[])m_SharedMaterials.Clone(); }
			set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}

		// As in Unity, the first read makes this renderer's own copies of the shared materials.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; m_Instanced = true; }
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
		private bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }

		// As in Unity, the first read makes this filter's own copy of the shared mesh (or a new empty mesh).
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced)
				{
					Mesh copy = new Mesh();
					if (m_Mesh != null)
					{
						copy.CombineMeshes(new[] { new CombineInstance { mesh = m_Mesh, transform = Matrix4x4.identity } }, true, false);
						copy.name = m_Mesh.name + " Instance";
					}
					m_Mesh = copy;
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public sealed class LineRenderer : Renderer
	{
		private readonly List<Vector3> m_Positions = new List<Vector3>();

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get { return m_Positions.Count; }
			set
			{
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
				if (value >= 0 && m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
			}
		}

		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) return;
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }

		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < m_Positions.Count; i++) m_Positions[i] = positions[i];
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = System.Math.Min(positions.Length, m_Positions.Count);
			for (int i = 0; i < n; i++) positions[i] = m_Positions[i];
			return n;
		}
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; }
		public float offsetZ { get; set; }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float tabSize { get; set; } = 4f;
		public bool richText { get; set; } = true;
		public Color color { get; set; } = Color.white;
	}
}
