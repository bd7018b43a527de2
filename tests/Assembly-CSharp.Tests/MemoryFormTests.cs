using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// MemoryForm (three CharacterParameterSetting members, ten MemoryFormStillSetting slots, MemoryFormTotalHpSetting) and
// Still in its organize mode. A new player's party: アリス (leader, 戦士), ベル (魔法使い), ココ (僧侶); its stills 1-3, still 1
// (HP up for アリス as 戦士) in slot 0.
public class MemoryFormTests : IDisposable
{
	private readonly GameRun game = new GameRun("MemoryFormTests");

	public void Dispose() { game.Dispose(); }

	private void ToMemoryForm()
	{
		game.Run("scene MemoryForm");
		OnMemoryForm();
	}

	// MemoryForm shown, its slots and total HP set
	private void OnMemoryForm()
	{
		game.Until(() => GameObject.Find("MemoryFormTotalHpSetting") != null, 120, "MemoryForm");
		game.Run("tick 10");
	}

	private static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	private static string Member(int index) { return Text("CharacterParameterSetting" + index + "/Status/Name"); }

	private static string TotalHp() { return Text("MemoryFormTotalHpSetting/m_setting/m_text"); }

	private static bool IsLeader(int index)
	{
		return GameObject.Find("CharacterParameterSetting" + index).transform.Find("Leader").gameObject.activeSelf;
	}

	private static string Slot(int index)
	{
		return GameObject.Find("MemoryFormStillSetting" + index + "/m_image").GetComponent<RawImage>().texture.name;
	}

	private static StillNode[] Nodes()
	{
		GameObject parent = GameObject.Find("InitStillList/parent");
		return parent == null ? new StillNode[0] : parent.GetComponentsInChildren<StillNode>(true);
	}

	private void ToStill(int slot)
	{
		game.Run("call MemoryFormStillSetting" + slot + " MemoryFormStillSetting.OnPushedStill");
		game.Until(() => Nodes().Length == 6, 120, "the still list");
	}

