using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameDataEnum;

/// <summary>
/// 編成画面：フォーカスしているキャラのジョブ変更・アビリティ・武器・防具ボタン
/// 押したら対象のキャラを PlayerPrefs に残して、それぞれの画面へ移る
/// </summary>
public class PartyButtonSetting : MonoBehaviour
{
	private const string SCENE_JOB_CHANGE = "JobChange";
	private const string SCENE_JOB_ABILITY = "JobAbility";
	private const string SCENE_EQUIPMENT_LIST = "EquipmentList";

	[SerializeField]
	private Button m_jobChangeButton;
	[SerializeField]
	private Button m_abilityButton;
	[SerializeField]
	private Button m_weaponButton;
	[SerializeField]
	private Button m_protectorButton;

	private int m_focusCharaDataId;

	/// <summary>
	/// フォーカスしたキャラをボタンの対象にする
	/// </summary>
	/// <param name="charaDataId">キャラのデータID</param>
	public void OnChangeFocus(int charaDataId)
	{
		m_focusCharaDataId = charaDataId;

		SetButton(m_jobChangeButton, () =>
		{
			PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_JOB_ORGANIZE_TARGET_DATA_ID, charaDataId);
			MonoSingleton<SceneManager>.instance.moveScene(SCENE_JOB_CHANGE);
		});

		SetButton(m_abilityButton, () =>
		{
			PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_SET_ABILITY, charaDataId);
			MonoSingleton<SceneManager>.instance.moveScene(SCENE_JOB_ABILITY);
		});

		SetButton(m_weaponButton, () => MoveEquipmentList(charaDataId, EquipCategoryEnum.WEAPON));
		SetButton(m_protectorButton, () => MoveEquipmentList(charaDataId, EquipCategoryEnum.PROTECTOR));
	}

	/// <summary>
	/// パーティの部員に決定（MemoryForm のキャラ枠から来たとき）：
	/// フォーカスしているキャラを選んだ枠に入れて（ほかの枠にいれば入れ替えて）Chara/organizeParty で編成して戻る
	/// </summary>
	public void OnPushedPartyMember()
	{
		if (1 != PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_ORGANIZE_PARTY, 0)) return;
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		DBRecord.trnUserParty party = WebApi.GI().trnUserTable.trn_user_party[0];
		int[] members = { party.chara_data_id_0, party.chara_data_id_1, party.chara_data_id_2 };
		int index = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_ORGANIZE_TARGET_INDEX, 0);
		int leader = party.leader_chara_data_id;
		int other = System.Array.IndexOf(members, m_focusCharaDataId);
		if (0 <= other) members[other] = members[index];
		else if (leader == members[index] || 0 == leader) leader = m_focusCharaDataId;
		members[index] = m_focusCharaDataId;
		WebApi.GI().Chara_OrganizeParty(() =>
		{
			PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREF_CAN_ORGANIZE_PARTY);
			MonoSingleton<SceneManager>.instance.sceneBack();
		}, members[0], members[1], members[2], leader);
	}

	/// <summary>
	/// 協力クエストの部員に決定（MultiEditSetting のキャラ枠から来たとき）：
	/// フォーカスしているキャラを、いまの協力用の思い出とともに Dungeon/multiOrganizeParty で編成して戻る
	/// </summary>
	public void OnPushedMultiMember()
	{
		if (1 != PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_CAN_ORGANIZE_PARTY_MULTI, 0)) return;
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		DBRecord.trnUserStillSet set = StatusUtility.GetTrnUserStillSet(PartyType.MultiQuest);
		int[] stills = (null == set) ? new int[10] : new int[] {
			set.trn_user_still_id0, set.trn_user_still_id1, set.trn_user_still_id2, set.trn_user_still_id3, set.trn_user_still_id4,
			set.trn_user_still_id5, set.trn_user_still_id6, set.trn_user_still_id7, set.trn_user_still_id8, set.trn_user_still_id9 };
		WebApi.GI().Multi_OrganizeParty(() =>
		{
			PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_CAN_ORGANIZE_PARTY_MULTI);
			MonoSingleton<SceneManager>.instance.sceneBack();
		}, m_focusCharaDataId, stills);
	}

	private void SetButton(Button button, UnityAction action)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() =>
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			action();
		});
	}

	/// <summary>
	/// 装備一覧へ（装備するキャラと武器・防具のどちらか）
	/// </summary>
	private void MoveEquipmentList(int charaDataId, int equipCategory)
	{
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TARGET_DATA_ID, charaDataId);
		PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIP_ORGANIZE_TYPE, equipCategory);
		MonoSingleton<SceneManager>.instance.moveScene(SCENE_EQUIPMENT_LIST);
	}
}
