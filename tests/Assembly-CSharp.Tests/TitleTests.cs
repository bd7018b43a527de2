using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Title scene (ControlTitle and its ConnectionManager) against the game-server stand-in: the terms, the start
// into the Download scene, and the transfer-code import.
public class TitleTests : IDisposable
{
	private readonly string dataPath = ClientState.Reset("TitleTests");
	private readonly GameServer.Server server = GameServer.Server.Start();

	public TitleTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		EngineHost.RegisterScene("Title", typeof(ControlTitle));
		EngineHost.RegisterScene("Download", typeof(DownloadControl));
	}

	public void Dispose()
	{
		EngineHost.Reset();
		server.Dispose();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	private static Transform Title()
	{
		return UnityEngine.Object.FindObjectOfType<ControlTitle>().transform;
	}

	private static void LoadTitle()
	{
		Application.LoadLevel("Title");
		EngineHost.Frames(2);
	}

	private static bool Pressed(string path)
	{
		Button button = Title().Find(path).GetComponent<Button>();
		if (!button.interactable) return false;
		button.onClick.Invoke();
		return true;
	}

	[Fact]
	public void AFirstStartAgreesToTheTermsRegistersAPlayerAndLoadsTheDownload()
	{
		LoadTitle();
		Assert.False(Title().Find("startButton").GetComponent<Button>().interactable);
		UnityEngine.Object.FindObjectOfType<WebViewObject>().CallFromJS("close");
		Assert.True(EngineHost.RunUntil(() => Pressed("startButton"), 60), "start never became possible");
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT));

		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<DownloadControl>() != null
			&& !string.IsNullOrEmpty(PlayerPrefs.GetString(PlayerPrefsUtility.PLAYRE_PREF_SOCIAL_KEY)), 300));
		Assert.NotNull(GameObject.Find("ConnectionManager"));
	}

	[Fact]
	public void AnEmptyTransferCodeShowsTheErrorAndSendsNoRequest()
	{
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
		LoadTitle();
		EngineHost.RunUntil(() => Title().Find("startButton").GetComponent<Button>().interactable, 60);
		Title().Find("moveDataPasswordInput").GetComponent<InputField>().text = "secret";
		Assert.True(Pressed("moveDataButton"));
		EngineHost.Frames(5);

		Text detail = Title().Find("errorPopup/_detailText").GetComponent<Text>();
		Assert.Contains("引き継ぎコード", detail.text);
		Assert.Equal("Title", Application.loadedLevelName);
		// a request with an empty code would have come back as the server's error dialog
		Assert.Null(UnityEngine.Object.FindObjectOfType<ConnectionErrorPopup>());
	}

	[Fact]
	public void ATransferCodeTakesOverThatPlayersData()
	{
		// the first device: a player with a transfer code and password
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
		LoadTitle();
		Assert.True(EngineHost.RunUntil(() => Title().Find("startButton").GetComponent<Button>().interactable, 60));
		bool done = false;
		WebApi.GI().player_Login(json => done = true, null);
		Assert.True(EngineHost.RunUntil(() => done, 60));
		int playerId = WebApi.GI().trnUserTable.trn_user_player[0].id;
		string code = null;
		WebApi.GI().Player_getMoveDataId(id => code = id);
		Assert.True(EngineHost.RunUntil(() => code != null, 60));
		done = false;
		WebApi.GI().Player_setMoveDataPassword(() => done = true, "pass1234");
		Assert.True(EngineHost.RunUntil(() => done, 60));

		// a fresh device
		ClientState.Reset("TitleTests");
		EngineHost.RegisterScene("Title", typeof(ControlTitle));
		EngineHost.RegisterScene("Download", typeof(DownloadControl));
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
		LoadTitle();
		Title().Find("moveDataIdInput").GetComponent<InputField>().text = code;
		Title().Find("moveDataPasswordInput").GetComponent<InputField>().text = "pass1234";
		Assert.True(EngineHost.RunUntil(() => Pressed("moveDataButton"), 60));

		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<DownloadControl>() != null
			&& WebApi.GI().trnUserTable != null, 300));
		Assert.Equal(playerId, WebApi.GI().trnUserTable.trn_user_player[0].id);
	}

	[Fact]
	public void AWrongTransferCodeShowsItsOwnMessageBeforeTheMasterDataIsLoaded()
	{
		// an earlier start loaded the master data, which saves its error codes apart
		LoadTitle();
		bool loaded = false;
		WebApi.GI().system_GetMasterTableByVersion(() => loaded = true, UnityEngine.Object.FindObjectOfType<AppObject>());
		Assert.True(EngineHost.RunUntil(() => loaded, 60));

		// the app started again on the same device
		ClientState.Reset("TitleTests");
		EngineHost.DataPath = dataPath;
		EngineHost.RegisterScene("Title", typeof(ControlTitle));
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_AGREEMENT, 1);
		LoadTitle();
		Title().Find("moveDataIdInput").GetComponent<InputField>().text = "NOSUCHCODE";
		Title().Find("moveDataPasswordInput").GetComponent<InputField>().text = "pass1234";
		Assert.True(EngineHost.RunUntil(() => Pressed("moveDataButton"), 60));

		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<ConnectionErrorPopup>() != null, 60));
		Assert.Equal("引き継ぎIDまたはパスワードが違います。", UnityEngine.Object.FindObjectOfType<ConnectionErrorPopup>()
			.transform.Find("messageText").GetComponent<Text>().text);
	}
}
