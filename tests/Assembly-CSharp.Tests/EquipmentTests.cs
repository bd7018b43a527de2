using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// EquipJobForm (ScrollPerspectiveScaler, JobParameterSetting) and EquipmentList (InitEquipmentList): a new player's
// party, its best-fit equipment and a chosen weapon, each through Equip/changeEquip.
public class EquipmentTests : IDisposable
{
	private readonly GameRun game = new GameRun("EquipmentTests");

	public void Dispose() { game.Dispose(); }

	private static string Stat(string name)
	{
		return GameObject.Find("ParameterWindow/" + name + "/3ValueBar/m_text").GetComponent<Text>().text;
	}

	// the weapon and armour (mst equip ids, 0 = none) of a chara's current job, as the client holds them
	private static int[] Worn(int charaInfoId)
	{
		DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
		DBRecord.trnUserJob job = WebApiUtility.getTrnUserJob_InfoId(chara.job_info_id, chara.id);
		DBRecord.trnUserEquip wpn = WebApiUtility.getTrnUserEquip_DataId(job.equip_did_wpn);
		DBRecord.trnUserEquip prt = WebApiUtility.getTrnUserEquip_DataId(job.equip_did_prt);
		return new[] { wpn == null ? 0 : wpn.equip_info_id, prt == null ? 0 : prt.equip_info_id };
	}

	[Fact]
	public void BestFitEquipsTheStrongestFreeGearAndTheStatsShowIt()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30");
		Assert.Equal("アリス Lv.1", GameObject.Find("m_charaSetting/m_name").GetComponent<Text>().text);
		Assert.Equal("31 (+0)", Stat("Attack"));	// 戦士 23 + 木の剣 8
		Assert.Equal("21 (+0)", Stat("Defense"));	// 16 + 布の服 5

		game.Run("call ScrollPerspectiveScaler ScrollPerspectiveScaler.OnPuhsedBestFitEquip");
		game.Until(() => Worn(1)[0] == 5, 60, "the best fit's Equip/changeEquip");

		Assert.Equal(new[] { 5, 8 }, Worn(1));		// 勇者の剣, 鉄の鎧: the free ones
		Assert.Equal("48 (+0)", Stat("Attack"));
		Assert.Equal("30 (+0)", Stat("Defense"));
	}

	// ココ (僧侶: spears, staves, light armour, robes): the stronger gear is either worn by another member (ベル's robe)
	// or not for her job, so what she wears stays
	[Theory]
	[InlineData(2, 3, 2, 7)]
	public void BestFitLeavesGearOfOtherMembersAndOtherJobs(int focusMoves, int charaInfoId, int wpn, int prt)
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30");
		game.Run("call ScrollPerspectiveScaler ScrollPerspectiveScaler.OnChangeFocusForce " + focusMoves, "tick 2",
			"call ScrollPerspectiveScaler ScrollPerspectiveScaler.OnPuhsedBestFitEquip", "tick 30");

		Assert.Equal(new[] { wpn, prt }, Worn(charaInfoId));
		Assert.Equal(new[] { 1, 6 }, Worn(1));
	}

	[Fact]
	public void AChosenWeaponIsEquippedAndEquipJobFormShowsIt()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30", "click m_weaponButton");
		game.Until(() => game.Scene == "EquipmentList" && GameObject.Find("parent/ContentNode_item(Clone)") != null, 120, "EquipmentList");

		// the weapons アリス's 戦士 can wear: 木の剣, 銅の槍, 勇者の剣
		game.Run("click parent/ContentNode_item(Clone)[2]/button");
		Assert.Equal("勇者の剣", GameObject.Find("equipmentDetail/equipmentName").GetComponent<Text>().text);	// worn by nobody, still shown
		game.Run("click equipButton");
		game.Until(() => game.Scene == "EquipJobForm" && GameObject.Find("ParameterWindow") != null, 120, "back on EquipJobForm");
		game.Run("tick 5");

		Assert.Equal(new[] { 5, 6 }, Worn(1));
		Assert.Equal("48 (+0)", Stat("Attack"));
	}

	[Fact]
	public void AWeaponWornByAnotherMemberOffersOnlyTakingItOff()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30", "click m_weaponButton");
		game.Until(() => GameObject.Find("parent/ContentNode_item(Clone)") != null, 120, "EquipmentList");

		game.Run("click parent/ContentNode_item(Clone)[1]/button");	// 銅の槍, worn by ココ

		Assert.Null(GameObject.Find("equipButton"));
		Assert.NotNull(GameObject.Find("equipDetachButton"));
	}
}
