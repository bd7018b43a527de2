// Stand-in for the Unity engine: AssetBundle. It holds the downloaded bytes; asking it for an asset gives a
// blank placeholder named as asked: a GameObject placeholder (prefab) for GameObject/Object requests, a blank
// Sprite/Texture2D/TextAsset (empty)/AudioClip... of the requested type otherwise. The same name and type give
// the same object again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly byte[] m_Bytes;
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal AssetBundle(byte[] bytes, string url)
		{
			m_Bytes = bytes ?? new byte[0];
			string n = url ?? string.Empty;
			int q = n.IndexOf('?');
			if (q >= 0) n = n.Substring(0, q);
			name = n.Substring(n.LastIndexOf('/') + 1);
		}

		public string[] GetAllAssetNames() { return new string[0]; }

		public Object Load(string name) { return LoadAsset(name, typeof(Object)); }
		public Object Load(string name, Type type) { return LoadAsset(name, type); }

		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed) return null;
			type = type ?? typeof(Object);
			string key = type.FullName + "|" + name;
			Object o;
			if (m_Loaded.TryGetValue(key, out o) && o) return o;
			o = Placeholders.BlankAsset(type, name ?? string.Empty);
			if (o != null) m_Loaded[key] = o;
			return o;
		}

		public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			Object o = LoadAsset(name, type);
			return new AssetBundleRequest { m_Asset = o, m_All = o == null ? new Object[0] : new Object[] { o } };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded.Values) o.m_Destroyed = true;
			m_Loaded.Clear();
			m_Destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		internal Object[] m_All;
		public Object asset { get { return m_Asset; } }
	}
}
