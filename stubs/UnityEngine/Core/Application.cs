// Stand-in for the Unity engine: Application (paths from EngineHost.DataPath, platform settings, and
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

		public static string dataPath { get { return Path.GetFullPath("."); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version { get { return "1.1.2"; } }
		public static string unityVersion { get { return "5.4.0f3"; } }
		public static string bundleIdentifier { get { return "jp.standin.tansakuquest"; } }
		public static string productName { get { return "たんさくえすと！"; } }
		public static string companyName { get { return "StandIn"; } }
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }

		// ---- levels ----
		public static string loadedLevelName { get { return EngineLoop.s_LoadedLevelName; } }
		public static int loadedLevel { get { return EngineLoop.s_SceneOrder.IndexOf(EngineLoop.s_LoadedLevelName); } }
		public static int levelCount { get { return EngineLoop.s_SceneOrder.Count; } }

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static void LoadLevel(int index) { EngineLoop.RequestLoad(SceneName(index), false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }
		public static void LoadLevelAdditive(int index) { EngineLoop.RequestLoad(SceneName(index), true); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.RequestLoad(name, true); }

		internal static string SceneName(int index)
		{
			return index >= 0 && index < EngineLoop.s_SceneOrder.Count ? EngineLoop.s_SceneOrder[index] : "#" + index;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name; } }
		public string path { get { return m_Name == null ? null : "Assets/" + m_Name + ".unity"; } }
		public int buildIndex { get { return EngineLoop.s_SceneOrder.IndexOf(m_Name); } }
		public bool isLoaded { get { return !string.IsNullOrEmpty(m_Name); } }
		public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
		public GameObject[] GetRootGameObjects() { return new System.Collections.Generic.List<GameObject>(EngineLoop.RootObjects()).ToArray(); }
	}

	public class SceneManager
	{
		public static int sceneCount { get { return 1; } }
		public static int sceneCountInBuildSettings { get { return EngineLoop.s_SceneOrder.Count; } }
		public static Scene GetActiveScene() { return new Scene(EngineLoop.s_LoadedLevelName); }
	}
}