	[Fact]
	public void TheHomeBannerOpensThePartyWithItsStillsAndTotalHp()
	{
		game.ToHome().Run("call WebViewObject WebViewObject.CallFromJS close", "tick 5");
		game.Run("call HomeBannerSetup/m_content/HomeBanner(Clone)[6] HomeBannerButton.BannerOnClick");	// mst_banner 7, MemoryForm
		OnMemoryForm();

		Assert.Equal(new[] { "【戦士】アリス", "【魔法使い】ベル", "【僧侶】ココ" }, Enumerable.Range(0, 3).Select(Member));
		Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(IsLeader));
		Assert.Equal("still_001", Slot(0));
		Assert.Equal("new/Icon/Still_s_pvr/ic_still_blank", Slot(1));
		Assert.Equal("367", TotalHp());	// 110 + 120 + 130, and still 1's 7 % of アリス's 110
	}

	[Fact]
	public void AStillChosenInTheOrganizeModeShowsInItsSlotAndTheStatus()
	{
		game.ToHome();
		ToMemoryForm();
		ToStill(0);
		StillNode[] nodes = Nodes();
		Assert.True(GameObject.Find("InitStillList/equipButton").activeSelf);
		Assert.Equal(new[] { true, true, true, false, false, false }, nodes.Select(n => n.gameObject.activeSelf));
		Assert.True(nodes[0].isEquipped);

		nodes[0].button.onClick.Invoke();	// still 1 off
		nodes[1].button.onClick.Invoke();	// still 2 (defence up for ベル as 魔法使い) on, in the first free place
		Assert.Equal(new[] { false, true }, nodes.Take(2).Select(n => n.isEquipped));
		game.Run("click InitStillList/equipButton");
		OnMemoryForm();

		Assert.Equal("still_002", Slot(0));
		Assert.Equal("360", TotalHp());
		Assert.Equal("27 (+1)", Text("CharacterParameterSetting1/Parameter/Defense/3ValueBar/m_text"));
	}

	[Fact]
	public void AllOffEmptiesTheStillSet()
	{
		game.ToHome();
		ToMemoryForm();
		ToStill(0);
		game.Run("click InitStillList/allDisableButton", "tick 30");
		Assert.All(Nodes(), n => Assert.False(n.isEquipped));
		game.Run("call MoveScene MoveScene.sceneBack");
		OnMemoryForm();

		Assert.Equal("new/Icon/Still_s_pvr/ic_still_blank", Slot(0));
		Assert.Equal("360", TotalHp());
	}

	[Fact]
	public void RemovingTheLeaderMovesTheLeadAndTheLastMemberCannotBeRemoved()
	{
		game.ToHome();
		ToMemoryForm();
		game.Run("call CharacterParameterSetting0 CharacterParameterSetting.OnRemoveMemberButton 0", "tick 30");
		Assert.Equal("", Member(0));
		Assert.True(IsLeader(1));
		Assert.Equal("250", TotalHp());

		game.Run("call CharacterParameterSetting1 CharacterParameterSetting.OnRemoveMemberButton 1", "tick 30",
			"call CharacterParameterSetting2 CharacterParameterSetting.OnRemoveMemberButton 2", "tick 30");
		Assert.Equal(new[] { "", "", "【僧侶】ココ" }, Enumerable.Range(0, 3).Select(Member));
		Assert.Equal("130", TotalHp());
	}

	[Fact]
	public void TheLeaderChosenAndAMemberRemovedAreKeptAfterARestart()
	{
		game.ToHome();
		ToMemoryForm();
		game.Run("call CharacterParameterSetting0 CharacterParameterSetting.UpdateLeaderStatus 2",
			"call CharacterParameterSetting1 CharacterParameterSetting.UpdateLeaderStatus 2",
			"call CharacterParameterSetting2 CharacterParameterSetting.UpdateLeaderStatus 2", "tick 30",
			"call CharacterParameterSetting1 CharacterParameterSetting.OnRemoveMemberButton 1", "tick 30");

		game.Restart();
		ToMemoryForm();
		Assert.Equal(new[] { "【戦士】アリス", "", "【僧侶】ココ" }, Enumerable.Range(0, 3).Select(Member));
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(IsLeader));
	}

	[Fact]
	public void AMemberChosenOnEquipJobFormTakesTheSlotAndTheRestStay()
	{
		game.ToHome();
		ToMemoryForm();
		DBRecord.trnUserParty party = WebApi.GI().trnUserTable.trn_user_party[0];
		int[] before = { party.chara_data_id_0, party.chara_data_id_1, party.chara_data_id_2 };
		game.Run("call CharacterParameterSetting1 CharacterParameterSetting.OnPushedMemberChange", "tick 30");
		Assert.Equal("EquipJobForm", game.Scene);
		Assert.Equal(before[1], PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIPJOB_INIT_FOCUS));

		// the carousel (in trn_user_chara's order) moves from that member to the chara that is in no slot yet, chosen
		List<int> charas = WebApi.GI().trnUserTable.trn_user_chara.Select(c => c.id).ToList();
		int newcomer = charas.First(id => !before.Contains(id));
		game.Run("call CharacterScroll/ScrollPerspectiveScaler ScrollPerspectiveScaler.OnChangeFocusForce " + (charas.IndexOf(newcomer) - charas.IndexOf(before[1])),
			"call CharacterScroll/ScrollPerspectiveScaler/m_buttonSetting PartyButtonSetting.OnPushedPartyMember");
		game.Until(() => game.Scene == "MemoryForm", 120, "back to MemoryForm");
		party = WebApi.GI().trnUserTable.trn_user_party[0];
		Assert.Equal(new[] { before[0], newcomer, before[2] }, new[] { party.chara_data_id_0, party.chara_data_id_1, party.chara_data_id_2 });
	}
}
