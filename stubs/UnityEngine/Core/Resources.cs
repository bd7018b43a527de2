// Stand-in for the Unity engine: Resources. A TextAsset is read from a file of that path (any extension:
// .txt, .json, .bytes...) under one of EngineHost.ResourceRoots; a missing TextAsset is null. An untyped Load
// gives the TextAsset when such a file exists, else a prefab. A prefab (GameObject, or a Component type) is a
// placeholder GameObject asset named after the last path part (not in the scene: Instantiate it); sprites,
// textures, audio clips, materials... are blank instances named after the path. The same path and type give
// the same object again, as Unity does. A prefab whose path EngineHost.InactiveFields names is saved inactive.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		static string LastPart(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		static string Normalize(string path)
		{
			return (path ?? string.Empty).Replace('\\', '/').Trim('/');
		}

		// The file for a Resources path: root/path.<any extension> (or root/path itself).
		internal static string FindFile(string path)
		{
			foreach (string root in EngineHost.ResourceRoots)
			{
				string full = Path.Combine(root, path);
				string dir = Path.GetDirectoryName(full);
				if (dir == null || !Directory.Exists(dir)) continue;
				string name = Path.GetFileName(full);
				if (File.Exists(full)) return full;
				foreach (string f in Directory.GetFiles(dir, name + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached) return cached;

			Object result;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string file = FindFile(path);
				if (file != null) result = new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
				else if (type == typeof(TextAsset)) return null;
				else result = Placeholders.BlankAsset(typeof(GameObject), LastPart(path));
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) result = Placeholders.BlankAsset(type, LastPart(path));
			else result = Placeholders.BlankAsset(type, path);

			string[] scripts;
			GameObject prefab = result as GameObject ?? (result is Component ? ((Component)result).gameObject : null);
			if ((object)prefab != null && EngineHost.InactiveFields.Contains(path)) prefab.m_ActiveSelf = false;
			if ((object)prefab != null && EngineHost.PrefabScripts.TryGetValue(path, out scripts)) Placeholders.AddPrefabScripts(prefab, scripts);
			string tag;
			if ((object)prefab != null && EngineHost.PrefabTags.TryGetValue(path, out tag)) prefab.tag = tag;
			if (result != null) s_Cache[key] = result;
			return result;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		// A folder under a Resources root gives one asset per file in it; otherwise a file of that path gives one
		// asset; otherwise a sprite sheet that EngineHost.SpriteSheets names gives its blank sprites; else empty.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			List<Object> list = new List<Object>();
			foreach (string root in EngineHost.ResourceRoots)
			{
				string dir = Path.Combine(root, path);
				if (!Directory.Exists(dir)) continue;
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
				{
					if (f.EndsWith(".meta")) continue;
					string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
					string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					Object o = Load(noExt, systemTypeInstance);
					if (o != null) list.Add(o);
				}
				return list.ToArray();
			}
			if (FindFile(path) != null)
			{
				Object o = Load(path, systemTypeInstance);
				if (o != null) list.Add(o);
			}
			else if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(Sprite))
			{
				// a sheet of art that is not here: as many blank sprites as the host says the sheet holds
				foreach (var sheet in EngineHost.SpriteSheets)
				{
					if (!path.StartsWith(sheet.Key, StringComparison.Ordinal)) continue;
					for (int i = 0; i < sheet.Value; i++) list.Add(Load(path + "_" + i, typeof(Sprite)));
					break;
				}
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void ResetCache() { s_Cache.Clear(); }
	}
}
