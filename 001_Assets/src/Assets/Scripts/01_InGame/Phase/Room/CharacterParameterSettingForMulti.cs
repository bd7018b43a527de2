/*
 * Fills one party slot panel on the multiplayer room screens. Start decides edit mode from the
 * current scene name. Outside edit mode, it also decides whether the local player leads the room.
 * In edit mode the slot shows the player's own first multi-quest character from local tables and
 * stores its id in PlayerPrefs. Otherwise UpdateMember re-reads the room data, IsExistMultiMember
 * picks the member for this slot index, and the panel is filled from that record or blanked.
 * SetButton wires the slot button for each mode, and SetGauge fills the stat bars and keeps the HP
 * parts for GetHpValue.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CharacterParameterSettingForMulti : MonoBehaviour
{
    /// <summary>
    /// Holds the three HP parts last passed to SetGauge for the HP gauge. isInitialized is false in
    /// the default value and true once the constructor has run, so readers of GetHpValue can tell
    /// whether HP was ever set.
    /// </summary>
    public struct HP_VALUE
    {
        public int job;
        public int equip;
        public int still;

        public bool isInitialized;

        public HP_VALUE(int job, int equip, int still)
        {
            this.job = job;
            this.equip = equip;
            this.still = still;
            isInitialized = true;
        }
    }

    private const string NO_ENTRY = "   NO ENTRY ...";
    private const string SCENE_MULTI_EDIT_SETTING = "MultiEditSetting";
    private const string ERROR_CODE_SUCCESS_1 = "0";
    private const string ERROR_CODE_SUCCESS_2 = "20000";
    private const string KEY_ERROR_CODE = "ErrorCode";
    /// <summary>
    /// Upper bound handed to each Guage built in SetGauge.
    /// </summary>
    private const int GAUGE_MAX = 9999;

    /// <summary>
    /// Slot number: 0, 1 and 2 map to member_1, member_2 and member_3 in IsExistMultiMember. Any
    /// other value makes the slot count as empty.
    /// </summary>
    [SerializeField] private int index;
    [SerializeField] private Text userName;
    [SerializeField] private Text charaLv;
    [SerializeField] private Text jobLv;
    [SerializeField] private JobIconController jobIcon;
    [SerializeField] private GameObject weaponGroup;
    [SerializeField] private GameObject armorGroup;
    [SerializeField] private Text rank;
    [SerializeField] private Image charaImage;
    [SerializeField] private Image leaderTextImage;
    [SerializeField] private Image charaBackgroundImage;
    [SerializeField] private ScrollUiButton button;
    [SerializeField] private StatusGuageParameterSetting attackGauge;
    [SerializeField] private StatusGuageParameterSetting defenseGauge;
    [SerializeField] private StatusGuageParameterSetting speedGauge;
    [SerializeField] private StatusGuageParameterSetting searchGauge;
    [SerializeField] private StatusGuageParameterSetting hpGauge;
    [SerializeField] private MultiUserCommentViewer commentViewer;
    /// <summary>
    /// data is refreshed by UpdateMember. currentMember is only assigned by IsExistMultiMember and
    /// keeps its last value when the slot is empty; SetButton's kick and leave checks read it.
    /// </summary>
    DBRecord.MultiRoomData data;
    DBRecord.MultiMember currentMember;

    /// <summary>
    /// True while a leave request started here is pending. ExecuteMultiQuestLeave returns at once
    /// while it is set, and the response callback clears it.
    /// </summary>
    private bool isConnecting;

    private bool isEdit;

    private bool isLeader;

    HP_VALUE hpValues;

    void Start()
    {
        // Must be set before SetupPartyMember runs, since that method, SetButton and SetBlank all
        // branch on it.
        isEdit = (MonoSingleton<SceneManager>.instance.GetCurrentScene() == SCENE_MULTI_EDIT_SETTING) ? true : false;
        if (!isEdit)
        {
            // Leadership is judged by the first player row's id matching member_1, which is the
            // member shown in slot 0.
            int playerId = WebApi.GI().trnUserTable.trn_user_player[0].id;
            // This reads into a local, so the data field is still unset until UpdateMember runs.
            DBRecord.MultiRoomData data = MonoSingleton<RoomData>.instance.GetData();
            isLeader = playerId == data.member_1.player_data_id ? true : false;
        }

        SetupPartyMember();
    }

    /// <summary>
    /// Edit mode scans the player's own characters; the other modes defer to UpdateMember.
    /// </summary>
    public void SetupPartyMember()
    {
        if (isEdit)
        {
            DBRecord.trnUserChara[] characters = WebApi.GI().trnUserTable.trn_user_chara;
            int multiQuestFlag = 1;
            bool isExist = false;

            // Only the first character with multi_quest_flg 1 is shown. If the second and fifth
            // entries are both flagged, the second is used and the loop stops.
            for (int i = 0; i < characters.Length; i++)
            {
                if (multiQuestFlag == characters[i].multi_quest_flg)
                {
                    isExist = true;
                    SetCharacterParameterForEditSetting(characters[i]);

                    PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID, characters[i].id);

                    break;
                }
            }

            // With no flagged character the stored id is removed, so PlayerPrefs no longer holds
            // one from an earlier pass.
            if (!isExist)
            {
                PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID);
                SetBlank();
            }
            return;
        }

        UpdateMember();
    }

    public void UpdateMember()
    {
        // Room data is re-read on every call. The HP record is marked unset before filling, so an
        // empty slot reports uninitialized HP.
        data = MonoSingleton<RoomData>.instance.GetData();
        hpValues.isInitialized = false;
        //	当該スロットにマルチプレイヤがいるのか確認、記録
        if (IsExistMultiMember())
        {
            SetCharacterParameter(currentMember);
        }
        else
        {
            SetBlank();
        }
    }

    /// <summary>
    /// Looks up the job row from chara.job_info_id and chara.id, then the master character and job,
    /// then weapon and armor by the job's equip data ids. A missing equip row passes 0 to
    /// setEquipment.
    /// </summary>
    private void SetCharacterParameterForEditSetting(DBRecord.trnUserChara chara)
    {
        DBRecord.trnUserJob trnJob = WebApiUtility.getTrnUserJob_InfoId(chara.job_info_id, chara.id);
        DBRecord.mstChara mstChara = WebApiUtility.getMstChara(chara.chara_info_id);
        DBRecord.mstJob mstJob = WebApiUtility.getMstJob(trnJob.job_info_id);

        SetButton();

        DBRecord.trnUserEquip trnWeaponEquip = WebApiUtility.getTrnUserEquip_DataId(trnJob.equip_did_wpn);
        DBRecord.trnUserEquip trnArmorEquip = WebApiUtility.getTrnUserEquip_DataId(trnJob.equip_did_prt);

        if (trnWeaponEquip != null)
        {
            setEquipment(trnWeaponEquip.equip_info_id, weaponGroup);
        }
        else
        {
            setEquipment(0, weaponGroup);
        }

        if (trnArmorEquip != null)
        {
            setEquipment(trnArmorEquip.equip_info_id, armorGroup);
        }
        else
        {
            setEquipment(0, armorGroup);
        }

        // Reads as the job name in brackets followed by the character name.
        userName.text = string.Format("【{0}】{1}", mstJob.name, mstChara.name);
        SetImages(mstChara, chara.job_info_id);
        charaLv.text = string.Format("Lv.{0}", chara.chara_level);
        jobLv.text = string.Format("Lv.{0}", trnJob.job_level);
        jobIcon.SetJobSprite(trnJob.job_info_id);
        // Gauges here come from the full status calculation, not from a stored member record.
        setGuageParameter(chara, trnWeaponEquip, trnArmorEquip, trnJob, mstChara);
    }

    /// <summary>
    /// Finds children named Name and Icon under the group. With no master equip the icon is hidden
    /// and the name shows the none text. Otherwise the sprite path uses equip_family_info_id padded
    /// to two digits, e.g. family 7 loads titl_icon07.
    /// </summary>
    private void setEquipment(int mstEquipId, GameObject gameobject)
    {
        Text weaponName = gameobject.transform.FindChild("Name").GetComponent<Text>();
        Image weaponIcon = gameobject.transform.FindChild("Icon").GetComponent<Image>();

        DBRecord.mstEquip mstWeapon = WebApiUtility.getMstEquip(mstEquipId);
        if (mstWeapon == null)
        {
            weaponIcon.gameObject.SetActive(false);
            weaponName.text = "なし";
            return;
        }

        weaponName.text = mstWeapon.name;
        weaponIcon.sprite = Resources.Load<Sprite>(string.Format("new/Equipment/titl_icon{0:D2}", mstWeapon.equip_family_info_id));
    }

    /// <summary>
    /// Fills the slot from the room's member record, whose stat fields already hold the job, equip
    /// and still parts for each gauge.
    /// </summary>
    private void SetCharacterParameter(DBRecord.MultiMember member)
    {
        int dataId = GetCharaDataId();
        DBRecord.mstChara mstChara = WebApiUtility.getMstChara((int)member.chara_info_id);
        DBRecord.trnUserJob trnJob = WebApiUtility.getTrnUserJob_InfoId((int)member.job_info_id, dataId);

        SetButton();

        // Only slot 0 turns the leader label on; SetBlank turns it off again.
        if (index == 0)
        {
            leaderTextImage.gameObject.SetActive(true);
        }

        SetImages(mstChara, (int)member.job_info_id);

        SetGauge(attackGauge, member.chara_job_attack, member.equip_attack, member.still_attack);
        SetGauge(defenseGauge, member.chara_job_defense, member.equip_defense, member.still_defense);
        SetGauge(speedGauge, member.chara_job_speed, member.equip_speed, member.still_speed);
        SetGauge(searchGauge, member.chara_job_search, member.equip_search, member.still_search);
        // HP passes its whole value as the job part, with zero equip and still parts.
        SetGauge(hpGauge, member.chara_hp, 0, 0, true);
        jobIcon.SetJobSprite((int)member.job_info_id);

        userName.text = member.name.ToString();
        charaLv.text = string.Format("Lv.{0}", member.chara_level);
        jobLv.text = string.Format("Lv.{0}", member.job_level);

        // ランク追加
        int playerRank = member.player_rank;
        // player_rank is counted from 1 against mst_rank, e.g. rank 3 reads mst_rank[2].
        rank.text = string.Format("■{0}", WebApi.GI().masterDataTable.mst_rank[playerRank == 0 ? 1 : playerRank - 1].name);

        // The viewer may be unassigned. When it is present, it is shown only for members whose
        // comment is non-null.
        if (null != commentViewer)
        {
            if (member.comment != null)
            {

                commentViewer.gameObject.SetActive(true);
                commentViewer.SetUserComment((string)member.comment);
            }
            else
            {
                commentViewer.gameObject.SetActive(false);
            }
        }

        // The equip ids may be null in the member record; null is passed on as 0.
        if (member.equip_info_id_weapon != null)
        {
            setEquipment((int)member.equip_info_id_weapon, weaponGroup);
        }
        else
        {
            setEquipment(0, weaponGroup);
        }

        if (member.equip_info_id_protect != null)
        {
            setEquipment((int)member.equip_info_id_protect, armorGroup);
        }
        else
        {
            setEquipment(0, armorGroup);
        }
    }

    /// <summary>
    /// キャラクターの画像をセットする
    /// </summary>
    /// <param name="chara">mstChara</param>
    /// <param name="jobInfoId">jobのinfoId</param>
    private void SetImages(DBRecord.mstChara chara, int jobInfoId)
    {
        AssetBundleUtility.setPartyCahracterImage(charaImage, charaBackgroundImage, chara.id, jobInfoId);
    }

    /// <summary>
    /// Non-edit mode shows the NO ENTRY label and hides the button, leader label and comment
    /// balloon. Edit mode clears only the HP gauge and re-wires the button, so the equip form stays
    /// reachable. Both modes then clear the levels, job icon, equip names, character image and the
    /// four stat gauges.
    /// </summary>
    private void SetBlank()
    {
        if (!isEdit)
        {
            userName.text = NO_ENTRY;
            rank.text = string.Empty;
            SetButtonVisible(false);

            if (leaderTextImage.gameObject.activeSelf) leaderTextImage.gameObject.SetActive(false);

            if (null != commentViewer)
            {
                commentViewer.stopBalloon(commentViewer.gameObject);
            }
        }
        else
        {
            ResetGauge(hpGauge);
            SetButton();
        }
        charaLv.text = string.Empty;
        jobLv.text = string.Empty;
        jobIcon.SetJobSprite(0);
        weaponGroup.transform.FindChild("Name").GetComponent<Text>().text = string.Empty;
        armorGroup.transform.FindChild("Name").GetComponent<Text>().text = string.Empty;
        charaImage.gameObject.SetActive(false);
        // The background falls back to a fixed empty-slot sprite.
        charaBackgroundImage.sprite = Resources.Load<Sprite>("new/MultiQuestStart/party_cha_bg0");
        ResetGauge(attackGauge);
        ResetGauge(defenseGauge);
        ResetGauge(speedGauge);
        ResetGauge(searchGauge);
    }

    private void ResetGauge(StatusGuageParameterSetting gauge)
    {
        gauge.SetText(string.Empty);
        gauge.SetParameter(0f, 0f, 0f);
    }

    /// <summary>
    /// A slot counts as occupied when its chara_info_id is non-null, and only then is currentMember
    /// updated. The data field must already be loaded, since it is read here.
    /// </summary>
    public bool IsExistMultiMember()
    {
        switch (index)
        {
            case 0:
                if (data.member_1.chara_info_id != null)
                {
                    currentMember = data.member_1;
                    return true;
                }
                return false;

            case 1:
                if (data.member_2.chara_info_id != null)
                {
                    currentMember = data.member_2;
                    return true;
                }
                return false;

            case 2:
                if (data.member_3.chara_info_id != null)
                {
                    currentMember = data.member_3;
                    return true;
                }
                return false;

            default:
                return false;
        }
    }

    /// <summary>
    /// Edit mode clears old listeners first, so repeated calls leave one handler. That handler sets
    /// the party-organize flag, plays the button sound and moves to EquipJobForm.
    /// </summary>
    private void SetButton()
    {
        if (isEdit)
        {
            SetButtonVisible(true);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                PlayerPrefs.SetInt(PlayerPrefsUtility.PLAYER_PREFS_CAN_ORGANIZE_PARTY_MULTI, 1);
                MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                MonoSingleton<SceneManager>.instance.moveScene("EquipJobForm");
            });
        }
        else
        {
            // The leader's own slot opens the leave-room popup. A leader viewing another slot gets
            // a kick icon that leaves with that member's id. A non-leader sees a button only on
            // their own slot.
            if (isLeader)
            {
                //isLeaderが自分(リーダー)かつindex == 0ならば解散
                if (index == 0)
                {
                    button.onClick.AddListener(() =>
                    {
                        // The popup is found by path at click time and shown by activating its
                        // first child. Its OK callback runs the leave with no id, which means the
                        // local player leaves.
                        InitPopup popup = UnityEngine.GameObject.Find("Canvas_MultiQuestStart/Popup_Leave").GetComponent<InitPopup>();
                        popup.SetMessage(InitPopup.POPUP_TYPE.LEAVE_ROOM);
                        popup.SetCallbackOkButton(() =>
                        {
                            ExecuteMultiQuestLeave();
                        });
                        popup.transform.GetChild(0).gameObject.SetActive(true);
                    });
                }
                else
                {
                    button.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("new/MultiQuestStart/forced_leaving_icon");
                    // currentMember is read when the button is clicked, not when it is wired, so
                    // the id names whoever holds the slot at that moment.
                    button.onClick.AddListener(() =>
                    {
                        //仲間を退出させる
                        ExecuteMultiQuestLeave(currentMember.player_data_id);
                    });
                }

                SetButtonVisible(true);
            }
            else
            {
                //リーダーでなく、このスロットが自分ならば退出させる
                if (currentMember.player_data_id == WebApi.GI().trnUserTable.trn_user_player[0].id)
                {
                    // Own slot for a non-leader: same leave-room popup flow as the leader's slot
                    // 0.
                    SetButtonVisible(true);
                    button.onClick.AddListener(() =>
                    {
                        InitPopup popup = UnityEngine.GameObject.Find("Canvas_MultiQuestStart/Popup_Leave").GetComponent<InitPopup>();
                        popup.SetMessage(InitPopup.POPUP_TYPE.LEAVE_ROOM);
                        popup.SetCallbackOkButton(() =>
                        {
                            ExecuteMultiQuestLeave();
                        });
                        popup.transform.GetChild(0).gameObject.SetActive(true);
                    });
                }
                else
                {
                    SetButtonVisible(false);
                }
            }
        }
    }

    /// <summary>
    /// Only the Image component's enabled flag changes; the click listeners stay attached.
    /// </summary>
    public void SetButtonVisible(bool active)
    {
        button.GetComponent<UnityEngine.UI.Image>().enabled = active;
    }

    /// <summary>
    /// A null playerId means the local player leaves; a member id removes that member. The pending
    /// flag is raised only when the start canvas exists and its room check allows connecting.
    /// </summary>
    private void ExecuteMultiQuestLeave(object playerId = null)
    {
        if (isConnecting)
        {
            return;
        }

        GameObject canvas = GameObject.Find("Canvas_MultiQuestStart");
        bool canConnect = false;
        if (canvas != null)
        {
            canConnect = canvas.GetComponent<ControlMultiQuestStart>().isCanConnect_RoomCheck();
        }

        if (canConnect)
        {
            isConnecting = true;
        }

        // On response the flag is cleared and the start canvas refreshes its status. If the local
        // player left, the scene goes back; otherwise this slot is blanked. Example: a leader with
        // id 7 kicking id 42 stays on the screen, and the slot turns blank.
        WebApi.GI().Multi_RoomLeave((JsonData org) =>
        {
            isConnecting = false;

            GameObject obj = GameObject.Find("Canvas_MultiQuestStart");
            if (obj != null)
            {
                obj.GetComponent<ControlMultiQuestStart>().UpdateMultiQuestStatus();
            }

            if (playerId == null || (int)playerId == WebApi.GI().trnUserTable.trn_user_player[0].id)
            {
                MonoSingleton<SceneManager>.instance.sceneBack();
            }
            else
            {
                SetBlank();
            }
        }, playerId);
    }

    /// <summary>
    /// Maps a value onto 0..1 against 9999, e.g. 4999 gives about 0.5.
    /// </summary>
    private float GetPercentOfGauge(int value)
    {
        return value / 9999f;
    }

    /// <summary>
    /// Uses the same first-flagged rule as edit mode and returns -1 when no character is flagged.
    /// </summary>
    private int GetCharaDataId()
    {
        DBRecord.trnUserChara[] characters = WebApi.GI().trnUserTable.trn_user_chara;
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i].multi_quest_flg == 1)
            {
                return characters[i].id;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns a copy of the struct; check isInitialized before using the numbers.
    /// </summary>
    public HP_VALUE GetHpValue()
    {
        return hpValues;
    }

    /// <summary>
    /// Builds a Guage from the three parts with GAUGE_MAX as the cap. For HP the parts are stored
    /// in hpValues, the bar is set full and the text shows calcTotal. For other stats the bar takes
    /// the Guage, and the text gets job plus equip and then still: parts of 120, 30 and 15 pass 150
    /// and 15.
    /// </summary>
    private void SetGauge(StatusGuageParameterSetting gauge, int jobValue, int equipmentValue, int stillValue, bool isHP = false)
    {
        int job = jobValue;
        int equip = equipmentValue;
        int still = stillValue;
        CharacterGuageStatus.Guage lv_member = new CharacterGuageStatus.Guage(job, equip, still, GAUGE_MAX);

        if (isHP)
        {
            hpValues = new HP_VALUE(jobValue, equipmentValue, stillValue);
            gauge.SetParameter(1, 0, 0, 1, false);
            gauge.SetText(lv_member.calcTotal().ToString());
        }
        else
        {
            gauge.SetParameter(lv_member);
            gauge.SetText(lv_member.blue_CahraAndJob + lv_member.orange_Equip, lv_member.red_Still);
        }
    }

    /// <summary>
    /// Runs the shared status calculation for the multi-quest party type and feeds each stat's
    /// three parts to SetGauge. HP goes last, and that call also records hpValues.
    /// </summary>
    private void setGuageParameter(DBRecord.trnUserChara trnChara, DBRecord.trnUserEquip weapon, DBRecord.trnUserEquip armor, DBRecord.trnUserJob trnJob, DBRecord.mstChara mstChara)
    {
        DBRecord.mstJob mstJob = WebApiUtility.getMstJob(trnJob.job_info_id);
        CharacterGuageStatus CGS = new CharacterGuageStatus();

        CGS.calcStatus(trnChara, mstChara, mstJob, weapon, armor, PartyType.MultiQuest);

        SetGauge(attackGauge, CGS.attack.blue_CahraAndJob, CGS.attack.orange_Equip, CGS.attack.red_Still);
        SetGauge(defenseGauge, CGS.defense.blue_CahraAndJob, CGS.defense.orange_Equip, CGS.defense.red_Still);
        SetGauge(speedGauge, CGS.speed.blue_CahraAndJob, CGS.speed.orange_Equip, CGS.speed.red_Still);
        SetGauge(searchGauge, CGS.search.blue_CahraAndJob, CGS.search.orange_Equip, CGS.search.red_Still);
        SetGauge(hpGauge, CGS.hp.blue_CahraAndJob, CGS.hp.orange_Equip, CGS.hp.red_Still, true);

    }
    /// <summary>
    /// Same steps, but the master job comes from a job info id instead of the job row.
    /// </summary>
    private void setGuageParameter(DBRecord.trnUserChara trnChara, DBRecord.trnUserEquip weapon, DBRecord.trnUserEquip armor, int jobInfoId, DBRecord.mstChara mstChara)
    {
        DBRecord.mstJob mstJob = WebApiUtility.getMstJob(jobInfoId);
        CharacterGuageStatus CGS = new CharacterGuageStatus();

        CGS.calcStatus(trnChara, mstChara, mstJob, weapon, armor, PartyType.MultiQuest);

        SetGauge(attackGauge, CGS.attack.blue_CahraAndJob, CGS.attack.orange_Equip, CGS.attack.red_Still);
        SetGauge(defenseGauge, CGS.defense.blue_CahraAndJob, CGS.defense.orange_Equip, CGS.defense.red_Still);
        SetGauge(speedGauge, CGS.speed.blue_CahraAndJob, CGS.speed.orange_Equip, CGS.speed.red_Still);
        SetGauge(searchGauge, CGS.search.blue_CahraAndJob, CGS.search.orange_Equip, CGS.search.red_Still);
        SetGauge(hpGauge, CGS.hp.blue_CahraAndJob, CGS.hp.orange_Equip, CGS.hp.red_Still, true);

    }

    /// <summary>
    /// Lets other code check whether a leave request from this slot is still pending.
    /// </summary>
    public bool IsConnecting()
    {
        return isConnecting;
    }
}
