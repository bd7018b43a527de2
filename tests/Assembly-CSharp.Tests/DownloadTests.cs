using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Download scene's local data (save files, master data by version) and its choice of the next scene.
public class DownloadTests : IDisposable
{
	private readonly string dataPath = Path.Combine(Path.GetTempPath(), "DownloadTests-" + Guid.NewGuid().ToString("N"));

	public DownloadTests()
	{
		EngineHost.Reset();
		EngineHost.DataPath = dataPath;
		SaveFileManager.Initialize();
		WebApi.GI().removeMasterData();
		WebApi.GI().removeUserData();
	}

	public void Dispose()
	{
		WebApi.GI().removeMasterData();
		WebApi.GI().removeUserData();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	[Fact]
	public void SaveFileNamesAreTheSameInEveryRunAndLoadWhatWasSaved()
	{
		// Mono's string hash of "data02", as the game named the file on devices
		string path = SaveFileManager.getSavePath(SaveFileManager.FILENAME_MASTER_DATA);
		Assert.Equal(Application.persistentDataPath + "/data/-1338920148.bytes", path);

		SaveFileManager.save("{\"mst_version\":[]}", path);
		Assert.NotEqual("{\"mst_version\":[]}", File.ReadAllText(path));
		Assert.Equal("{\"mst_version\":[]}", SaveFileManager.load(path).TrimEnd('\0'));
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
	[InlineData(1, "AreaSelect")]
	[InlineData(2, "NewQuestForTutorial")]
	[InlineData(3, "ResultForTutorial")]
	[InlineData(4, "Home")]
	[InlineData(6, "Home")]
	public void DownloadCompleteMovesOnByTutorialProgress(int tutorialProgress, string nextScene)
	{
		WebApi.GI().loadDummyTrnUserData("{\"trn_user_player\":[{\"id\":1,\"tutorial_progress\":" + tutorialProgress + "}]}");

		DownloadControl download = new GameObject("DownloadControl").AddComponent<DownloadControl>();
		download.OnDownloadComplete();

		Assert.Equal(nextScene, MonoSingleton<SceneManager>.instance.GetCurrentScene());
	}

	[Fact]
	public void DownloadCompleteShowsTheBonusFirstWhenTheTutorialIsOverAndALoginBonusCame()
	{
		WebApi.GI().loadDummyTrnUserData("{\"trn_user_player\":[{\"id\":1,\"tutorial_progress\":6}]}");
		MonoSingleton<BonusData>.instance.SetLoginRewardRecordID(3);

		new GameObject("DownloadControl").AddComponent<DownloadControl>().OnDownloadComplete();

		Assert.Equal("Bonus", MonoSingleton<SceneManager>.instance.GetCurrentScene());
	}
}
