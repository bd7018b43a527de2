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

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		private T Get<T>(string name, T fallback)
		{
			object v;
			return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }

		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }

		// Nothing is drawn; the pass is always "ready".
		public bool SetPass(int pass) { return true; }
	}
}
