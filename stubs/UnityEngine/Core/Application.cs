// Stand-in for the Unity engine: Application (paths from EngineHost.DataPath, the network reachability setting, and
// LoadLevel through the scene table that the host registers; loads happen at the end of the frame).
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string p = EngineHost.DataPath;
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(EngineHost.DataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		// ---- levels ----
		public static string loadedLevelName { get { return EngineLoop.s_LoadedLevelName; } }

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }
	}
}

// No script calls SceneManagement; the type is kept (with no members) so that the namespace exists for the scripts'
// `using UnityEngine.SceneManagement;`.
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
	}
}
