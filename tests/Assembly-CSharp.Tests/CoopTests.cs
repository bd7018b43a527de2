using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Co-op quests: the member choice (MultiEditSetting, EquipJobForm, Still), rooms (MultiQuestRoomSelect), the waiting
// room (MultiQuestStart) and the shared quest (Quest, Result), reached from Home's quest button and AreaSelect's COOP tab.
// The other members are the server's other players (players.json: ミナト leads a room of 塔の一階 from the start,
// ハルカ has none); the test sends their requests to the server stand-in as their own client would.
public class CoopTests : IDisposable
{
	private const string Minato = "npc-0001-friend", Haruka = "npc-0002-search";
	private const int Tower = 6;	// 塔の一階, the co-op dungeon of 協力の塔 (world 4)

	private readonly GameRun game = new GameRun("CoopTests");
	private static readonly HttpClient Http = new HttpClient();

	public void Dispose() { game.Dispose(); }

	private static DBRecord.UserTable Tables { get { return WebApi.GI().trnUserTable; } }

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	// another player's request, as its client sends it; the answer's ApiResult
	private JsonNode Send(string socialKey, string key, JsonObject param)
	{
		string body = new JsonObject { ["param"] = param, ["social_key"] = socialKey }.ToJsonString();
		var content = new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("requestJson", body) });
		return JsonNode.Parse(Http.PostAsync(game.Server.Url + "api/" + key, content).Result.Content.ReadAsStringAsync().Result)["ApiResult"];
	}

	private int Enter(string socialKey, int roomDataId)
	{
		return (int)Send(socialKey, "Dungeon/multiRoomEntry", new JsonObject { ["roomDataId"] = roomDataId })["ErrorCode"];
	}

	private const int MinatosRoom = 1;	// the first room the server holds

	// frames, with the wall clock running (rooms and the start countdown go by the server's time)
	private void Wait(Func<bool> done, double seconds, string what)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done() && DateTime.Now < end)
		{
			EngineHost.Frame();
			Thread.Sleep(5);
		}
		Assert.True(done(), "never reached: " + what);
	}

	// Home → AreaSelect's COOP tab → 協力の塔 → MultiDungeonSelect → 塔の一階 → its start
	private void StartTower()
	{
		game.Run("click HomeQuestStateController/m_questButton");
		game.Until(() => GameObject.Find("AreaSelectTabControl/parentOfContent") != null, 300, "AreaSelect");
		game.Run("tick 10", "call AreaSelectTabControl AreaSelectTabControl.ChangeTabStatus AreaSelectTabControl/CoopTab", "tick 10");
		game.Run("click AreaSelectTabControl/parentOfContent/4");
		PickTower();
	}

	// MultiDungeonSelect: 塔の一階 chosen, its start pressed
	private void PickTower()
	{
		game.Until(() => game.Scene == "MultiDungeonSelect" && GameObject.Find("DungeonSelectControl/parentOfContent/" + Tower) != null, 120, "MultiDungeonSelect");
		game.Run("tick 10", "click DungeonSelectControl/parentOfContent/" + Tower, "call DungeonSelectControl DungeonSelectControl.OnPressDungeonStart");
	}

	// MultiEditSetting's member slot → EquipJobForm, one on (ベル) → the member chosen → back to MultiEditSetting
	private void ChooseBell()
	{
		game.Until(() => game.Find<CheckSelectedMember>() != null, 120, "MultiEditSetting");
		game.Run("tick 10", "click CharacterParameterSettingForMulti0/button");
		game.Until(() => game.Scene == "EquipJobForm", 120, "EquipJobForm");
		game.Run("tick 10", "call CharacterScroll/ScrollPerspectiveScaler ScrollPerspectiveScaler.OnChangeFocusForce 1",
			"call CharacterScroll/ScrollPerspectiveScaler/m_buttonSetting PartyButtonSetting.OnPushedMultiMember");
		game.Until(() => game.Scene == "MultiEditSetting", 120, "back to MultiEditSetting");
		game.Run("tick 10");
	}

	// a new player with ベル as its co-op member, at MultiQuestRoomSelect with 塔の一階 chosen
	private void ToRoomSelect()
	{
		game.ToHome();
		StartTower();
		ChooseBell();
		game.Run("call CheckSelectedMember CheckSelectedMember.CheckMember");
		PickTower();
		game.Until(() => GameObject.Find("MultiRoomController/parent/roomNodePrefab(Clone)") != null, 120, "the room list");
		game.Run("tick 10");
	}

	private void CreateRoom()
	{
		game.Run("call MultiRoomController MultiRoomController.OnPressCreateRoomButton");
		game.Until(() => game.Find<ControlMultiQuestStart>() != null, 120, "MultiQuestStart");
		game.Run("tick 10");
	}

	// the first room of the list (ミナト's) entered
	private void EnterMinatosRoom()
	{
		game.Run("call MultiRoomController MultiRoomController.OnPressEnterRoomButton");
		game.Until(() => game.Find<ControlMultiQuestStart>() != null, 120, "MultiQuestStart");
		game.Run("tick 10");
	}

	private static string Member(int index) { return Text("CharacterParameterSettingForMulti" + index + "/userName"); }

	private static string Popup(string path) { return Text(path + "/Title") + "/" + Text(path + "/Message"); }

	[Fact]
	public void TheCoopMemberAndItsStillsAreChosenKeptAndLeadToTheRooms()
	{
		game.ToHome();
		StartTower();
		game.Until(() => game.Find<CheckSelectedMember>() != null, 120, "MultiEditSetting");
		game.Run("tick 10");
		Assert.True(GameObject.Find("CheckSelectedMember/popup").activeSelf);	// no member yet: "メンバー編成"
		game.Run("call MemoryFormStillSetting0 MemoryFormStillSetting.OnPushedStill");
		Assert.Equal("部員を設定してください", Text("MemoryFormStillSetting0/popupMng/Title"));
		Assert.Equal("MultiEditSetting", game.Scene);

		ChooseBell();
		DBRecord.trnUserChara bell = Tables.trn_user_chara.Single(c => c.multi_quest_flg == 1);
		Assert.Equal(2, bell.chara_info_id);
		Assert.Equal(bell.id, PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID));
		Assert.Equal("【魔法使い】ベル", Member(0));

		game.Run("call MemoryFormStillSetting0 MemoryFormStillSetting.OnPushedStill");
		game.Until(() => game.Scene == "Still" && GameObject.Find("InitStillList/parent") != null && GameObject.Find("InitStillList/parent").GetComponentsInChildren<StillNode>(true).Length == 6, 120, "Still");
		GameObject.Find("InitStillList/parent").GetComponentsInChildren<StillNode>(true)[1].button.onClick.Invoke();
		game.Run("click InitStillList/equipButton");
		game.Until(() => game.Scene == "MultiEditSetting", 120, "back to MultiEditSetting");
		game.Run("tick 10");
		Assert.Equal("still_002", GameObject.Find("MemoryFormStillSetting0/m_image").GetComponent<RawImage>().texture.name);
		Assert.Equal(2, WebApiUtility.getTrnUserStill_DataId(Tables.trn_user_still_set[1].trn_user_still_id0).mst_still_id);
		Assert.Equal(1, WebApiUtility.getTrnUserStill_DataId(Tables.trn_user_still_set[0].trn_user_still_id0).mst_still_id);	// the party's own stay

		game.Run("call CheckSelectedMember CheckSelectedMember.CheckMember");
		PickTower();
		game.Until(() => game.Find<MultiRoomController>() != null, 120, "MultiQuestRoomSelect, the member being set");
	}

	[Fact]
	public void ARoomCreatedIsListedToAnotherPlayerWhoEntersLeavesAndSeesItBrokenByItsLeader()
	{
		ToRoomSelect();
		int coin = Tables.trn_user_player[0].coin;
		CreateRoom();
		Assert.Equal(coin - WebApiUtility.getMstDungeon(Tower).cost, Tables.trn_user_player[0].coin);
		Assert.Equal(1, Tables.trn_user_player[0].multi_quest_status);
		Assert.Equal(new[] { "", "   NO ENTRY ...", "   NO ENTRY ..." }, Enumerable.Range(0, 3).Select(Member));	// a new player has no name yet
		Assert.Matches("^(29:5[0-9]|30:00)$", Text("Canvas_MultiQuestStart/ScrollView/Content/Time/time"));

		int myRoom = MonoSingleton<RoomData>.instance.GetData().room_data_id;
		JsonArray listed = Send(Haruka, "Dungeon/multiRoomList", new JsonObject { ["dungeonInfoId"] = Tower })["RoomList"].AsArray();
		Assert.Contains(listed, r => (int)r["RoomData"]["room_data_id"] == myRoom);
		Assert.Equal(0, Enter(Haruka, myRoom));
		game.Until(() => Member(1) == "ハルカ", 400, "ハルカ in the room");

		Send(Haruka, "Dungeon/multiRoomLeave", new JsonObject());
		game.Until(() => Member(1) == "   NO ENTRY ...", 400, "ハルカ gone");

		// the leader leaves: the room breaks up
		game.Run("call MoveScene MoveScene.sceneBack");
		Assert.Equal("解散してよろしいですか？", Text("Canvas_MultiQuestStart/Popup_Leave/Message"));
		game.Run("click Canvas_MultiQuestStart/Popup_Leave/ok");
		game.Until(() => game.Find<MultiRoomController>() != null, 120, "back to MultiQuestRoomSelect");
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
		Assert.DoesNotContain(Send(Haruka, "Dungeon/multiRoomList", new JsonObject())["RoomList"].AsArray(), r => (int)r["RoomData"]["room_data_id"] == myRoom);
	}

	[Fact]
	public void AMemberEntersAnotherPlayersRoomAndLeavesIt()
	{
		ToRoomSelect();
		Assert.Equal("ミナト", Text("MultiRoomController/parent/roomNodePrefab(Clone)/name1"));
		int coin = Tables.trn_user_player[0].coin;
		EnterMinatosRoom();
		Assert.Equal(coin - WebApiUtility.getMstDungeon(Tower).entry_cost, Tables.trn_user_player[0].coin);
		Assert.Equal(new[] { "ミナト", "", "   NO ENTRY ..." }, Enumerable.Range(0, 3).Select(Member));
		Assert.Equal(MinatosRoom, Tables.trn_user_player[0].room_data_id);
		Assert.False(GameObject.Find("QuestStartButtonControl/_startButton").GetComponent<Button>().interactable);	// only the leader starts

		// the member's own slot: leave
		game.Run("click CharacterParameterSettingForMulti1/button");
		Assert.Equal("退出してよろしいですか？", Text("Canvas_MultiQuestStart/Popup_Leave/Message"));
		game.Run("click Canvas_MultiQuestStart/Popup_Leave/ok");
		game.Until(() => game.Find<MultiRoomController>() != null, 120, "back to MultiQuestRoomSelect");
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
		JsonNode room = Send(Haruka, "Dungeon/multiRoomList", new JsonObject())["RoomList"][0]["RoomData"];
		Assert.Equal(MinatosRoom, (int)room["room_data_id"]);
		Assert.Null(room["member_2"]);
	}

	[Fact]
	public void TheLeadersStartGivesTheQuestOfTheRoomsCharasThatEndsToItsResult()
	{
		ToRoomSelect();
		CreateRoom();
		int myRoom = MonoSingleton<RoomData>.instance.GetData().room_data_id;
		Assert.Equal(0, Enter(Haruka, myRoom));
		game.Until(() => Member(1) == "ハルカ", 400, "ハルカ in the room");

		// start: "return at once", then the countdown (startWaitEndTime) and the leader's last check
		game.Run("call QuestStartButtonControl QuestStartButtonControl.OnPressReturnButton", "click Canvas_MultiQuestStart/startButton");
		Wait(() => Text("Canvas_MultiQuestStart/ScrollView/Content/Time/title") == "出発まで", 20, "the start countdown");
		Wait(() => game.Find<QuestMenuManager>() != null, 30, "the Quest scene");
		game.Run("tick 30");

		MultiQuest quest = (MultiQuest)QuestManager.MultiQuest;
		Assert.True(quest.Finished);
		Assert.Equal(new[] { 2, 1 }, quest.MultiQuestData.charas.Select(c => c.chara_info_id));	// ベル, and ハルカ's leader アリス
		Assert.Equal(2, quest.PartyMembers.Count);
		Assert.Equal(2, Tables.trn_user_player[0].multi_quest_status);

		// the end: the member's own
		DBRecord.trnUserChara bell = Tables.trn_user_chara.Single(c => c.multi_quest_flg == 1);
		int exp = quest.TotalExp, before = bell.chara_exp;
		game.Run("call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<AcquisitionControl>() != null, 300, "Result");
		game.Run("tick 5");
		Assert.Equal("獲得+" + exp, Text("AcquisitionControl/_expParamText"));
		Assert.False(GameObject.Find("ExpBarControl").transform.Find("_characterStatusGo1").gameObject.activeSelf);	// another member's banner
		Assert.Equal(before + exp, WebApiUtility.getTrnUserChara_DataId(bell.id).chara_exp);
		Assert.Empty(Tables.trn_user_latest_dungeon);
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
		Assert.Null(QuestManager.MultiQuest);
	}

	[Fact]
	public void AMemberGetsTheQuestWhenTheRoomsLeaderStartsIt()
	{
		ToRoomSelect();
		EnterMinatosRoom();
		Assert.Equal(0, (int)Send(Minato, "Dungeon/multiStartDungeon", new JsonObject { ["useNowEnd"] = 1 })["ErrorCode"]);
		Send(Minato, "Dungeon/multiEndDungeon", new JsonObject { ["endType"] = 1, ["exp"] = 0 });	// the leader ends before the member looks: its quest stays
		game.Until(() => game.Find<QuestMenuManager>() != null, 600, "the Quest scene");
		game.Run("tick 30");
		MultiQuest quest = (MultiQuest)QuestManager.MultiQuest;
		Assert.Equal(new[] { 1, 2 }, quest.MultiQuestData.charas.Select(c => c.chara_info_id));	// ミナト's アリス, then ベル
		Assert.True(quest.Finished);
		game.Run("call QuestMenuManager QuestMenuManager.OnClickQuestResult");
		game.Until(() => game.Find<AcquisitionControl>() != null, 300, "Result");
		Assert.Empty(Tables.trn_user_latest_dungeon);
	}

	// the leader's answer and a member's give one quest: the same members with their gear and stills, one clear time
	[Fact]
	public void EveryMemberComputesTheSameQuestFromItsOwnAnswer()
	{
		ToRoomSelect();
		EnterMinatosRoom();
		Assert.Equal(0, Enter(Haruka, MinatosRoom));
		string leaders = Send(Minato, "Dungeon/multiStartDungeon", new JsonObject { ["useNowEnd"] = 1 }).ToJsonString();
		game.Until(() => game.Find<QuestMenuManager>() != null, 600, "the Quest scene");
		MultiQuest mine = (MultiQuest)QuestManager.MultiQuest;
		var latest = Tables.trn_user_latest_dungeon.Where(d => d.type == 1).ToList();
		var meetUsers = new System.Collections.Generic.Dictionary<string, YushabuFriendData[]> { { "friend", new YushabuFriendData[0] }, { "other", new YushabuFriendData[0] } };
		var theirs = new MultiQuest(latest[0], MultiQuestData.GetQuestData(meetUsers, LitJson.JsonMapper.ToObject<DBRecord.MultiQuestResponse>(leaders), latest));
		for (int i = 0; i < 1000 && !theirs.Finished; i++) theirs.Update();
		Func<MultiQuest, string> outcome = q => string.Join(",", q.PartyMembers.Select(m => m.Attack + "/" + m.Defence + "/" + m.Speed + "/" + m.Search)) + " " + q.FinishTimeSpan + " " + q.ClearRank;
		Assert.Equal(outcome(mine), outcome(theirs));
	}

	// ---- the rules of the rooms ----

	[Theory]
	[InlineData("full", "ルームエラー/ルームが満員です。")]
	[InlineData("started", "確認/ルームへの参加に失敗しました。")]
	[InlineData("broken", "確認/現在ルームはありません")]
	public void EnteringARoomThatIsFullStartedOrBrokenShowsTheCodesErrorAndListsAgain(string state, string shown)
	{
		ToRoomSelect();
		switch (state)
		{
		case "full":
			Assert.Equal(0, Enter(Haruka, MinatosRoom));
			string third = (string)Send("", "Player/login", new JsonObject())["social_key"];
			Assert.Equal(0, Enter(third, MinatosRoom));
			break;
		case "started":
			Send(Minato, "Dungeon/multiStartDungeon", new JsonObject());
			break;
		case "broken":
			Send(Minato, "Dungeon/multiRoomLeave", new JsonObject());
			break;
		}
		game.Run("call MultiRoomController MultiRoomController.OnPressEnterRoomButton", "tick 30");
		Assert.Equal("MultiQuestRoomSelect", game.Scene);
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
		ConnectionErrorPopup dialog = game.Find<ConnectionErrorPopup>();
		Assert.Equal(shown, dialog != null ? Text("Canvas_ErrorPopup(Clone)/titleText") + "/" + Text("Canvas_ErrorPopup(Clone)/messageText") : Popup("MultiRoomController/popupMng"));
	}

	[Fact]
	public void TheLeaderLeavingBreaksTheRoomAndItsMembersAreToldSo()
	{
		ToRoomSelect();
		EnterMinatosRoom();
		Send(Minato, "Dungeon/multiRoomLeave", new JsonObject());
		game.Until(() => game.Find<MultiRoomController>() != null, 600, "back to MultiQuestRoomSelect");
		game.Run("tick 10");
		Assert.True(GameObject.Find("MultiRoomController/popup").activeSelf);
		Assert.Equal("ルーム解散/ルームが解散されました。", Popup("MultiRoomController/popupMng"));
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
	}

	[Fact]
	public void WhenTheRoomsWaitRunsOutTheLeavePopupClosesAndTheRoomIsLeft()
	{
		game.Server.Settings.RoomWaitSeconds = 4;
		ToRoomSelect();
		CreateRoom();
		game.Run("call MoveScene MoveScene.sceneBack");	// the leave popup open as the time runs out
		Assert.True(GameObject.Find("Canvas_MultiQuestStart/Popup_Leave/Canvas_Popup").activeSelf);
		ControlLeftTime timer = game.Find<ControlLeftTime>();
		Wait(() => timer.isTimeUp(), 20, "the time up");
		Assert.Equal("00:00", Text("Canvas_MultiQuestStart/ScrollView/Content/Time/time"));
		Assert.Null(GameObject.Find("Canvas_MultiQuestStart/Popup_Leave/Canvas_Popup"));	// closed by the timer, which leaves the room
		Wait(() => game.Find<MultiRoomController>() != null, 20, "back to MultiQuestRoomSelect");
		game.Run("tick 10");
		Assert.Equal("ルーム解散/ルームが解散されました。", Popup("MultiRoomController/popupMng"));
		Assert.Equal(0, Tables.trn_user_player[0].multi_quest_status);
	}
}
