using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Every test that drives EngineHost shares its global state: none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in's flow (scene table, placeholders, lifecycle, coroutines, Instantiate, DontDestroyOnLoad,
// persistent files) seen through first-commit scripts.
public class EngineFlowTests : IDisposable
{
	private readonly string dataPath = ClientState.Reset("EngineFlowTests");

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	[Fact]
	public void HeartEffectFadesItsCanvasGroupOutOverFramesOfGameTime()
	{
		EngineHost.RegisterScene("Touch", typeof(HeartEffect));
		Application.LoadLevel("Touch");
		EngineHost.Frame();   // the load happens at the end of this frame

		HeartEffect effect = UnityEngine.Object.FindObjectOfType<HeartEffect>();
		Assert.Equal("Touch", Application.loadedLevelName);
		// [SerializeField] CanvasGroup cg: a placeholder child named after the field, carrying the component
		CanvasGroup cg = effect.transform.Find("cg").GetComponent<CanvasGroup>();

		// Start runs FadeIn, Kirakira (visibleTime 0) then FadeOut, which takes 1/30 off per frame
		int start = Time.frameCount;
		Assert.True(EngineHost.RunUntil(() => cg.alpha <= 0f, 60));
		Assert.InRange(Time.frameCount - start, 28, 32);
	}

	[Fact]
	public void GameObjectLoaderKeepsItsManagersAcrossSceneLoadsAndRefusesASecondCopy()
	{
		EngineHost.RegisterScene("Home");

		GameObject prefab = Resources.Load<GameObject>("Prefabs/General/GameObjectLoader");
		GameObjectLoader onPrefab = prefab.GetComponent<GameObjectLoader>();   // the prefab is a placeholder: the component is added
		onPrefab.LoadGameObjectListOnAwake = new[] { Resources.Load<GameObject>("Prefabs/General/ConnectionManager") };

		GameObject loader = (GameObject)UnityEngine.Object.Instantiate(prefab);   // Awake instantiates the managers
		Assert.Equal("ConnectionManager", loader.transform.GetChild(0).name);

		Application.LoadLevel("Home");
		EngineHost.Frame();
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(loader != null);

		GameObject second = (GameObject)UnityEngine.Object.Instantiate(prefab);   // Awake: Destroy(gameObject)
		EngineHost.Frame();
		Assert.True(second == null);
		Assert.Equal(new[] { loader }, EngineHost.RootObjects.ToArray());
	}

	[Fact]
	public void SceneManagerMovesThroughRegisteredScenesAndBackAlongItsStack()
	{
		foreach (string scene in new[] { "Menu", "Friend", "CoachInfo" }) EngineHost.RegisterScene(scene, typeof(MoveScene));
		SceneManager sceneManager = MonoSingleton<SceneManager>.instance;
		sceneManager.moveScene("Menu");
		EngineHost.Frames(3);

		UnityEngine.Object.FindObjectOfType<MoveScene>().moveScene("Friend");
		EngineHost.Frames(3);
		UnityEngine.Object.FindObjectOfType<MoveScene>().moveScene("CoachInfo");
		EngineHost.Frames(3);
		Assert.Equal("CoachInfo", sceneManager.GetCurrentScene());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MoveScene>());   // the last scene's root is gone

		sceneManager.sceneBack();
		EngineHost.Frames(3);
		Assert.Equal("Friend", sceneManager.GetCurrentScene());
		sceneManager.sceneBack();
		EngineHost.Frames(3);
		Assert.Equal("Menu", sceneManager.GetCurrentScene());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MoveScene>());
	}

	[Fact]
	public void PlayerPrefsAndSaveFilesKeepTheirValuesAcrossARestart()
	{
		SaveFileManager.Initialize();
		string path = SaveFileManager.getSavePath(SaveFileManager.FILENAME_USER_DATA);
		SaveFileManager.save("{\"tutorial_progress\":3}", path);
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID, 42);

		EngineHost.Reset();
		EngineHost.DataPath = dataPath;
		SaveFileManager.Initialize();
		Assert.Equal(path, SaveFileManager.getSavePath(SaveFileManager.FILENAME_USER_DATA));
		// Rijndael-256 with zero padding: the text comes back with the padding's NULs
		Assert.Equal("{\"tutorial_progress\":3}", SaveFileManager.load(path).TrimEnd('\0'));
		Assert.Equal(42, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_TITLE_USER_ID));
	}
}
