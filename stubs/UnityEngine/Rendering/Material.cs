// Stand-in for the Unity engine: Shader and Material, holders of the shader name and the properties set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		private Shader() { }

		// Any name gives a shader of that name: the shaders' code is not here.
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Ids.Count + 1;
					s_Ids.Add(name, id);
				}
				return id;
			}
		}

		internal static string IdToName(int id)
		{
			lock (s_Ids)
			{
				foreach (KeyValuePair<string, int> kv in s_Ids) if (kv.Value == id) return kv.Key;
			}
			return id.ToString();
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
		public bool HasProperty(int nameID) { return HasProperty(Shader.IdToName(nameID)); }

		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }

		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }

		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (v is int ? (int)v : v is float ? (float)v : 0f) : 0f; }
		public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }

		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public void SetInt(int nameID, int value) { SetInt(Shader.IdToName(nameID), value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public int GetInt(int nameID) { return GetInt(Shader.IdToName(nameID)); }

		public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
		public void SetMatrix(int nameID, Matrix4x4 value) { SetMatrix(Shader.IdToName(nameID), value); }
		public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
		public Matrix4x4 GetMatrix(int nameID) { return GetMatrix(Shader.IdToName(nameID)); }

		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }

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
