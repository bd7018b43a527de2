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

	/// <summary>
	/// フォーカスしたキャラをボタンの対象にする
	/// </summary>
	/// <param name="charaDataId">キャラのデータID</param>
	public void OnChangeFocus(int charaDataId)
	{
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
