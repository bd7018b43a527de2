using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// JobChange (JobChangeScrollControl, JobChangePopUpControl) and JobAbility (CharacterAbilityControl), reached from
// EquipJobForm's buttons for アリス (戦士): Chara/changeJob, Chara/levelupJob and Chara/setAbility.
public class JobTests : IDisposable
{
	private readonly GameRun game = new GameRun("JobTests");

	public void Dispose() { game.Dispose(); }

	private static string TextAt(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	private static DBRecord.trnUserJob AliceJob(int jobInfoId)
	{
		return WebApiUtility.getTrnUserJob_InfoId(jobInfoId, WebApiUtility.getTrnUserChara_InfoId(1).id);
	}

	private static int Items(int itemInfoId)
	{
		return WebApiUtility.getTrnUserItem_InfoId(itemInfoId).num;
	}

	private void ToJobChange()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30", "click m_jobChangeButton", "tick 30");
		Assert.Equal("JobChange", game.Scene);
	}

	private void LevelUp()
	{
		game.Run("call JobChangePopUpControl JobChangePopUpControl.OnpressLevelUpButton", "tick 2",
			"call JobChangePopUpControl JobChangePopUpControl.OnPressLevelUpOK", "tick 15",
			"call JobChangePopUpControl JobChangePopUpControl.OnPressConfirmationOKButton", "tick 60",
			"call JobChangePopUpControl JobChangePopUpControl.OnPressResultOkButton");
	}

	[Fact]
	public void AnUnlockedJobIsTakenAndEquipJobFormShowsIt()
	{
		ToJobChange();
		game.Run("call JobChangeScrollControl JobChangeScrollControl.OnChangeFocusForce 1", "click JobChangeScrollControl/job_2_unlock");
		Assert.Equal("魔法使いに変更しますか？", TextAt("_JobChangeText"));

		game.Run("call JobChangePopUpControl JobChangePopUpControl.OnPressJobChangeConfirmationOKButton");
		game.Until(() => game.Scene == "EquipJobForm" && GameObject.Find("m_charaSetting/m_jobIcon") != null, 120, "back on EquipJobForm");
		game.Run("tick 5");

		Assert.Equal(2, WebApiUtility.getTrnUserChara_InfoId(1).job_info_id);
		Assert.Equal("new/JobChange/job_2_b", GameObject.Find("m_charaSetting/m_jobIcon").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void AJobWhoseUnlockIsNotMetIsRefused()
	{
		ToJobChange();
		Assert.NotNull(GameObject.Find("JobChangeScrollControl/job_5_lock"));	// 騎士: no trn_user_job_unlock row

		game.Run("call JobChangeScrollControl JobChangeScrollControl.OnChangeFocusForce -1", "click JobChangeScrollControl/job_5_lock", "tick 30");

		Assert.Equal("騎士は現在解放されていません", TextAt("_jobNotLeanText"));
		Assert.Null(GameObject.Find("_Conttoller_JobChange"));
		Assert.False(GameObject.Find("m_jobLevelUpButton").GetComponent<Button>().interactable);
		Assert.Null(AliceJob(5));
		Assert.Equal(1, WebApiUtility.getTrnUserChara_InfoId(1).job_info_id);

		game.Run("click JobChangeScrollControl/job_1_unlock");	// the unlocked neighbour of the focused, locked 騎士
		Assert.Equal("戦士に変更しますか？", TextAt("_JobChangeText"));
	}

	[Fact]
	public void ALevelUpTakesItsItemsAndTeachesTheNewAbility()
	{
		ToJobChange();
		LevelUp();

		Assert.Equal(2, AliceJob(1).job_level);
		Assert.Equal(4, Items(2001));
		Assert.Equal("戦士 Lv.2", TextAt("JobInformationSetting/m_name"));
		Assert.NotNull(WebApiUtility.getTrnuserAbility(1, 21));		// 戦士の心得2, learned at job level 2
	}

	// level n costs n-1 修練の書 (of 5): levels 2 and 3 take 3, level 4 would take 3 more of the 2 left
	[Fact]
	public void ALevelUpWithTooFewItemsIsRefused()
	{
		ToJobChange();
		LevelUp();
		LevelUp();
		Assert.Equal(3, AliceJob(1).job_level);
		Assert.Equal(2, Items(2001));

		game.Run("call JobChangePopUpControl JobChangePopUpControl.OnpressLevelUpButton", "tick 2");

		Assert.Equal("/3 個", TextAt("m_jobLevelUpItems0/m_needText"));
		Assert.Equal("あと1個", TextAt("m_jobLevelUpItems0/m_balloon/Text"));
		Assert.False(GameObject.Find("_Conttoller_NeedItem/m_button").GetComponent<Button>().interactable);
	}

	[Fact]
	public void AnAbilityOfAnotherJobIsSetAndKept()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30", "click m_abilityButton", "tick 30");
		Assert.Equal("JobAbility", game.Scene);

		game.Run("click Ability_4", "click parentOfContent/1");		// the free slot, then 魔法使いの心得1
		Assert.Equal("魔法使いの心得1", TextAt("m_equipAbilitySetting/Ability_4/m_text"));
		game.Run("call CharacterAbilityControl CharacterAbilityControl.OnPushedAbilityDecision");
		game.Until(() => game.Scene == "EquipJobForm", 120, "back on EquipJobForm");

		DBRecord.trnUserAbilityExtra extra = WebApiUtility.getTrnUserAbilityExtra(1, 1);
		Assert.Equal(WebApiUtility.getTrnuserAbility(1, 31).id, extra.trn_user_ability_id2);
		game.Run("tick 30", "click m_abilityButton", "tick 30");
		Assert.Equal("魔法使いの心得1", TextAt("m_equipAbilitySetting/Ability_4/m_text"));
	}

	// only 戦士 (見習い, job 1) has two slots for other jobs' abilities; any other job keeps one, the first is sent empty
	[Fact]
	public void AJobOtherThanTheApprenticeKeepsOneSlotForOtherAbilities()
	{
		game.ToHome().Run("scene EquipJobForm", "tick 30", "call ScrollPerspectiveScaler ScrollPerspectiveScaler.OnChangeFocusForce 1",
			"click m_abilityButton", "tick 30");
		game.Run("click Ability_4", "click parentOfContent/1");		// 戦士の心得1
		game.Run("call CharacterAbilityControl CharacterAbilityControl.OnPushedAbilityDecision");
		game.Until(() => game.Scene == "EquipJobForm", 120, "back on EquipJobForm");

		DBRecord.trnUserAbilityExtra extra = WebApiUtility.getTrnUserAbilityExtra(2, 2);
		Assert.Equal(0, extra.trn_user_ability_id);
		Assert.Equal(WebApiUtility.getTrnuserAbility(2, 11).id, extra.trn_user_ability_id2);
	}
}
