/*
 * Fills a job detail panel for one character and job. SetParameter runs three passes, and each one
 * looks up user and master records through WebApiUtility and writes into child objects found by
 * fixed transform paths. The first pass computes status gauges with CharacterGuageStatus. The
 * second fills up to three ability cells, and the third shows up to three equipment type icons.
 * The passes write under separate child branches (ParameterWindow, Ability, EquipType) and share
 * no fields, so none depends on another having run first.
 */
using UnityEngine;

public class JobParameterSetting : MonoBehaviour
{
    //================================================================================
    //
    //                  ジョブ別パラメータセットアップ.cs
    //                  =================
    //
    //================================================================================

    /// <summary>
    /// パラメータIDセットアップ.
    /// </summary>
    public void SetParameter(int charaInfoId, int jobInfoId)
    {
        SetCharacterParameter(charaInfoId, jobInfoId);
        SetJobAbility(charaInfoId, jobInfoId);
        SetJobEquipType(jobInfoId);
    }

    /// <summary>
    /// ジョブに対する全キャラパラセットアップ.
    /// </summary>
    /// <param name="charaInfoId">Chara info identifier.</param>
    /// <param name="jobInfoId">Job info identifier.</param>
    private void SetCharacterParameter(int charaInfoId, int jobInfoId)
    {
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        // The job record is looked up by job id together with the character's data id, so it
        // belongs to this character. chara.id is read unconditionally, so the character record
        // must exist for charaInfoId.
        DBRecord.trnUserJob tJob = WebApiUtility.getTrnUserJob_InfoId(jobInfoId, chara.id);

        var guageStatus = new CharacterGuageStatus();
        // When the character has no record for this job, calcStatus is skipped and the gauges show
        // whatever a freshly constructed CharacterGuageStatus holds.
        if (tJob != null)
        {
            DBRecord.trnUserEquip weapon = WebApiUtility.getTrnUserEquip_DataId(tJob.equip_did_wpn);
            DBRecord.trnUserEquip armor = WebApiUtility.getTrnUserEquip_DataId(tJob.equip_did_prt);
            DBRecord.mstChara mstChara = WebApiUtility.getMstChara(charaInfoId);
            DBRecord.mstJob mstJob = WebApiUtility.getMstJob(jobInfoId);

            // Stats are always computed for the NormalQuest party type here.
            guageStatus.calcStatus(chara, mstChara, mstJob, weapon, armor, PartyType.NormalQuest);
        }

        SetGuageParameter("ParameterWindow/Hp", guageStatus.hp);
        SetGuageParameter("ParameterWindow/Attack", guageStatus.attack);
        SetGuageParameter("ParameterWindow/Defense", guageStatus.defense);
        SetGuageParameter("ParameterWindow/Speed", guageStatus.speed);
        SetGuageParameter("ParameterWindow/Search", guageStatus.search);
    }


    /// <summary>
    /// ゲージパラメータのセットアップ.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="guage">Guage.</param>
    private void SetGuageParameter(string path, CharacterGuageStatus.Guage guage)
    {
        // Each gauge lives under path plus /3ValueBar. If that child is missing, Find returns null
        // and GetComponent throws.
        var guageSetting = transform.Find(path + "/3ValueBar").GetComponent<StatusGuageParameterSetting>();

        guageSetting.SetParameter(guage);

        // The label shows the character-and-job part and the equipment part summed as one number,
        // with the red value passed separately. For example, blue 120, orange 30 and red 10 give
        // SetText(150, 10).
        guageSetting.SetText(guage.blue_CahraAndJob + guage.orange_Equip, guage.red_Still);
    }


