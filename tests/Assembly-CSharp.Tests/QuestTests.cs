using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Quests (AreaSelect, DungeonSelect, QuestStart, Quest, Result, Review) reached from Home's quest button as a player
// goes, and the battle rules of Quest they rest on.
public class QuestTests : IDisposable
{
	private readonly GameRun game = new GameRun("QuestTests");

	public void Dispose() { game.Dispose(); }

	private static DBRecord.UserTable Tables { get { return WebApi.GI().trnUserTable; } }

	// Home (and what is done there first) → AreaSelect → the area's node (its story, if any, skipped) → DungeonSelect, the node of the dungeon chosen
	private void ToDungeonSelect(string tab, int world, int dungeon, params string[] atHome)
	{
		game.ToHome().Run(atHome);
		game.Run("click HomeQuestStateController/m_questButton");
		game.Until(() => GameObject.Find("AreaSelectTabControl/parentOfContent/1") != null, 300, "AreaSelect's areas");
		game.Run("call AreaSelectTabControl AreaSelectTabControl.ChangeTabStatus AreaSelectTabControl/" + tab, "click AreaSelectTabControl/parentOfContent/" + world);
		game.Until(() => game.Scene == "Talk" || game.Find<DungeonSelectControl>() != null, 120, "Talk or DungeonSelect");
		if (game.Scene == "Talk") game.Run("tick 5", "call TalkControl TalkControl.OnPressSkip");
		game.Until(() => GameObject.Find("DungeonSelectControl/parentOfContent/" + dungeon) != null, 120, "DungeonSelect's dungeons");
		game.Run("tick 30", "click DungeonSelectControl/parentOfContent/" + dungeon, "tick 30");
	}

