// Stand-in for the Unity engine: Shader and Material, holders of the shader name and the properties set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private Shader() { }

		// Any name gives a shader of that name: the shaders' code is not here.
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		private readonly HashSet<string> m_Keywords = new HashSet<string>();
		private int m_RenderQueue = -1;

		// The blank material a placeholder load gives.
		private Material() { }

		public Material(Shader shader)
		{
			this.shader = shader;
			if (shader != null) name = shader.name;
		}

		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			m_RenderQueue = source.m_RenderQueue;
			foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
			foreach (string k in source.m_Keywords) m_Keywords.Add(k);
		}

		public Shader shader { get; set; }
		public int passCount { get { return 1; } }

		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
			set { m_RenderQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set { m_Keywords.Clear(); if (value != null) foreach (string k in value) m_Keywords.Add(k); }
		}

		private T Get<T>(string name, T fallback)
		{
			object v;
			return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		public bool HasProperty(string name) { return m_Props.ContainsKey(name); }

		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }

		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }

		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (v is int ? (int)v : v is float ? (float)v : 0f) : 0f; }

		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public int GetInt(string name) { return (int)GetFloat(name); }

		public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
		public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }

		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

		// Nothing is drawn; the pass is always "ready".
		public bool SetPass(int pass) { return true; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null) return;
			foreach (KeyValuePair<string, object> kv in mat.m_Props) m_Props[kv.Key] = kv.Value;
		}
	}
}