    /// <summary>
    /// ジョブごとのアビリティを設定.
    /// </summary>
    /// <param name="charaInfoId">Chara info identifier.</param>
    /// <param name="jobInfoId">Job info identifier.</param>
    private void SetJobAbility(int charaInfoId, int jobInfoId)
    {
        // ジョブアビリティの設定
        DBRecord.trnUserChara chara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        // A null array leaves all three cells untouched.
        DBRecord.mstAbilityRank[] abilityArray = TrnUserDataUtility.getCharacterMstAbilityRank(chara.id, jobInfoId);

        string path = "Ability/Ability_";
        if (abilityArray != null)
        {
            // Exactly three cells, Ability_1 to Ability_3, are visited, so abilities beyond the
            // third are never shown.
            for (int i = 0; i < 3; ++i)
            {
                var cell = transform.Find(path + (i + 1));
                var ctrlCell = cell.GetComponent<JobAbilityCellControl>();

                JobAbilityCellControl.STATE state = JobAbilityCellControl.STATE.Unlearned;
                if (i < abilityArray.Length)
                {
                    var ability = abilityArray[i];
                    // An ability counts as learned when the user has an ability record for this
                    // character and ability id.
                    var learned = (null == WebApiUtility.getTrnuserAbility(charaInfoId, ability.id)) ? false : true;

                    ctrlCell.setParameter(charaInfoId, ability, i, learned);

                    // Learned abilities switch to NotSelected, while unlearned ones keep the
                    // Unlearned state set above.
                    if (learned)
                    {
                        state = JobAbilityCellControl.STATE.NotSelected;
                    }

                }
                else
                {
                    // Slots with no ability get a null ability flagged as learned, but their state
                    // still stays Unlearned.
                    ctrlCell.setParameter(charaInfoId, null, i, true);
                }

                ctrlCell.setState(state);
            }
        }
    }

    /// <summary>
    /// ジョブに対する適正装備タイプをセットアップ.
    /// </summary>
    /// <param name="jobInfoId">Job info identifier.</param>
    private void SetJobEquipType(int jobInfoId)
    {
        string path = "EquipType/Base/Type_";
        DBRecord.mstJob job = WebApiUtility.getMstJob(jobInfoId);

        // 適正装備タイプマークの最大位置(行)
        const int EQUIP_TYPE_MARK_MAX = 3;
        // counter is both the number of icons shown so far and the 1-based suffix of the slot just
        // filled. After the branches it tells the cleanup loop where to start hiding.
        int counter = 0;

        int wear_type = job.wear_select;
        // A wear_select of 510 bypasses the per-family check: only slot 1 is used, and it gets the
        // icon for family id 9.
        if (wear_type == 510)
        { // ALL_SELECT は、特別枠にしておく.
            counter++;
            var image = transform.Find(path + counter).GetComponent<UnityEngine.UI.Image>();
            image.gameObject.SetActive(true);
            image.sprite = Resources.Load<Sprite>(TrnUserDataUtility.generateEquipTypeIconPath(9));
        }
        else
        {
            foreach (var mst in WebApi.GI().masterDataTable.mst_equip_family)
            {
                // Family id 9 is skipped in the normal path, so it can appear only through the 510
                // case above.
                if (mst.id == 9)
                {
                    continue;
                }

                bool equip = TrnUserDataUtility.isEquipOk(wear_type, mst.id);
                if (equip)
                {
                    counter++;

                    UnityEngine.UI.Image image = transform.Find(path + counter).GetComponent<UnityEngine.UI.Image>();
                    image.gameObject.SetActive(true);
                    image.sprite = Resources.Load<Sprite>(TrnUserDataUtility.generateEquipTypeIconPath(mst.id));

                    // Filling stops at the third match, so matching families later in the master
                    // table are not shown.
                    if (counter >= EQUIP_TYPE_MARK_MAX)
                    {
                        break;
                    }
                }
            }
        }

        // Hides every slot after the last one filled. For example, two matches leave counter at 2,
        // so only Type_3 is hidden, and zero matches hide all three.
        for (int counter2 = counter; counter2 < EQUIP_TYPE_MARK_MAX; counter2++)
        {
            transform.Find(path + (counter2 + 1)).gameObject.SetActive(false);
        }
    }
}
