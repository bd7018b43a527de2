// Stand-in for the Unity engine: EngineHost, the host's handle on the stand-in (used by the Player program
// and the tests; not a Unity type).
//
// - Scenes: RegisterScene(name, root types). Application.LoadLevel/LoadLevelAdditive load at the END of the
//   current frame (as Unity does); a load asked for between frames happens at the end of the next Frame(). Loading (not additive) destroys every root object not marked
//   with DontDestroyOnLoad, then, for each root type, makes a GameObject named after the type, tagged
//   "RootObject", adds the component, fills its serialized fields with placeholders (see Core/Placeholders.cs),
//   then Awake/OnEnable run; Start runs before its first Update, in the next frame.
// - Frame(): (1) waits (up to 10 s real time) for the WWW requests in flight, so that a request started in frame
//   N is done in frame N+1; (2) advances Time by 1/30 s; (3) runs Start, Update,
//   coroutines, Invoke, LateUpdate, end-of-frame coroutines, pending Destroys, pending scene loads.
// - Settings (fixed defaults, settable): ScreenWidth/ScreenHeight, DeviceModel,
//   OperatingSystem, InternetReachability, and the Input
//   state (Touches, MouseButtons, MousePosition; nothing is pressed unless the host sets it).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_DataPath;
		static readonly List<string> s_ResourceRoots = new List<string>();

		// Application.persistentDataPath; default Path.GetFullPath("playerdata"); created on demand.
		// Application.temporaryCachePath is DataPath/cache.
		public static string DataPath
		{
			get { return s_DataPath ?? (s_DataPath = Path.GetFullPath("playerdata")); }
			set { s_DataPath = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value); }
		}

		// Folders that play the part of Unity's Resources folders (TextAsset files: any extension).
		public static List<string> ResourceRoots { get { return s_ResourceRoots; } }

		public static void RegisterScene(string name, params Type[] rootTypes)
		{
			EngineLoop.s_Scenes[name] = rootTypes ?? Type.EmptyTypes;
		}

		public static void Frame() { EngineLoop.Frame(); }

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) EngineLoop.Frame();
		}

		// Runs frames until done() is true or maxFrames have run; returns done().
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				EngineLoop.Frame();
			}
			return done();
		}

		// For tests: destroys every object at once (OnDisable/OnDestroy run), clears the scene table, time,
		// invokes, coroutines, pending loads and destroys, the main-thread queue, the Resources and
		// AssetBundle caches, WWW requests in flight and the PlayerPrefs cache (not the file).
		public static void Reset()
		{
			EngineLoop.Reset();
			Time.Reset();
			PlayerPrefs.ResetCache();
			Resources.ResetCache();
			WWW.ResetInFlight();
			Caching.ResetMemory();
			Input.ResetState();
		}

		// Live root GameObjects of the scene, in creation order.
		public static IEnumerable<GameObject> RootObjects
		{
			get { return new List<GameObject>(EngineLoop.RootObjects()); }
		}

		// Scene content that Unity's scene files would give: the length of an array of scene objects or art, by
		// "Type.field" (e.g. "InitBonus.bonusNodes"); filled with that many placeholders instead of an empty array.
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();

		// Scene content too: a root controller that the scene holds several of, told apart by a serialized number, by
		// "Type.field" (e.g. "CharacterParameterSetting.m_index" = 3): roots named Type0..Type(n-1), each holding its i.
		public static readonly Dictionary<string, int> RootCopies = new Dictionary<string, int>();

		// Scene content too: the scene objects, by "Type.field", that the scene holds inactive at first (popups); a
		// Resources prefab path here is a prefab saved inactive.
		public static readonly HashSet<string> InactiveFields = new HashSet<string>();

		// Scene content too: the fields, by "Type.field", that refer to an asset rather than to an object of the scene (a
		// prefab the code instantiates, or art such as a Sprite): blank assets, which take no part in the frame loop.
		public static readonly HashSet<string> PrefabFields = new HashSet<string>();

		// Prefab content: groups of component types (by name) of which a prefab holds one kind only, so that a
		// placeholder holding one is not given another (code that tells prefabs apart by GetComponent).
		public static readonly List<string[]> ExclusiveComponents = new List<string[]>();

		// Scene content too: the scene objects, by "Type.field", that sit deeper than right under their owner (code
		// that reaches their transform.parent), as the path of the objects between (e.g. "LimitTime/Frame"), or "" for a
		// root object of the scene (tagged "RootObject", as are its clones); for an array, "{0}" in the path numbers each
		// element's own parents (e.g. "_characterStatusGo{0}/ExpBar").
		public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>();

		// Scene content too: the numbers that the scene sets on serialized fields, by "Type.field" (e.g. a list node's width).
		public static readonly Dictionary<string, float> SceneValues = new Dictionary<string, float>();

		// Scene content too: the assets (TextAssets...) that a scene's objects refer to, by "Type.field": a Resources path.
		public static readonly Dictionary<string, string> SceneAssets = new Dictionary<string, string>();

		// Art that is not here: the number of sprites in a sprite sheet that Resources.LoadAll gives, by the start of
		// its path (e.g. "Sprites/Face/"); each is a blank sprite.
		public static readonly Dictionary<string, int> SpriteSheets = new Dictionary<string, int>();

		// Scene content too: the named scene objects that the code finds by path (GameObject.Find) or whose parents it
		// reads, by scene, as "Canvas_Touch/Panel/Gauge", or with its script "Canvas_Touch/Panel/Content:ControlTouchRank"
		// (that object holds only the script named); a root named "Main Camera" is the scene's camera (tag MainCamera). A
		// path in InactiveFields starts inactive.
		public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>();

		// Prefab content: the scripts a Resources prefab carries from its start, by its path (e.g.
		// "Prefabs/Touch/Live2D_Canvas"); a placeholder gets any other script at its first GetComponent.
		public static readonly Dictionary<string, string[]> PrefabScripts = new Dictionary<string, string[]>();

		// Prefab content too: the tag of a Resources prefab, by its path.
		public static readonly Dictionary<string, string> PrefabTags = new Dictionary<string, string>();

		// Fields, by "Type.field", that the scene or prefab leaves empty (the code finds the object itself), unless the
		// scene holds a root of the field's type.
		public static readonly HashSet<string> EmptyFields = new HashSet<string>();

		// ---- settings ----
		public static int ScreenWidth = 640;
		public static int ScreenHeight = 1136;
		public static string DeviceModel = "StandIn Phone";
		public static string OperatingSystem = "Android OS 7.0 / API-24 (NRD90M/0001)";
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<int> MouseButtons = new HashSet<int>();
		public static Vector3 MousePosition;
	}
}
