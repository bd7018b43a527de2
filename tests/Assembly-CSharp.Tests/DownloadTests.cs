using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Download scene (DownloadControl): local save files, master data read back by version, the asset download
// with the server stand-in, and the choice of the next scene by tutorial progress.
public class DownloadTests : IDisposable
{
	private readonly string dataPath = ClientState.Reset("DownloadTests");
	private GameServer.Server server;

	public DownloadTests()
	{
		SaveFileManager.Initialize();
		WebApi.GI().removeMasterData();
		WebApi.GI().removeUserData();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		WebApi.GI().removeMasterData();
		WebApi.GI().removeUserData();
		if (server != null) server.Dispose();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	[Fact]
	public void SaveFileNamesAreTheSameInEveryRunAndLoadWhatWasSaved()
	{
		// Mono's string hash of "data02": the name the game gave the file on devices
		string path = SaveFileManager.getSavePath(SaveFileManager.FILENAME_MASTER_DATA);
		Assert.Equal(Application.persistentDataPath + "/data/-1338920148.bytes", path);

		SaveFileManager.save("{\"mst_version\":[]}", path);
		Assert.DoesNotContain("mst_version", File.ReadAllText(path));
		Assert.Equal("{\"mst_version\":[]}", SaveFileManager.load(path));
	}

	[Fact]
	public void MasterDataIsReadBackFromTheSavedFileWithItsVersions()
	{
		string master = "{\"mst_version\":[{\"id\":1,\"key\":\"mst_chara\",\"type\":1,\"version\":3}],"
			+ "\"mst_chara\":[{\"id\":5,\"identifier\":\"kom\",\"name\":\"こむぎ\"}]}";
		SaveFileManager.save(master, WebApi.GI().getMasterDataFilePath());

		Assert.True(WebApi.GI().loadMasterData(WebApi.GI().getMasterDataFilePath()));

		DBRecord.mstVersion version = Assert.Single(WebApi.GI().masterDataTable.mst_version);
		Assert.Equal("mst_chara", version.key);
		Assert.Equal(3, version.version);
		Assert.Equal("kom", WebApiUtility.getMstChara(5).identifier);
	}

	[Theory]
	[InlineData(1, false, "AreaSelect")]
	[InlineData(2, false, "NewQuestForTutorial")]
	[InlineData(3, false, "ResultForTutorial")]
	[InlineData(5, false, "Home")]
	[InlineData(6, false, "Home")]
	[InlineData(6, true, "Bonus")]
	public void TheNextSceneFollowsTheTutorialProgressAndTheLoginBonus(int tutorialProgress, bool loginBonus, string nextScene)
	{
		WebApi.GI().loadDummyTrnUserData("{\"trn_user_player\":[{\"id\":1,\"tutorial_progress\":" + tutorialProgress + "}]}");
		if (loginBonus) MonoSingleton<BonusData>.instance.SetLoginRewardRecordID(3);

		new GameObject("DownloadControl").AddComponent<DownloadControl>().OnDownloadComplete();

		Assert.Equal(nextScene, MonoSingleton<SceneManager>.instance.GetCurrentScene());
	}

	[Fact]
	public void AFirstStartDownloadsEveryBundleOnceAndTheNextStartFindsThemInTheCache()
	{
		server = GameServer.Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		new GameObject("ConnectionManager", typeof(AppInit), typeof(AppObject));
		EngineHost.RegisterScene("Download", typeof(DownloadControl));

		// first start: permission popup, every bundle, then the tutorial's start popup (progress 0), then Home
		DownloadControl download = LoadDownloadScene();
		Assert.True(EngineHost.RunUntil(() => Popup(download, "_popupPermission").activeSelf, 600), "no permission popup");
		download.OnPushedPermissionOK();
		Assert.True(EngineHost.RunUntil(() => Popup(download, "popup").activeSelf, 6000), "the download did not finish");
		Assert.Equal("100％", download.transform.Find("_Progress").GetComponent<Text>().text);
		download.OnStartButton();
		Assert.Equal("Home", MonoSingleton<SceneManager>.instance.GetCurrentScene());

		// the bundles are kept in the cache, where AssetLoader (screens) asks for them
		string itemIcons = Singleton<Config>.GI().getAssetUrlRoot() + "/ab/itemicon/1/itemIcons";
		if (WebApi.GI().socialKey != null) itemIcons += "?social_key=" + WebApi.GI().socialKey;
		Assert.True(Caching.IsVersionCached(itemIcons, 0));
		Image icon = new GameObject("icon").AddComponent<Image>();
		AssetBundleUtility.setItemIconImage(icon, "item_icon_03");
		Assert.True(EngineHost.RunUntil(() => icon.sprite != null, 60), "no icon from the item icon bundle");
		Assert.Equal("item_icon_03", icon.sprite.name);

		// next start: nothing left to download
		download = LoadDownloadScene();
		Assert.True(EngineHost.RunUntil(() => Popup(download, "popup").activeSelf, 3000), "the second start did not finish");
		Assert.False(download.transform.Find("_Progress").gameObject.activeSelf);
	}

	[Fact]
	public void ANewPlayersNextStartFetchesNoBundleAgain()
	{
		using (GameRun game = new GameRun("DownloadTests").ToHome())
		{
			string cache = Path.Combine(Application.temporaryCachePath, "bundles");
			int fetched = Directory.GetFiles(cache).Length;
			game.Restart().Run("click InitBonus/loginBonusButton", "tick 5", "click InitBonus/surpriseBonusButton", "tick 60");
			Assert.Equal("Home", game.Scene);
			Assert.Equal(fetched, Directory.GetFiles(cache).Length);
		}
	}

	[Fact]
	public void BundleRequestsMadeWhileOneLoadsAreLoadedInTheOrderTheyWereMade()
	{
		using (GameRun game = new GameRun("DownloadTests").ToHome())
		{
			List<string> done = new List<string>();
			foreach (string key in new[] { "audio/se", "audio/jingle", "image/face" }) AssetLoader.GI().requestCrc(crc => done.Add(key), key);
			game.Until(() => done.Count == 3, 300, "the three CRCs");
			Assert.Equal(new[] { "audio/se", "audio/jingle", "image/face" }, done);
		}
	}

	// the scene's popups start hidden, as in the scene file
	private static DownloadControl LoadDownloadScene()
	{
		Application.LoadLevel("Download");
		EngineHost.Frame();
		DownloadControl download = UnityEngine.Object.FindObjectOfType<DownloadControl>();
		Popup(download, "_popupPermission").SetActive(false);
		Popup(download, "popup").SetActive(false);
		return download;
	}

	private static GameObject Popup(DownloadControl download, string name)
	{
		return download.transform.Find(name).gameObject;
	}
}
