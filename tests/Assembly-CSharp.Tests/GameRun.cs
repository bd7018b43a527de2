using System;
using System.IO;
using UnityEngine;
using Xunit;

// The program as the Player runs it, for the tests of the screens' jobs: a fresh client against its own server
// stand-in, the Player's setup (scene table, scene facts, Resources), Title loaded; the Player's typed commands.
sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server = GameServer.Server.Start();
	private readonly string dataPath;
	private readonly Player.Commands commands = new Player.Commands();

	public GameRun(string name)
	{
		dataPath = ClientState.Reset(name);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		Player.Program.Setup(dataPath);
		Application.LoadLevel("Title");
		EngineHost.Frame();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Dispose();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	// one or more of the Player's commands ("tick 10", "call PATH Component.Method arg", "click PATH", ...)
	public void Run(params string[] lines)
	{
		foreach (string line in lines) commands.Run(line);
	}

	public string Scene { get { return MonoSingleton<SceneManager>.instance.GetCurrentScene(); } }

	public T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public void Until(Func<bool> done, int frames = 600, string what = "the awaited state")
	{
		Assert.True(EngineHost.RunUntil(done, frames), "never reached: " + what);
	}

	// a new player's first start: the terms, Title, Download (its permission, then skipping the tutorial), then Home
	public GameRun ToHome()
	{
		ToTutorialPopup();
		Run("call DownloadControl DownloadControl.OnSkipButton");
		Until(() => Find<HomeStartManager>() != null, 300, "Home");
		Run("tick 30");
		return this;
	}

	// the app started again against the same server and saved data (the stored key logs in), up to Bonus or Home
	public GameRun Restart()
	{
		ClientState.Reset("Restart");
		Player.Program.Setup(dataPath);
		Application.LoadLevel("Title");
		EngineHost.Frame();
		Run("tick 5");
		Until(() => GameObject.Find("ControlTitle/startButton").GetComponent<UnityEngine.UI.Button>().interactable, 60, "Title's start");
		Run("click ControlTitle/startButton");
		Until(() => Find<HomeStartManager>() != null || Find<InitBonus>() != null, 900, "Bonus or Home");
		Run("tick 30");
		return this;
	}

	// a new player's first start that takes the tutorial: Download's start button, then Home at step 0
	public GameRun ToTutorial()
	{
		ToTutorialPopup();
		Run("call DownloadControl DownloadControl.OnStartButton");
		Until(() => Find<HomeStartManager>() != null, 300, "Home");
		return this;
	}

	// a new player's terms, Title's start and Download's permission, up to the tutorial's start/skip popup
	private void ToTutorialPopup()
	{
		Run("tick 5", "call WebViewObject WebViewObject.CallFromJS close");
		Until(() => GameObject.Find("ControlTitle/startButton").GetComponent<UnityEngine.UI.Button>().interactable, 60, "Title's start");
		Run("click ControlTitle/startButton");
		Until(() => Find<DownloadControl>() != null && Find<DownloadControl>().transform.Find("_popupPermission").gameObject.activeSelf, 300, "Download's permission");
		Run("call DownloadControl DownloadControl.OnPushedPermissionOK");
		Until(() => Find<DownloadControl>().transform.Find("popup").gameObject.activeSelf, 900, "the tutorial's start/skip popup");
	}
}
