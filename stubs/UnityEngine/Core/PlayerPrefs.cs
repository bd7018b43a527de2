// Stand-in for the Unity engine: PlayerPrefs, kept in the JSON file playerprefs.json under
// Application.persistentDataPath: {"ints":{..},"floats":{..},"strings":{..}}. The file is read on first use
// (and again when EngineHost.DataPath changes or after EngineHost.Reset) and written on every Set, Delete and Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly object s_Lock = new object();
		static Store s_Store;
		static string s_File;

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "playerprefs.json"); } }

		static Store Data
		{
			get
			{
				string file = FilePath;
				if (s_Store != null && s_File == file) return s_Store;
				s_File = file;
				s_Store = null;
				if (File.Exists(file))
				{
					try { s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message); }
				}
				if (s_Store == null) s_Store = new Store();
				if (s_Store.ints == null) s_Store.ints = new Dictionary<string, int>();
				if (s_Store.floats == null) s_Store.floats = new Dictionary<string, float>();
				if (s_Store.strings == null) s_Store.strings = new Dictionary<string, string>();
				return s_Store;
			}
		}

		static void Write()
		{
			Store d = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Remove(Store d, string key)
		{
			d.ints.Remove(key);
			d.floats.Remove(key);
			d.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			lock (s_Lock) { Store d = Data; Remove(d, key); d.ints[key] = value; Write(); }
		}

		public static void SetString(string key, string value)
		{
			lock (s_Lock) { Store d = Data; Remove(d, key); d.strings[key] = value ?? string.Empty; Write(); }
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			lock (s_Lock) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		}

		public static float GetFloat(string key, float defaultValue)
		{
			lock (s_Lock) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			lock (s_Lock) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		}

		public static bool HasKey(string key)
		{
			lock (s_Lock)
			{
				Store d = Data;
				return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock) { Remove(Data, key); Write(); }
		}

		public static void DeleteAll()
		{
			lock (s_Lock) { Store d = Data; d.ints.Clear(); d.floats.Clear(); d.strings.Clear(); Write(); }
		}

		public static void Save()
		{
			lock (s_Lock) { Write(); }
		}

		internal static void ResetCache()
		{
			lock (s_Lock) { s_Store = null; s_File = null; }
		}
	}
}
