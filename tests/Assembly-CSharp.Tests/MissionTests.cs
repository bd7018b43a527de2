using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Mission: the normal, limited and cleared lists, a cleared mission's reward (Mission/takeReward), the
// "try" button's move by mission type, and Home's mission badge afterwards.
public class MissionTests : IDisposable
{
	private readonly GameRun game = new GameRun("MissionTests");

	public MissionTests()
	{
		game.ToHome();
		ToMission();
	}

	public void Dispose() { game.Dispose(); }

	private void ToMission()
	{
		game.Run("scene Mission");
		game.Until(() => GameObject.Find("MissionList") != null, 60, "Mission");
		game.Run("tick 5");
	}

	private static MissionCellControl[] Cells() { return GameObject.Find("MissionList/m_content").GetComponentsInChildren<MissionCellControl>(); }

	private static string[] Titles(int tab)
	{
		GameObject.Find("MissionList").GetComponent<MissionList>().SwitchList(tab);
		EngineHost.Frame();
		return Cells().Select(c => c.transform.Find("m_title").GetComponent<Text>().text).ToArray();
	}

	private static string ButtonText(MissionCellControl cell) { return cell.transform.Find("m_rewardButtonText").GetComponent<Text>().text; }

	[Fact]
	public void MissionsAreSplitIntoNormalLimitedAndCleared()
	{
		Assert.Equal(new[] { "はじめてのログイン", "はじめてのクエスト", "ガチャを回そう" }, Titles(0));	// the cleared login mission first
		Assert.Equal(new[] { "フレンドをつくろう" }, Titles(1));
		Assert.Empty(Titles(2));
		Titles(0);
		Assert.Equal(new[] { "受け取る", "未達成", "未達成" }, Cells().Select(ButtonText).ToArray());
	}

	[Fact]
	public void ACompletedMissionsRewardIsTakenAndTheMissionMovesToCleared()
	{
		int stones = WebApi.GI().trnUserTable.trn_user_player[0].free_gem;

		game.Run("click MissionList/m_content/m_nodePrefab(Clone)/m_rewardButton");
		game.Until(() => GameObject.Find("MissionConnection/m_resultPopup") != null, 30, "the reward popup");

		Assert.Equal("以下のミッション報酬を受け取りました。\n\nゆうしゃ石 × 10\n", GameObject.Find("MissionConnection/m_resultText").GetComponent<Text>().text);
		Assert.Equal("受取済", ButtonText(Cells()[0]));
		Assert.False(Cells()[0].transform.Find("m_rewardButton").GetComponent<Button>().interactable);
		Assert.Equal(stones + 10, WebApi.GI().trnUserTable.trn_user_player[0].free_gem);
		Assert.Equal(0, HomeBadgeNotificateManager.instance.GetMissionReward());

		game.Run("scene Home");
		game.Until(() => GameObject.Find("HomeMenuBatchSetup") != null, 60, "Home");
		game.Run("tick 5");
		Assert.False(GameObject.Find("HomeMenuBatchSetup").transform.Find("Mission/Balloon").gameObject.activeSelf);
		ToMission();
		Assert.Equal(new[] { "はじめてのログイン" }, Titles(2));
		Assert.Equal(new[] { "はじめてのクエスト", "ガチャを回そう" }, Titles(0));
	}

	[Fact]
	public void TheLimitedMissionBannerOpensTheLimitedList()
	{
		game.Run("scene Home", "tick 40", "call HomeBannerSetup/m_content/HomeBanner(Clone)[3] HomeBannerButton.BannerOnClick");	// mst_banner 4
		game.Until(() => GameObject.Find("MissionList") != null, 60, "Mission");
		game.Run("tick 5");
		Assert.Equal(new[] { "フレンドをつくろう" }, Cells().Select(c => c.transform.Find("m_title").GetComponent<Text>().text).ToArray());
	}

	[Theory]
	[InlineData(0, 2, "Gacha")]		// gacha
	[InlineData(0, 0, "Mission")]		// login: no scene for it, no try button
	public void ACellsTapOpensItsPopupWhoseTryButtonMovesToTheSceneOfTheMissionsType(int tab, int cell, string scene)
	{
		Assert.Null(GameObject.Find("MissionPopup"));
		game.Run("call MissionList MissionList.SwitchList " + tab, "tick 1", "click MissionList/m_content/m_nodePrefab(Clone)[" + cell + "]");
		Assert.Equal(scene != "Mission", GameObject.Find("MissionPopup/m_tryButton") != null);

		game.Run("call MissionPopup MissionPopup.OnPushedTryButton", "tick 30");

		Assert.Equal(scene, game.Scene);
	}
}
