using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The request pipeline (WebApi over SimpleLoader, pumped each frame by AppObject) against the game-server
// stand-in: registration and login, and the error routing of WebApi.checkErrorCode and RunRetry.
public class RequestPipelineTests : IDisposable
{
	private readonly string dataPath = ClientState.Reset("RequestPipelineTests");
	private GameServer.Server server;
	private bool answered;	// set by a callback that the error answer must not reach; asserted after the frames

	public RequestPipelineTests()
	{
		EngineHost.RegisterScene("Title");
		EngineHost.RegisterScene("Download");
		EngineHost.RegisterScene("Maintenance", typeof(MaintenanceSceneController));
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (server != null) server.Dispose();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	// the Title's ConnectionManager against a server at url
	private void Connect(string url)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		new GameObject("ConnectionManager", typeof(AppInit), typeof(AppObject));
	}

	private void ConnectToServer()
	{
		server = GameServer.Server.Start();
		Connect(server.Url);
	}

	private void Login()
	{
		bool done = false;
		WebApi.GI().player_Login(json => done = true, null);
		Assert.True(EngineHost.RunUntil(() => done, 60), "no login answer");
	}

	private static ConnectionErrorPopup ErrorPopup()
	{
		return UnityEngine.Object.FindObjectOfType<ConnectionErrorPopup>();
	}

	private static void Press(ConnectionErrorPopup popup, string button)
	{
		popup.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		EngineHost.Frames(3);
	}

	[Fact]
	public void LoginRegistersAPlayerOnceThenLogsInWithTheStoredKey()
	{
		ConnectToServer();
		Login();
		string socialKey = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY);
		Assert.False(string.IsNullOrEmpty(socialKey));
		int playerId = WebApi.GI().trnUserTable.trn_user_player[0].id;

		WebApi.GI().removeUserData();
		Login();
		Assert.Equal(socialKey, PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY));
		Assert.Equal(playerId, WebApi.GI().trnUserTable.trn_user_player[0].id);
	}

	[Fact]
	public void AnErrorCodeOfTheSessionCategoryShowsItsDialogThenGoesBackToTheTitle()
	{
		ConnectToServer();
		bool masterLoaded = false;
		WebApi.GI().system_GetMasterTableByVersion(() => masterLoaded = true, UnityEngine.Object.FindObjectOfType<AppObject>());
		Assert.True(EngineHost.RunUntil(() => masterLoaded, 60));
		PlayerPrefs.SetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY, "no-such-player");

		WebApi.GI().player_Login(json => answered = true, null);
		Assert.True(EngineHost.RunUntil(() => ErrorPopup() != null, 60));
		ConnectionErrorPopup popup = ErrorPopup();
		Assert.Contains("ユーザー情報が確認できませんでした", popup.transform.Find("messageText").GetComponent<Text>().text);

		Press(popup, "okButton");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.False(answered, "an error answer reached the caller");
	}

	[Fact]
	public void MaintenanceAnswersMoveToTheMaintenanceSceneAndSayWhetherItIsAnEmergency()
	{
		ConnectToServer();
		server.Settings.Maintenance = WebApi.ERROR_CODE_MAINTENANCE_EMERGENCY;
		WebApi.GI().system_getAccessUrl(() => answered = true);
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MaintenanceSceneController>() != null, 90));
		Assert.True(MaintenanceSceneController.maintenanceEmergency);
		Assert.False(answered, "a maintenance answer reached the caller");
	}

	[Fact]
	public void AnOptionalAppUpdateCanBeDeclinedAndGoesOnToTheDownload()
	{
		ConnectToServer();
		server.Settings.AppUpdate = WebApi.ERROR_ANY_APPLI_VERION_UP;
		WebApi.GI().player_Login(json => answered = true, null);
		Assert.True(EngineHost.RunUntil(() => ErrorPopup() != null, 60));
		Press(ErrorPopup(), "cancelButton");
		Assert.True(EngineHost.RunUntil(() => MonoSingleton<SceneManager>.instance.GetCurrentScene() == "Download", 90));
		Assert.Equal(server.Settings.UpdateUrl, Singleton<Config>.GI().getUrlStore());
		Assert.False(answered, "an update answer reached the caller");
	}

	[Fact]
	public void AForcedAppUpdateOnlyLeadsToTheStoreAndBackToTheTitle()
	{
		ConnectToServer();
		server.Settings.AppUpdate = WebApi.ERROR_FORCE_APPLI_VERION_UP;
		WebApi.GI().player_Login(json => answered = true, null);
		Assert.True(EngineHost.RunUntil(() => ErrorPopup() != null, 60));
		Assert.False(ErrorPopup().transform.Find("cancelButton").gameObject.activeSelf);
		Press(ErrorPopup(), "okButton");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.False(answered, "an update answer reached the caller");
	}

	[Fact]
	public void AClientClockFiveMinutesOffTheServersShowsTheTimeErrorThenTheTitle()
	{
		ConnectToServer();
		server.Settings.ClockShift = 6 * 60;
		WebApi.GI().system_getAccessUrl(() => { });
		Assert.True(EngineHost.RunUntil(() => ErrorPopup() != null, 60), "no time-shift dialog");
		Assert.Contains("時刻ずれ許容範囲外", ErrorPopup().transform.Find("messageText").GetComponent<Text>().text);
		Press(ErrorPopup(), "okButton");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void UnreadableAnswersAreRetriedThenTheUserDataIsDroppedAndTheTitleShown()
	{
		// a server that answers every request with text that is not JSON
		int requests = 0;
		var listener = new HttpListener();
		var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		var thread = new Thread(() => {
			while (listener.IsListening)
			{
				try
				{
					HttpListenerContext context = listener.GetContext();
					Interlocked.Increment(ref requests);
					byte[] body = Encoding.UTF8.GetBytes("<html>busy</html>");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception) { return; }
			}
		}) { IsBackground = true };
		thread.Start();
		try
		{
			Connect("http://127.0.0.1:" + port + "/");
			SaveFileManager.save("{}", WebApi.GI().getUserDataFilePath());
			WebApi.GI().player_Login(json => answered = true, null);
			Assert.True(EngineHost.RunUntil(() => ErrorPopup() != null, 120));
			Assert.Equal(3, requests);
			Press(ErrorPopup(), "okButton");
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.False(File.Exists(WebApi.GI().getUserDataFilePath()));
			Assert.False(answered, "an unreadable answer reached the caller");
		}
		finally
		{
			listener.Stop();
		}
	}
}
