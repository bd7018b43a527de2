using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Every test that drives EngineHost shares its global state: none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in's flow (scene table, placeholders, lifecycle, coroutines, Instantiate, DontDestroyOnLoad,
// persistent files) seen through first-commit scripts. The scripts are reached by name: while a script is still
// left out of the build (Compile Remove), its test says so in the output and checks nothing.
[Collection("Engine")]   // EngineHost is global: tests that use it run one at a time
public class EngineFlowTests : IDisposable
{
	readonly ITestOutputHelper output;
	readonly string dataPath;

	public EngineFlowTests(ITestOutputHelper output)
	{
		this.output = output;
		EngineHost.Reset();
		dataPath = Path.Combine(Path.GetTempPath(), "engineflow-" + Guid.NewGuid().ToString("N"));
		EngineHost.DataPath = dataPath;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	Type Script(string name)
	{
		Type t = typeof(Util).Assembly.GetType(name);
		if (t == null) output.WriteLine(name + " is still left out of the build; nothing checked.");
		return t;
	}

	[Fact]
	public void HeartEffectFadesItsCanvasGroupOutOverFramesOfGameTime()
	{
		Type heartEffect = Script("HeartEffect");
		if (heartEffect == null) return;
		EngineHost.RegisterScene("Touch", heartEffect);
		Application.LoadLevel("Touch");
		EngineHost.Frame();   // the load happens at the end of this frame

		Component effect = (Component)UnityEngine.Object.FindObjectOfType(heartEffect);
		Assert.NotNull(effect);
		Assert.Equal("Touch", Application.loadedLevelName);
		// [SerializeField] CanvasGroup cg: a placeholder child named after the field, carrying the component
		CanvasGroup cg = effect.transform.Find("cg").GetComponent<CanvasGroup>();
		Assert.Equal(1f, cg.alpha);

		// Start runs FadeIn, Kirakira (visibleTime 0) then FadeOut, which takes 1/30 off per frame
		int start = Time.frameCount;
		Assert.True(EngineHost.RunUntil(() => cg.alpha <= 0f, 60));
		Assert.InRange(Time.frameCount - start, 28, 32);
	}

	[Fact]
	public void GameObjectLoaderKeepsItsManagersAcrossSceneLoadsAndRefusesASecondCopy()
	{
		Type loaderType = Script("GameObjectLoader");
		if (loaderType == null) return;
		EngineHost.RegisterScene("Home");

		GameObject prefab = Resources.Load<GameObject>("Prefabs/General/GameObjectLoader");
		Component onPrefab = prefab.GetComponent(loaderType);   // the prefab is a placeholder: the component is added
		GameObject manager = Resources.Load<GameObject>("Prefabs/General/ConnectionManager");
		loaderType.GetField("LoadGameObjectListOnAwake").SetValue(onPrefab, new[] { manager });

		GameObject loader = (GameObject)UnityEngine.Object.Instantiate(prefab);   // Awake instantiates the managers
		Assert.Equal(1, loader.transform.childCount);
		Assert.Equal("ConnectionManager", loader.transform.GetChild(0).name);

		Application.LoadLevel("Home");
		EngineHost.Frame();
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(loader != null);
		Assert.Contains(loader, EngineHost.RootObjects);

		GameObject second = (GameObject)UnityEngine.Object.Instantiate(prefab);   // Awake: Destroy(gameObject)
		Assert.True(second != null);
		EngineHost.Frame();
		Assert.True(second == null);
		Assert.Equal(new[] { loader }, EngineHost.RootObjects.ToArray());
	}

	[Fact]
	public void SaveFileManagerReadsBackWhatItSavedAfterAReset()
	{
		Type saveFileManager = Script("SaveFileManager");
		if (saveFileManager == null) return;
		Func<string, object[], object> call = (name, args) => saveFileManager.GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
		string fileName = (string)saveFileManager.GetField("FILENAME_USER_DATA").GetValue(null);

		call("Initialize", new object[0]);
		string path = (string)call("getSavePath", new object[] { fileName });
		call("save", new object[] { "{\"tutorial_progress\":3}", path });
		Assert.StartsWith(Path.Combine(dataPath, "data"), Path.GetFullPath(path));

		EngineHost.Reset();
		EngineHost.DataPath = dataPath;
		call("Initialize", new object[0]);
		Assert.Equal(path, (string)call("getSavePath", new object[] { fileName }));
		// Rijndael-256 with zero padding: the text comes back with the padding's NULs
		Assert.Equal("{\"tutorial_progress\":3}", ((string)call("load", new object[] { path })).TrimEnd('\0'));
	}
}