	// DungeonSelect → QuestStart → start (finishNow: the start's "return at once" option, expUp: the exp-up item) → Quest
	private Quest StartQuest(bool finishNow, bool expUp = false)
	{
		game.Run("call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
		game.Until(() => game.Find<QuestStartButtonControl>() != null, 120, "QuestStart");
		game.Run("tick 30");
		// QuestStart shows the dungeon and the party
		Assert.Equal(WebApiUtility.getMstDungeon(SingletonMono<GameDataManager>.Instance.SelectedDungeonId).name, Text("QuestStartController/NameText"));
		int[] party = { Tables.trn_user_party[0].chara_data_id_0, Tables.trn_user_party[0].chara_data_id_1, Tables.trn_user_party[0].chara_data_id_2 };
		for (int i = 0; i < 3; i++)
			Assert.EndsWith(WebApiUtility.getMstChara(WebApiUtility.getTrnUserChara_DataId(party[i]).chara_info_id).name, Text("CharacterParameterSetting" + i + "/Status/Name"));
		if (finishNow) game.Run("call QuestStartButtonControl QuestStartButtonControl.OnPressReturnButton");
		if (expUp) game.Run("call QuestStartButtonControl QuestStartButtonControl.OnPressExpUpButton QuestStartButtonControl");
		game.Run("call QuestStartButtonControl QuestStartButtonControl.OnPressQuestStartButton");
		game.Until(() => game.Find<QuestMenuManager>() != null, 300, "the Quest scene");
		game.Run("tick 30");
		return QuestManager.ActiveQuest;
	}

	private static int ItemNum(int itemInfoId)
	{
		DBRecord.trnUserItem item = WebApiUtility.getTrnUserItem_InfoId(itemInfoId);
		return item == null ? 0 : item.num;
	}

	private static string Text(string path) { return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

	private static int LogNodes() { return GameObject.Find("QuestMenuManager/_scrollController/_content").transform.childCount; }

	[Fact]
	public void AQuestRunsToItsResultAndReviewAndItsRewardsStayInThePlayersData()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		Quest quest = StartQuest(true);
		Assert.True(quest.Finished);
		Assert.Equal(QuestResult.Success, quest.Result);
		Assert.Equal(quest.QuestLogs.Count, LogNodes());
		int leader = Tables.trn_user_party[0].chara_data_id_0;
		int exp = quest.TotalExp, rank = quest.ClearRank, charaExp = WebApiUtility.getTrnUserChara_DataId(leader).chara_exp;
		var drops = quest.DropItems.Where(d => d.dataType == "item").GroupBy(d => d.dataId).ToDictionary(g => g.Key, g => ItemNum(g.Key) + g.Sum(d => Math.Max(1, d.num)));

		game.Run("call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<AcquisitionControl>() != null, 300, "Result");
		game.Run("tick 5");
		Assert.Equal("獲得+" + exp, GameObject.Find("AcquisitionControl/_expParamText").GetComponent<UnityEngine.UI.Text>().text);
		Transform stars = GameObject.Find("ResultGraphControl/_ClearRankBaseGo").transform;
		Assert.Equal(rank, Enumerable.Range(0, 3).Count(i => stars.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite.name == "new/Result/result_star_icon2"));
		// the leader's exp bar runs over its level-ups (mst_exp) to the level-up balloon
		Transform bars = GameObject.Find("ExpBarControl").transform;
		game.Until(() => bars.Find("_LevelUpBallonList0/NextLevel").GetComponent<UnityEngine.UI.Text>().text != "", 600, "the balloons");
		Assert.True(bars.Find("_LevelUpBallonList0").gameObject.activeSelf);
		Assert.False(bars.Find("_BallonList0").gameObject.activeSelf);

		for (int i = 0; i < 5 && game.Find<ResultTouchControl>() != null; i++) game.Run("call ResultTouchControl ResultTouchControl.OnPressResultScreen", "tick 30");
		game.Until(() => game.Find<ReviewControl>() != null, 120, "Review");
		game.Run("tick 200", "call ReviewControl ReviewControl.OnPressSkip");
		game.Until(() => game.Find<DungeonSelectControl>() != null, 120, "back to DungeonSelect");

		DBRecord.trnUserDungeon cleared = WebApiUtility.getTrnUserDungeon(1);
		Assert.Equal(1, cleared.clear_flg);
		Assert.Equal(rank, cleared.clear_rank);
		Assert.Equal(charaExp + exp, WebApiUtility.getTrnUserChara_DataId(leader).chara_exp);
		foreach (var drop in drops) Assert.Equal(drop.Value, ItemNum(drop.Key));
		Assert.Empty(Tables.trn_user_latest_dungeon);
	}

	[Fact]
	public void TheExpUpItemsExpIsCountedOnce()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		int leader = Tables.trn_user_party[0].chara_data_id_0, charaExp = WebApiUtility.getTrnUserChara_DataId(leader).chara_exp;
		Quest quest = StartQuest(true, true);
		Assert.True(quest.IsExpUp);
		game.Run("call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<AcquisitionControl>() != null, 300, "Result");
		Assert.Equal(charaExp + quest.TotalExp, WebApiUtility.getTrnUserChara_DataId(leader).chara_exp);
	}

	[Fact]
	public void AWipedPartyContinuesWithATimeOrbAndThenGivesUpToAFailedResult()
	{
		ToDungeonSelect("EventTab", 3, 5);
		Quest quest = StartQuest(true);
		Assert.Equal(QuestResult.Lose, quest.Result);
		game.Until(() => GameObject.Find("QuestMenuManager/_statusPopup") != null, 120, "the continue popup");
		int orbs = ItemNum(QuestStartController.ContinueMstItemId), logs = LogNodes();

		game.Run("click QuestMenuManager/_statusPopup/_okButton");
		game.Until(() => ItemNum(QuestStartController.ContinueMstItemId) == orbs - 1, 120, "the continue");
		game.Until(() => game.Find<QuestMenuManager>() != null && GameObject.Find("QuestMenuManager/_statusPopup") != null, 300, "the wiped party again");
		Assert.Contains(quest.QuestLogs, log => log.Type == ActionType.Continue);
		Assert.True(LogNodes() > logs);

		game.Run("click QuestMenuManager/_statusPopup/_cancelButton", "call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<ResultControl>() != null, 300, "Result");
		game.Run("tick 5");
		Assert.Equal(0, SingletonMono<GameDataManager>.Instance.QuestResultData.endType);
		Assert.True(GameObject.Find("ResultControl/_MaskFailure") != null);
		Assert.Equal(0, WebApiUtility.getTrnUserDungeon(5).clear_flg);
	}

	[Fact]
	public void AContinueRefusedForWantOfOrbsAndStonesShowsTheItemErrorPopupAndTheQuestStays()
	{
		// the new player's 100 stones spent on two draws of 11
		string[] draw = { "call GachaPopupControl GachaPopupControl.OnPushedExecuteButton", "call GachaOneMorePopup GachaOneMorePopup.OnPuhsedRunGacha 1", "tick 10",
			"call GachaExecuteDirection GachaExecuteDirection.OnPushedSkipButton", "tick 10" };
		ToDungeonSelect("EventTab", 3, 5, new[] { "scene Gacha", "tick 30" }.Concat(draw).Concat(draw).Concat(new[] { "scene Home", "tick 60" }).ToArray());
		StartQuest(true);
		for (int orbs = 2; orbs >= 0; orbs--)	// two continues on the new player's time orbs, then none left
		{
			game.Until(() => GameObject.Find("QuestMenuManager/_statusPopup/_okButton") != null, 300, "the continue popup");
			game.Run("click QuestMenuManager/_statusPopup/_okButton", "tick 60");
		}
		Assert.NotNull(GameObject.Find("QuestCanvas/ItemErrorPopup"));
		Assert.Equal("Quest", game.Scene);
		Assert.NotEmpty(Tables.trn_user_latest_dungeon);
	}

	[Fact]
	public void FinishingNowEndsTheRunningQuestWithTheFreeUse()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		Quest quest = StartQuest(false);
		Assert.False(quest.Finished);
		game.Run("call QuestMenuManager QuestMenuManager.OnClickNowEndQuest", "click QuestMenuManager/_statusPopup/_okButton");
		game.Until(() => quest.Finished, 300, "the quest run to its end");
		Assert.True(quest.IsNowEnd);
		Assert.Equal(0, Tables.trn_user_player[0].dungeon_free_now_end);
		Assert.Equal(1, Tables.trn_user_latest_dungeon.Single().use_now_end);
	}

	[Fact]
	public void AbandoningAQuestEndsItOnTheServerAndGoesBackToQuestStart()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		StartQuest(false);
		game.Run("call QuestMenuManager QuestMenuManager.OnClickEscapeQuest", "click QuestMenuManager/_statusPopup/_okButton");
		game.Until(() => game.Find<QuestStartController>() != null, 300, "QuestStart");
		Assert.Null(QuestManager.ActiveQuest);
		Assert.Empty(Tables.trn_user_latest_dungeon);
	}

	[Fact]
	public void ARestartDuringAQuestRestoresItAndHomesQuestButtonLeadsBackIntoIt()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		Quest before = StartQuest(false);

		game.Restart();
		if (game.Find<InitBonus>() != null) game.Run("click InitBonus/loginBonusButton", "tick 5", "click InitBonus/surpriseBonusButton", "tick 60");
		game.Until(() => game.Find<HomeStartManager>() != null, 300, "Home");
		game.Run("tick 10");

		Quest restored = QuestManager.ActiveQuest;
		Assert.NotNull(restored);
		Assert.NotSame(before, restored);
		Assert.Equal(before.MstDungeon.id, restored.MstDungeon.id);
		Assert.Equal(before.StartTime, restored.StartTime);
		game.Run("click HomeQuestStateController/m_questButton");
		game.Until(() => game.Find<QuestMenuManager>() != null, 300, "the Quest scene");
		game.Run("tick 5");
		Assert.Equal(restored.QuestLogs.Count, LogNodes());
	}

