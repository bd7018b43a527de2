/*
 * Drives the ability-setting screen for one character, whose data id is read from PlayerPrefs. It
 * keeps two lists: m_equipAbilityRankList holds the rank ids of the four slots, and
 * m_otherAbilityRankList holds the rank ids offered in the list below. selectAbility moves ids
 * between the two lists and redraws the list through AbilityListControl. Start loads the slots,
 * fills the slot window and builds the list, then at once calls runRefine with every job but the
 * current one, which replaces that list. OnPushedAbilityDecision sends slot 3, and slot 2 for
 * apprentices only, to the server and goes back a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// ジョブの能力制御を行うスクリプト
/// </summary>
public class CharacterAbilityControl : MonoBehaviour {

    [SerializeField]
    private RawImage m_standImage;

    [SerializeField]
    private EquipAbilitySetting m_equipAbilitySetting;

    [SerializeField]
    private AbilityListControl m_abilityListControl;

    [SerializeField]
    private AbilityRefinePopupController m_refinePopupController;

    // 能力を登録するキャラのインスタンスID
    private int m_targetCharacterDataId;

    // 今見ているキャラが見習いかどうか
    private bool m_isApprentice;

    // 装備している能力リスト
    private int[] m_equipAbilityRankList;

    // 固有の能力リスト
    private List<int> m_otherAbilityRankList;

    private int m_refineIndex = 0;

    void Start() {

        // One entry per slot, matching Ability_1 to Ability_4 in EquipAbilitySetting; 0 means the
        // slot is empty.
        m_equipAbilityRankList = new int[4];
        m_targetCharacterDataId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_SET_ABILITY);
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(m_targetCharacterDataId);

        AssetBundleUtility.setCharacterStandImage(m_standImage, chara.chara_info_id, chara.job_info_id, true);
        // Job id 1 counts as apprentice, which sets how many slots stay fixed and which slots are
        // saved.
        m_isApprentice = chara.job_info_id == 1;
        setAbility(chara, m_isApprentice);
        m_equipAbilitySetting.settingAbilityWindow(chara.chara_info_id, m_equipAbilityRankList, m_isApprentice);

        // The list is kept in ascending order every time it is shown.
        sortOtherAbility();
        int[] array = m_otherAbilityRankList.ToArray();
        m_abilityListControl.setContent(ref array);

        // Every master job except the character's current one.
        List<int> selectList = new List<int>();
        foreach (DBRecord.mstJob jobInfo in WebApi.GI().masterDataTable.mst_job) {
            if (chara.job_info_id != jobInfo.id) {
                selectList.Add(jobInfo.id);
            }
        }
        // runRefine clears the list and refills it, so the list passed to setContent above is
        // immediately replaced.
        runRefine(selectList);
    }

    /// <summary>
    /// 固有の能力一覧画面から能力が選択されたときに
    /// 装備の能力ウィンドウを更新
    /// </summary>
    /// <param name="index">装備能力ウィンドウの同じインデックスのウィンドウを更新</param>
    /// <param name="selectMstAbilityRankId">能力ウィンドウが選択した能力</param>
    public void selectAbility(int index, int equipMstAbilityRankId, int selectMstAbilityRankId) {

        // Looked up before the slot is overwritten. Example: slot holds 12 and the list is [5,
        // 30]; picking 30 sets the slot to 30 and the list to [5, 12]. With an empty slot (0) the
        // list becomes [5].
        int indexExists = m_otherAbilityRankList.IndexOf(selectMstAbilityRankId);
        // 今選択している能力を装備に追加
        m_equipAbilityRankList[index] = selectMstAbilityRankId;

        // すでに固有リストにいるかどうかを調べる
        if (indexExists != -1) {

            // 能力が今装備していない状態で装備以外の能力を選択
            if (equipMstAbilityRankId == 0) {
                m_otherAbilityRankList.RemoveAt(indexExists);
            } else {
                m_otherAbilityRankList[indexExists] = equipMstAbilityRankId;
            }

        } else if (equipMstAbilityRankId != 0) {
            // Reached when the selected id is not in the list, e.g. 0 from removeSelectAbility, so
            // the slot's old ability returns to the list.
            m_otherAbilityRankList.Add(equipMstAbilityRankId);
        }

        relocateOtherJobAbility();

        // Redraws only the changed slot cell.
        m_equipAbilitySetting.setAbilityIndex(selectMstAbilityRankId, index);
    }

    /// <summary>
    /// 紐付直し画面を開くボタンを押したとき
    /// </summary>
    public void OnPushedRefineButton() {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(m_targetCharacterDataId);
        // runRefine is the popup's callback and later runs with the jobs the player picked.
        m_refinePopupController.showPopup(runRefine, chara.job_info_id);
    }

    /// <summary>
    /// 紐付直しをサーバ通信なしで実行
    /// </summary>
    public void runRefine(List<int> selectJobInfoIdList) {

        // An empty selection leaves the current list as it is.
        if (selectJobInfoIdList.Count <= 0) {
            return;
        }
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(m_targetCharacterDataId);
        DBRecord.trnUserAbility[] allAbility = WebApiUtility.getTrnUserAbilityArray(chara.chara_info_id);

        List<DBRecord.trnUserAbility> refineJobAbility = new List<DBRecord.trnUserAbility>();
        // With no ability records the list is also left unchanged.
        if (allAbility == null) {
            return;
        }

        // 紐付直しを行う能力を取得
        for (int abilityIndex = 0; abilityIndex < allAbility.Length; abilityIndex++) {
            DBRecord.trnUserAbility ability = allAbility[abilityIndex];
            DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(ability.mst_ability_rank_id);
            DBRecord.mstAbility mstAbility = WebApiUtility.getMstAbility(rank.mst_ability_id);

            // Checks whether the ability's job is one of the selected jobs.
            int selectListIndex = selectJobInfoIdList.FindIndex(id => {
                return id == mstAbility.mst_job_id;
            });

            // 紐付直しが行われる能力が装備されているか
            int equipIndex = Array.FindIndex(m_equipAbilityRankList, equipJobId => {
                return rank.id == equipJobId;
            });

            if (selectListIndex != -1 && equipIndex == -1) {
                refineJobAbility.Add(ability);
            }
        }

        // The list is replaced, not merged with the previous one.
        m_otherAbilityRankList.Clear();

        for (int i = 0; i < refineJobAbility.Count; i++) {

            DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(refineJobAbility[i].mst_ability_rank_id);
            m_otherAbilityRankList.Add(rank.id);
        }
        relocateOtherJobAbility();

    }

    /// <summary>
    /// キャラの能力をセットする
    /// </summary>
    /// <param name="chara"></param>
    /// <param name="apprentice">見習いかどうか</param>
    private void setAbility(DBRecord.trnUserChara chara, bool apprentice) {

        // charaRank fills slots from index 0, so it must have at most four entries.
        DBRecord.trnUserAbility[] abilities = WebApiUtility.getTrnUserAbilityArray(chara.chara_info_id);
        DBRecord.mstAbilityRank[] charaRank = TrnUserDataUtility.getCharacterMstAbilityRank(chara.id, chara.job_info_id);

        for(int i = 0; i < charaRank.Length; i++) {
            m_equipAbilityRankList[i] = charaRank[i].id;
        }

        // The extra record overrides slots 2 and 3 with its abilities' rank ids; a zero id leaves
        // that slot as charaRank set it.
        DBRecord.trnUserAbilityExtra extra = WebApiUtility.getTrnUserAbilityExtra(chara.chara_info_id, chara.job_info_id);

        if (extra != null) {
            if (extra.trn_user_ability_id != 0) {
                DBRecord.trnUserAbility peculiar = WebApiUtility.getTrnUserAbility(extra.trn_user_ability_id);
                m_equipAbilityRankList[2] = peculiar.mst_ability_rank_id;
            }
            if (extra.trn_user_ability_id2 != 0) {
                DBRecord.trnUserAbility peculiar = WebApiUtility.getTrnUserAbility(extra.trn_user_ability_id2);
                m_equipAbilityRankList[3] = peculiar.mst_ability_rank_id;
            }
        }

        // 絡み能力リストにペキュリアを追加しない
        DBRecord.trnUserAbility[] abilityNotEquiped = System.Array.FindAll<DBRecord.trnUserAbility>(abilities, ability => {
            return -1 == Array.IndexOf(m_equipAbilityRankList, ability.id);
        });

        //ペキュリアを除く装備していない能力一覧の作成
        m_otherAbilityRankList = new List<int>();
        for (int i = 0; i < abilityNotEquiped.Length; i++) {
            DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(abilityNotEquiped[i].mst_ability_rank_id);
            m_otherAbilityRankList.Add(rank.id);
        }
    }

    /// <summary>
    /// ジョブの能力を設定するボタンを押したとき
    /// </summary>
    public void OnPushedAbilityDecision() {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_DataId(m_targetCharacterDataId);
        // Slot 2 is sent only for apprentices; otherwise 0 goes in its place.
        int trnAbilityId1 = 0;
        int trnAbilityId2 = m_equipAbilityRankList[3];
        if (m_isApprentice) {
            trnAbilityId1 = m_equipAbilityRankList[2];
        }
        // Converts rank ids to the user's ability record ids; 0 stays 0 and means no ability.
        if (trnAbilityId1 != 0) {
            trnAbilityId1 = WebApiUtility.getTrnuserAbility(chara.chara_info_id, trnAbilityId1).id;
        }
        if (trnAbilityId2 != 0) {
            trnAbilityId2 = WebApiUtility.getTrnuserAbility(chara.chara_info_id, trnAbilityId2).id;
        }
        // The scene goes back only from the server call's completion callback.
        WebApi.GI().Chara_setAbility(() => {
            MonoSingleton<SceneManager>.instance.sceneBack();
        }, chara.chara_info_id, chara.job_info_id, trnAbilityId1, trnAbilityId2);
    }

    /// <summary>
    /// 固有の能力一覧の順序がかわったとき一覧の並びを整える
    /// </summary>
    private void relocateOtherJobAbility() {
        sortOtherAbility();
        int[] relocatedAbilityIdList = m_otherAbilityRankList.ToArray();
        m_abilityListControl.relocate(ref relocatedAbilityIdList);
    }

    private void sortOtherAbility() {
        // Ascending by rank id.
        m_otherAbilityRankList.Sort((a, b) => a - b);
    }

}
