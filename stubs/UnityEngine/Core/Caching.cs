// Stand-in for the Unity engine: Caching, a real cache of the bytes that WWW.LoadFromCacheOrDownload
// downloaded, by url+version: in memory, and in files under Application.temporaryCachePath/bundles (so it
// lasts across runs, as Unity's cache does). EngineHost.Reset forgets the memory copy only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class Caching
	{
		static readonly Dictionary<string, byte[]> s_Memory = new Dictionary<string, byte[]>();
		static readonly object s_Lock = new object();

		public static bool ready { get { return true; } }

		static string Dir { get { return Path.Combine(Application.temporaryCachePath, "bundles"); } }

		static string FileFor(string key)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(key));
			return Path.Combine(Dir, Convert.ToHexString(hash).ToLowerInvariant());
		}

		internal static byte[] Get(string key)
		{
			lock (s_Lock)
			{
				byte[] b;
				if (s_Memory.TryGetValue(key, out b)) return b;
				string f = FileFor(key);
				if (!File.Exists(f)) return null;
				b = File.ReadAllBytes(f);
				s_Memory[key] = b;
				return b;
			}
		}

		internal static void Put(string key, byte[] bytes)
		{
			lock (s_Lock)
			{
				s_Memory[key] = bytes;
				Directory.CreateDirectory(Dir);
				File.WriteAllBytes(FileFor(key), bytes);
			}
		}

		public static bool IsVersionCached(string url, int version) { return Get(url + "#" + version) != null; }

		internal static void ResetMemory()
		{
			lock (s_Lock) s_Memory.Clear();
		}
	}
}