	[Fact]
	public void AStartTheServerRefusesShowsTheStartErrorAndAbortsToTitle()
	{
		ToDungeonSelect("NormalTab", 1, 1);
		game.Run("call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
		game.Until(() => game.Find<QuestStartButtonControl>() != null, 120, "QuestStart");
		SingletonMono<GameDataManager>.Instance.SelectedDungeonId = 4;	// a dungeon the player has not opened
		game.Run("tick 5", "call QuestStartButtonControl QuestStartButtonControl.OnPressQuestStartButton");
		game.Until(() => GameObject.Find("StartErrorPopupControl/_detail").GetComponent<UnityEngine.UI.Text>().text.Length > 0, 120, "the start error");
		Assert.Null(QuestManager.ActiveQuest);
		game.Run("call StartErrorPopupControl StartErrorPopupControl.OnClickOkButton");
		game.Until(() => game.Find<ControlTitle>() != null, 300, "Title");
	}

	// ---- the battle rules ----

	// a quest of the dungeon started on the server, built again from the client's tables as if it had begun secondsAgo
	private Quest QuestStartedAgo(int dungeon, int secondsAgo)
	{
		game.ToHome();
		bool started = false;
		WebApi.GI().Dungeon_StartDungeon(data => started = true, dungeon, false, false);
		game.Until(() => started, 120, "Dungeon/startDungeon");
		Tables.trn_user_latest_dungeon[0].start_time = WebApi.GI().nowSyncTimeServer.AddSeconds(-secondsAgo).ToString("yyyy-MM-dd HH:mm:ss");
		var meetUsers = new Dictionary<string, YushabuFriendData[]> { { "friend", new YushabuFriendData[0] }, { "other", new YushabuFriendData[0] } };
		return new Quest(NormalQuestData.GetQuestData(meetUsers));
	}

	private static void RunToEnd(Quest quest)
	{
		for (int i = 0; i < 1000 && !quest.Finished; i++) quest.Update();
		Assert.True(quest.Finished);
	}

	[Fact]
	public void TheClearRankFollowsTheDungeonsRankTimes()
	{
		Quest quest = QuestStartedAgo(1, 0);
		DBRecord.mstDungeon mst = quest.MstDungeon;
		var cases = new[] {
			Tuple.Create(mst.clear_rank_time1, 3), Tuple.Create(mst.clear_rank_time2, 2), Tuple.Create(mst.clear_rank_time3, 1), Tuple.Create(mst.clear_rank_time3 + 1, 0) };
		foreach (var c in cases) Assert.Equal(c.Item2, quest.CalcClearRank(TimeSpan.FromSeconds(c.Item1)));
	}

	[Fact]
	public void AQuestWhoseTimeRunsOutEndsInATimeUp()
	{
		Quest quest = QuestStartedAgo(1, 3600);
		RunToEnd(quest);
		Assert.Equal(QuestResult.Success, quest.Result);

		// the same quest with a limit shorter than its events
		WebApiUtility.getMstDungeon(1).limit_time = 20;
		quest = new Quest(NormalQuestData.GetQuestData(new Dictionary<string, YushabuFriendData[]> { { "friend", new YushabuFriendData[0] }, { "other", new YushabuFriendData[0] } }));
		RunToEnd(quest);
		Assert.Equal(QuestResult.Timeup, quest.Result);
		Assert.True(quest.QuestReviewStatus.IsTimeUp);
		Assert.True(quest.FinishedActionCount < quest.MstDungeon.action_count);
	}

	[Fact]
	public void APartyWipedByTheBossLosesTheQuest()
	{
		Quest quest = QuestStartedAgo(5, 3600);
		RunToEnd(quest);
		Assert.Equal(QuestResult.Lose, quest.Result);
		Assert.True(quest.PartyHp <= 0);
		Assert.Equal(ActionType.BossBattle, quest.EventStatuses.Last().ActionType);
		Assert.True(quest.QuestReviewStatus.IsEnemyDamage);
	}

	[Theory]
	[InlineData(100, 100, 0.94f, false)]	// equal speeds: 1 - 100/1575 of the hits land
	[InlineData(100, 100, 0.936f, true)]
	[InlineData(800, 100, 0.951f, false)]	// a much faster attacker still misses one in twenty
	[InlineData(100, 1500, 0.49f, true)]	// a much slower one still hits one in two
	public void AHitLandsByTheSpeedsOfAttackerAndTarget(int attackSpeed, int defenceSpeed, float rand, bool hit)
	{
		Assert.Equal(hit, Quest.IsHitAttack(attackSpeed, defenceSpeed, rand));
	}

	[Fact]
	public void AnEnemysHitTakesItsAttackLessHalfTheDefenceWithinFifteenPercentAndAtLeastOne()
	{
		Quest quest = QuestStartedAgo(1, 0);
		Character target = quest.PartyMembers[0];
		MethodInfo calc = typeof(Quest).GetMethod("CalcDefenceDamage", BindingFlags.Instance | BindingFlags.NonPublic);
		var enemy = QuaviRex.DataModel.Master.Enemy.FromMasterEnemy(new DBRecord.mstEnemy { id = 99, hp = 100, attack = 250, defense = 0, speed = 1, tribe_info_id = 9 }, null);
		float baseDamage = 250 - target.Defence / 2f;
		for (int i = 0; i < 20; i++)
		{
			int damage = (int)calc.Invoke(quest, new object[] { target, enemy, 0 });
			Assert.InRange(damage, Mathf.FloorToInt(baseDamage * 0.85f), Mathf.FloorToInt(baseDamage * 1.15f));
		}
		var weak = QuaviRex.DataModel.Master.Enemy.FromMasterEnemy(new DBRecord.mstEnemy { id = 98, hp = 100, attack = 1, speed = 1, tribe_info_id = 9 }, null);
		Assert.Equal(1, (int)calc.Invoke(quest, new object[] { target, weak, 0 }));
	}

	[Theory]
	[InlineData(20)]
	public void ACharactersAttackIsItsLevelsValueTimesTheJobRatePlusItsEquipment(int level)
	{
		game.ToHome();
		DBRecord.mstChara mstChara = WebApiUtility.getMstChara(1);
		DBRecord.mstJob mstJob = WebApiUtility.getMstJob(1);
		int maxLevel = WebApi.GI().masterDataTable.mst_exp.Length;
		var status = new CharacterStatus(new DBRecord.trnUserChara { id = 1, chara_info_id = 1, job_info_id = 1, chara_level = level }, DateTime.Now);
		status.AddEquip(WebApiUtility.getMstEquip(1), 1, 8, 0, 0, 0);
		status.CalcStatus();

		float levelValue = mstChara.attack + (mstChara.max_attack - mstChara.attack) * (float)(level - 1) / (maxLevel - 1);
		Assert.Equal((int)(levelValue * (mstJob.attack_rate / 100f)) + 8, status.Attack);
	}
}
