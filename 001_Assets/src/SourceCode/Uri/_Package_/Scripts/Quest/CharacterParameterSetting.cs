/*
 * Drives one party banner for the slot given by m_index, read from the first trn_user_party row.
 * On Start it either blanks the banner, or fills in name, levels, equipment, gauges, job icon and
 * leader marks from user and master records. A filled banner also adds its HP gauge to a shared
 * MemoryFormTotalHpSetting. Banner buttons move to the EquipJobForm scene to swap the member,
 * remove the member through Chara_OrganizeParty and rebuild the linked banners, or make this
 * member the leader. Party data is read from WebApi.GI() on every call, not cached.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// キャラクターパラメータセットアップ.
/// </summary>
public class CharacterParameterSetting : MonoBehaviour
{
	/// <summary>
	/// Party slot this banner shows, 0 to 2. Any other value reads as an empty slot in
	/// getCharacterDataId.
	/// </summary>
	[SerializeField]
	private int m_index = 0;
    /// <summary>
    /// Shared HP total. Each filled banner adds its HP in setGuageParameter, and a removal clears
    /// it before the banners in m_otherCharacters add theirs again while they are rebuilt.
    /// </summary>
    [SerializeField]
    private MemoryFormTotalHpSetting m_hpSetting = null;

    [SerializeField]
    private JobIconController m_jobIconController = null;

    [SerializeField]  // ボタンを押したとき、他キャラの隊列バナーを更新する
    private CharacterParameterSetting[] m_otherCharacters;

	void Start()
	{
		SetupCharacterParameter();
	}

	/// <summary>
	/// キャラパラメータセットアップ.
	/// </summary>
	public void SetupCharacterParameter()
	{

		int charaDataId = getCharacterDataId();
		// A data id of 0 marks an empty slot.
		if (charaDataId == 0)
		{
			SetNoMember();
		}
		else
		{
			var trnChara = WebApiUtility.getTrnUserChara_DataId(charaDataId);

            setCharacterParameter(trnChara);

			// 主人公設定を行う
			SetLeader(charaDataId == WebApi.GI().trnUserTable.trn_user_party[0].leader_chara_data_id);
		}
	}

	/// <summary>
	/// メンバー設定が未設定.
	/// </summary>
	private void SetNoMember()
	{
		// Disabling CharaImage also serves as the empty-slot flag that UpdateLeaderStatus checks
		// later.
		UnityEngine.UI.Image sBanner = GetComponent<UnityEngine.UI.Image>();
		sBanner.sprite = Resources.Load<Sprite>("new/MultiQuestStart/party_cha_bg0");

		UnityEngine.UI.Image image = transform.Find("CharaImage").GetComponent<UnityEngine.UI.Image>();
		image.enabled = false;

		Transform leaderAppoint = transform.Find("LeaderAppoint");
		leaderAppoint.gameObject.SetActive(false);

		Transform leader = transform.Find("Leader");
		leader.gameObject.SetActive(false);

		// 【削除ボタン】
		Transform btnRemove = transform.Find("RemoveMemberButton");
		btnRemove.gameObject.SetActive(false);

		// Job id 0 makes JobIconController hide its object.
		m_jobIconController.SetJobSprite(0);

		// キャラクター名
		SetTextParameter("Status/Name", string.Empty);

		// 武器・防具
		SetTextParameter("Parameter/Weapon/Text", string.Empty);
		SetTextParameter("Parameter/Armor/Text", string.Empty);

		// 武器・防具画像
		setImageParameter("Parameter/Weapon/Image", string.Empty);
		setImageParameter("Parameter/Armor/Image", string.Empty);

		// Lv
		SetTextParameter("Status/CharaLevel", string.Empty);

		// ジョブLv
		SetTextParameter("Status/JobLevel", string.Empty);

		// ステータスゲージ
		SetGuageParameter("Parameter/Attack", null);
		SetGuageParameter("Parameter/Defense", null);
		SetGuageParameter("Parameter/Speed", null);
		SetGuageParameter("Parameter/Search", null);

	}

	/// <summary>
	/// メンバー変更ボタン押した.
	/// </summary>
	public void OnPushedMemberChange()
	{
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // Stores the current member's data id (0 if the slot is empty) and the slot index to fill,
        // so the next scene can read them from PlayerPrefs.
        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIPJOB_INIT_FOCUS, getCharacterDataId());

        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_CAN_ORGANIZE_PARTY, 1);
        PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREF_ORGANIZE_TARGET_INDEX, m_index);

        MonoSingleton<SceneManager>.instance.moveScene("EquipJobForm");
    }

    /// <summary>
    /// メンバー消去ボタン押した.
    /// </summary>
    public void OnRemoveMemberButton(int index)
    {
        // Removal is ignored entirely until the tutorial has ended, including the button sound.
        if (!GameData.IsTutorialEnd()) return;

        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// Working copy of the three slots. The removal is applied to this array and sent with
		// Chara_OrganizeParty; this method does not modify the local party table.
		int[] members = {
			WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_0,
			WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_1,
			WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_2
		};
		// The check uses this banner's own slot through m_index, not the index argument.
		if (!canRemoveMember(index, members)) { return; }

		// 主人公設定変更
		int leaderDataId = WebApi.GI().trnUserTable.trn_user_party[0].leader_chara_data_id;
		// If the removed member is the leader, leadership passes to the first other non-empty
		// slot. For example, members {5,7,9} with leader 5: removing index 0 makes 7 the leader.
		// If no other member exists, the removed id stays as leader.
		if (leaderDataId == members[index])
		{
			for (int i =0 ;i < members.Length; ++i)
			{
				if (i == index) continue;
				if (members[i] == 0) continue;
				leaderDataId = members[i];
				break;
			}
		}

		members[index] = 0;

		// Once the server call completes, this banner is blanked, the HP total is cleared and each
		// linked banner is rebuilt from party data.
		WebApi.GI().Chara_OrganizeParty(() =>
		{
			SetNoMember();
            m_hpSetting.clearParameter();

			foreach (var character in m_otherCharacters)
			{
				character.SetupCharacterParameter();
			}
		}, members[0], members[1], members[2], leaderDataId);
	}

	/// <summary>
	/// Refuses when this banner's own slot is empty. Outside a multi quest it also refuses when two
	/// or more slots are already 0, counted before the removal. For example, {5,0,0} is refused, so
	/// the last member stays, while {5,7,0} is allowed. During a multi quest only the empty-slot
	/// check applies.
	/// </summary>
	private bool canRemoveMember(int index, int[] members)
	{
		int memberDid = getCharacterDataId();

		//何故かidが0の奴が削除ボタンを押したら.
		//不正のはず.
		if (memberDid == 0) { return false; }

		//マルチ中は2人のメンバーを削除して突撃を防止.
		bool isMultiNow = TrnUserDataUtility.CheckMultiQuestNow(memberDid);

		if (!isMultiNow)
		{
			int charactersAmount = 0;
			for (int nCnt = 0; nCnt < members.Length; ++nCnt)
			{
				if (members[nCnt] == 0)
				{
					charactersAmount += 1;
				}
			}

			if (2 <= charactersAmount)
			{
				//数が足りない!!
				//残りメンバー２人
				return false;
			}
		}

		return true;

	}

	/// <summary>
	/// キャラパラメータ.
	/// </summary>
	/// <param name="chara">trnCharaInfo</param>
	private void setCharacterParameter(DBRecord.trnUserChara chara)
	{
		// The job record is the one for the character's current job_info_id. It and the master
		// rows are dereferenced without null checks, so they must exist for a filled slot.
		DBRecord.trnUserJob job = WebApiUtility.getTrnUserJob_InfoId(chara.job_info_id, chara.id);
		DBRecord.mstChara mstChara = WebApiUtility.getMstChara(chara.chara_info_id);
        DBRecord.mstJob mstJob = WebApiUtility.getMstJob(job.job_info_id);

        DBRecord.trnUserEquip weapon = null;
		DBRecord.trnUserEquip armor = null;

		DBRecord.mstEquip mstEquipWeapon = null;
		DBRecord.mstEquip mstEquipArmor = null;

		weapon = WebApiUtility.getTrnUserEquip_DataId(job.equip_did_wpn);
		armor = WebApiUtility.getTrnUserEquip_DataId(job.equip_did_prt);

		// Weapon and armor master rows stay null when nothing is equipped. The text then falls
		// back to なし, and the icons are hidden by setImageParameter.
		if (weapon != null)
		{
			mstEquipWeapon = WebApiUtility.getMstEquip(weapon.equip_info_id);
		}

		if (armor != null)
		{
			mstEquipArmor = WebApiUtility.getMstEquip(armor.equip_info_id);
		}

		// スプライトのセットアップ.
		SetCharacterBanner(mstChara, mstJob.id);

		// 各ゲージ.
		setGuageParameter(chara, weapon, armor, job, mstChara, mstEquipWeapon, mstEquipArmor, mstJob);

		string equipWeaponName = "なし";
		string equipArmorName = "なし";

		if (mstEquipWeapon != null) equipWeaponName = mstEquipWeapon.name;
		if (mstEquipArmor != null) equipArmorName = mstEquipArmor.name;

		// 武器・防具
		SetTextParameter("Parameter/Weapon/Text", equipWeaponName);
		SetTextParameter("Parameter/Armor/Text", equipArmorName);

		// 武器・防具画像
		string weaponImagePath = mstEquipWeapon != null ? TrnUserDataUtility.generateEquipTypeIconPath_SmallWhite(mstEquipWeapon.equip_family_info_id) : null;
		string armorImagePath = mstEquipArmor != null ? TrnUserDataUtility.generateEquipTypeIconPath_SmallWhite(mstEquipArmor.equip_family_info_id) : null;
		setImageParameter("Parameter/Weapon/Image", weaponImagePath);
		setImageParameter("Parameter/Armor/Image", armorImagePath);

		// キャラクター名
		SetTextParameter("Status/Name", string.Format("【{0}】{1}", mstJob.name, mstChara.name));

        // Before the tutorial ends, levels and job icon are forced to 1 and leader marks are
        // hidden, except the Leader mark on slot 0. SetLeader returns early in that phase, so
        // these marks stay as set here.
        if (GameData.IsTutorialEnd())
        {
            // Lv
            SetTextParameter("Status/CharaLevel", "Lv." + chara.chara_level.ToString());

            // ジョブLv
            SetTextParameter("Status/JobLevel", "Lv." + job.job_level.ToString());

            // ジョブアイコン
            m_jobIconController.SetJobSprite(job.job_info_id);
        }
        else
        {
            // 強制的１を設定しておく
            // Lv
            SetTextParameter("Status/CharaLevel", "Lv." + 1);

            // ジョブLv
            SetTextParameter("Status/JobLevel", "Lv." + 1);

            // ジョブアイコン
            m_jobIconController.SetJobSprite(1);


            // 主人公を外す
            Transform leaderAppoint = transform.Find("LeaderAppoint");
            leaderAppoint.gameObject.SetActive(false);

            if(m_index != 0)
            {
                Transform leader = transform.Find("Leader");
                leader.gameObject.SetActive(false);

            }


        }

	}


	/// <summary>
	/// ゲージパラメータのセットアップ.
	/// </summary>
	/// <param name="trnChara">Trn chara.</param>
	/// <param name="weapon">Weapon.</param>
	/// <param name="armor">Armor.</param>
	/// <param name="trnJob">Trn job.</param>
	/// <param name="mstChara">Mst chara.</param>
	/// <param name="mstEquipWeapon">Mst equip weapon.</param>
	/// <param name="mstEquipArmor">Mst equip armor.</param>
	/// <param name="mstJob">Mst job.</param>
	private void setGuageParameter(DBRecord.trnUserChara trnChara, DBRecord.trnUserEquip weapon, DBRecord.trnUserEquip armor, DBRecord.trnUserJob trnJob, DBRecord.mstChara mstChara, DBRecord.mstEquip mstEquipWeapon, DBRecord.mstEquip mstEquipArmor, DBRecord.mstJob mstJob)
	{
		// ステータスゲージ
		var guageStatus = new CharacterGuageStatus();
		guageStatus.calcStatus(trnChara, mstChara, mstJob, weapon, armor, PartyType.NormalQuest);
		SetGuageParameter("Parameter/Attack", guageStatus.attack);
		SetGuageParameter("Parameter/Defense", guageStatus.defense);
		SetGuageParameter("Parameter/Speed", guageStatus.speed);
		SetGuageParameter("Parameter/Search", guageStatus.search);
        // HP is not drawn on this banner. It is added to the shared total instead.
        m_hpSetting.addStatus(guageStatus.hp);
	}

	/// <summary>
	/// ゲージパラメータのセットアップ.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="guage">Guage.</param>
	private void SetGuageParameter(string path, CharacterGuageStatus.Guage guage)
	{
		var guageSetting = transform.Find(path + "/3ValueBar").GetComponent<StatusGuageParameterSetting>();

        if (guage != null)
        {
            guageSetting.SetParameter(guage);
            int a = guage.blue_CahraAndJob;
            int b = guage.orange_Equip;
            int c = guage.red_Still;
            guageSetting.SetText(a + b, c);
        }
        else
        {
            // An empty slot gets a zeroed bar and a blank label.
            guageSetting.SetParameter(0, 0, 0, 1, false);
            guageSetting.SetText(string.Empty);
        }
	}

    /// <summary>
    /// テキストパラメータのセットアップ.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="text">Text.</param>
    private void SetTextParameter(string path, string text)
    {
        var t = transform.Find(path).GetComponent<UnityEngine.UI.Text>();
        t.text = text;
    }

    /// <summary>
    /// 画像パラメータのセットアップ.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="imagePath">Image path.</param>
    private void setImageParameter(string path, string imagePath)
    {
        var image = transform.Find(path).GetComponent<UnityEngine.UI.Image>();

        // A null or empty path hides the image object instead of loading a sprite.
        if (string.IsNullOrEmpty(imagePath))
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            image.sprite = Resources.Load<Sprite>(imagePath);
            image.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// リーダーステータスの更新.
	/// </summary>
	/// <param name="index">Index.</param>
	public void UpdateLeaderStatus(int index)
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// Every banner receives the index of the chosen slot. Only the matching banner sends a
		// request to the server, while the others just switch their marks off.
		var isLeader = index == m_index;
		// CharaImage is enabled only while the slot has a member, because SetNoMember disables it.
		// Empty banners therefore ignore this call.
		UnityEngine.UI.Image image = transform.Find("CharaImage").GetComponent<UnityEngine.UI.Image>();

		// メンバー設定されているか.
		if (image.enabled == true)
		{
			if (isLeader == true)
			{//リーダーの変更を通信に接続.			
				connectionChangeLeader();
			}

			SetLeader(isLeader);
		}
	}

	/// <summary>
	/// リーダー設定.
	/// </summary>
	/// <param name="isLeader">If set to <c>true</c> is leader.</param>
	private void SetLeader(bool isLeader)
	{
        // During the tutorial the leader marks are left as they are.
        if (!GameData.IsTutorialEnd()) return;

        Transform leaderAppoint = transform.Find("LeaderAppoint");
		leaderAppoint.gameObject.SetActive(!isLeader);

		Transform leader = transform.Find("Leader");
		leader.gameObject.SetActive(isLeader);
	}


	/// <summary>
	/// キャラクターバナーのセットアップ.
	/// </summary>
	/// <param name="mstChara">Mst chara.</param>
	/// <param name="jobInfoId">Job info identifier.</param>
	private void SetCharacterBanner(DBRecord.mstChara mstChara, int jobInfoId)
	{
		UnityEngine.UI.Image characterBanner = transform.Find("CharaImage").GetComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Image sBanner = GetComponent<UnityEngine.UI.Image>();
		AssetBundleUtility.setPartyCahracterImage(characterBanner, sBanner, mstChara.id);
	}


	private int getCharacterDataId()
	{
		int charaDataId = 0;
		switch (m_index)
		{
			case 0:
				charaDataId = WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_0;
				break;
			case 1:
				charaDataId = WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_1;
				break;
			case 2:
				charaDataId = WebApi.GI().trnUserTable.trn_user_party[0].chara_data_id_2;
				break;
		}
		return charaDataId;
	}

	//クエストに行っていない(スタートクエストの下画面の状態)から
	//リーダーの変更を通信に接続.
	private void connectionChangeLeader()
	{
		int charaDataId = getCharacterDataId();
		if (charaDataId == 0)
		{//おかしくねぇか?
			return;
		}
		// Sends the three current slots unchanged, with this member as leader. The callback does
		// nothing, and UpdateLeaderStatus switches the marks without waiting for it.
		var userParty = WebApi.GI().trnUserTable.trn_user_party[0];

		WebApi.GI().Chara_OrganizeParty( () =>
		{

			// コールバック.


		}, userParty.chara_data_id_0, userParty.chara_data_id_1, userParty.chara_data_id_2, charaDataId);
	}

}
