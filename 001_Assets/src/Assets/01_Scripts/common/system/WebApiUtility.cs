//==============================================================================
/*!
@file		WebApiUtility.cs
*/
//==============================================================================

using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//! WebApiユーティリティのクラスです.
public static class WebApiUtility
{
    /// <summary>
    /// Looks up records in the player tables and master tables held by the WebApi singleton, by id,
    /// key or group, mostly through linear Array.Find and FindAll scans. A miss gives null from
    /// Find and an empty array from FindAll. Each lookup reads the tables through WebApi.GI() at
    /// call time, so it sees whatever tables are loaded then. Some master lookups chain into one
    /// another, such as ability rank to ability. Time-windowed settings and header texts are
    /// checked against the server-synchronised clock. CheckApiResultError maps a failing code
    /// through the master error table to a category callback and opens the popup through
    /// ShowErrorDialog, which IsOpenErrorDialog then finds by its instantiated name.
    /// </summary>
    public const int MST_CHARA_ID_RIKAKO = 4;

    // ダンジョンの回数制限の回復で必要となるジェムの数
    public const int DUNGEON_USE_GEM_NUM_CONTINUE = 5;
    /// <summary>
    /// Fallback for UseGemNumNowEnd in GetValueSettingInt when the master setting is missing, out
    /// of its time window or not an integer.
    /// </summary>
    public const int DUNGEON_USE_GEM_NUM_NOW_END = 5;
    /// <summary>
    /// Fallback for UseGemNumExpUp in GetValueSettingInt, used under the same conditions as the
    /// constant above.
    /// </summary>
    public const int DUNGEON_USE_GEM_NUM_EXP_UP = 2;
    public const int DUNGEON_USE_GEM_NUM_RARE_DROP_UP = 2;

    /// <summary> WebApiUtility の値設定キー </summary>
    public enum ValueSettingKey
    {
        /// <summary> ダンジョン最後の冒険の回数制限の回復で必要となるジェムの数 </summary>
        UseGemNumContinue,
        /// <summary> EXPブーストで使うジェム数 </summary>
        UseGemNumExpUp,
        /// <summary> 回数制限の回復で必要となるジェムの数 </summary>
        UseGemNumNowEnd,
    }

    //==============================================================================
    // 取得系ユーティリティ
    //==============================================================================
    // ユーザーキャラクター情報取得
    public static DBRecord.trnUserChara getTrnUserChara_InfoId(int infoId)
    {
        // Returns the first row whose chara_info_id matches, or null. There is no null guard on
        // the table, and Array.Find throws on a null array, so this needs the player table to be
        // loaded.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_chara, (chara) =>
        {
            return chara.chara_info_id == infoId;
        });
    }
    public static DBRecord.trnUserChara getTrnUserChara_DataId(int dataId)
    {
        // Matches on the row id rather than the chara info id. Like the method above, it needs
        // trn_user_chara to be non-null.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_chara, (chara) =>
        {
            return chara.id == dataId;
        });
    }
    // ユーザー装備情報取得
    public static DBRecord.trnUserEquip getTrnUserEquip_DataId(int dataId)
    {
        // A missing equip table yields null instead of an exception, so callers cannot tell "no
        // table" from "no match".
        if (WebApi.GI().trnUserTable.trn_user_equip == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_equip, (equip) =>
        {
            return equip.id == dataId;
        });
    }
    public static DBRecord.trnUserEquip getTrnUserEquip_InfoId(int equipInfoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_equip == null) return null;

        // Matches on the master equip id. If the player owns several copies of the same equip,
        // only the first row in table order is returned.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_equip, (equip) =>
        {
            return equip.equip_info_id == equipInfoId;
        });
    }
    public static DBRecord.trnUserEquip getTrnUserEquip_Index(int index)
    {
        if (WebApi.GI().trnUserTable.trn_user_equip == null) return null;

        // Direct index access with no bounds check. An index outside 0..Length-1 throws
        // IndexOutOfRangeException rather than returning null.
        return WebApi.GI().trnUserTable.trn_user_equip[index];
    }
    // ユーザージョブ情報取得
    public static DBRecord.trnUserJob getTrnUserJob_InfoId(int jobId, int charaDataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_job == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_job, (job) =>
        {
            // A job row is keyed by both job and character, so the same job id can exist once per
            // character. Both values must match.
            return job.job_info_id == jobId && job.chara_data_id == charaDataId;
        });
    }
    public static DBRecord.trnUserJob getTrnUserJob_DataId(int dataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_job == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_job, (job) =>
        {
            return job.id == dataId;
        });
    }
    public static DBRecord.trnUserJob[] getTrnUserJobArray(int charaDataId)
    {
        // Unlike the single-row job lookups, this has no null guard, so a missing trn_user_job
        // table makes FindAll throw. A character with no jobs gives an empty array.
        return System.Array.FindAll(WebApi.GI().trnUserTable.trn_user_job, (job) =>
        {
            return charaDataId == job.chara_data_id;
        });
    }
    // ユーザージョブ開放情報取得
    public static DBRecord.trnUserJobUnlock getTrnUserJobUnlock(int jobInfoId)
    {
        // No null guard. Returns the first unlock row for the job, or null.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_job_unlock, (job) =>
        {
            return jobInfoId == job.job_info_id;
        });
    }
    // ユーザーストーリー情報取得
    public static DBRecord.trnUserStill getTrnUserStill_DataId(int stillDataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_still == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_still, (still) =>
        {
            return still.id == stillDataId;
        });
    }

    /// <summary>
    /// Both the still number and the flag value must match. The same number can appear once per
    /// flag value.
    /// </summary>
    public static DBRecord.trnUserStill getTrnUserStill_Type(int stillNumber, int isHolo)
    {
        if (WebApi.GI().trnUserTable.trn_user_still == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_still, (still) =>
        {
            return still.number == stillNumber && still.horo_flg == isHolo;
        });
    }

    public static DBRecord.trnUserStill getTrnUserStill_Index(int index)
    {
        if (WebApi.GI().trnUserTable.trn_user_still == null) return null;

        // No bounds check. An out-of-range index throws.
        return WebApi.GI().trnUserTable.trn_user_still[index];
    }

    public static DBRecord.trnUserStill getTrnUserStill_MstId(int mstId)
    {
        if (WebApi.GI().trnUserTable.trn_user_still == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_still, (still) =>
        {
            return still.mst_still_id == mstId;
        });
    }


    public static DBRecord.trnUserStill getTrnUserStill_number(int number)
    {
        if (WebApi.GI().trnUserTable.trn_user_still == null) return null;

        // Matches on number alone, ignoring horo_flg. When rows exist for several flag values of
        // the same number, the first in table order wins.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_still, (still) =>
        {
            return number == still.number;
        });
    }


    // ユーザーアイテム情報取得
    public static DBRecord.trnUserItem getTrnUserItem_Index(int index)
    {
        if (WebApi.GI().trnUserTable.trn_user_item == null) return null;

        // No bounds check. An out-of-range index throws.
        return WebApi.GI().trnUserTable.trn_user_item[index];
    }
    public static DBRecord.trnUserItem getTrnUserItem_InfoId(int infoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_item == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_item, (item) =>
        {
            // Matches on the master item id, so a stack of one item kind resolves to its first
            // row.
            return infoId == item.item_info_id;
        });
    }
    public static DBRecord.trnUserItem getTrnUserItem_DataId(int itemDataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_item == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_item, (item) =>
        {
            return itemDataId == item.id;
        });
    }
    public static DBRecord.trnUserItem getTrnUserItem_Id(int id)
    {
        if (WebApi.GI().trnUserTable.trn_user_item == null) return null;

        // Matches on the row id, exactly as getTrnUserItem_DataId does.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_item, (item) =>
        {
            return id == item.id;
        });
    }
    // ユーザーミッション情報取得
    public static DBRecord.trnUserMission getTrnUserMission(int missionInfoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_mission == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_mission, (mission) =>
        {
            // Keyed by mission info id. getTrnUserMission_DataId below uses the row id instead.
            return mission.mission_info_id == missionInfoId;
        });
    }
    public static DBRecord.trnUserMission getTrnUserMission_DataId(int missionDataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_mission == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_mission, (mission) =>
        {
            return missionDataId == mission.id;
        });
    }
    // ユーザーアビリティ情報取得
    public static DBRecord.trnUserAbility getTrnUserAbility(int abilityDataId)
    {
        if (WebApi.GI().trnUserTable.trn_user_ability == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_ability, (ability) =>
        {
            return abilityDataId == ability.id;
        });
    }
    public static DBRecord.trnUserAbility getTrnuserAbility(int charaInfoId, int abilityRankId)
    {
        if (WebApi.GI().trnUserTable.trn_user_ability == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_ability, (ability) =>
        {
            // Both the character and the ability rank must match, giving at most the first row for
            // that pair.
            return charaInfoId == ability.mst_chara_id && abilityRankId == ability.mst_ability_rank_id;
        });
    }
    public static DBRecord.trnUserAbility[] getTrnUserAbilityArray(int charaInfoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_ability == null) return null;

        // Returns null when the table is missing, but an empty array when the table exists with no
        // rows for the character.
        return System.Array.FindAll(WebApi.GI().trnUserTable.trn_user_ability, (ability) =>
        {
            return charaInfoId == ability.mst_chara_id;
        });
    }

    public static DBRecord.trnUserAbility[] getTrnUserJobAbilityArray(int charaInfoId, int jobInfoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_ability == null) return null;

        // For every user ability, this resolves its rank and then the rank's ability master to
        // read the owning job. That is two extra linear scans per row. Every referenced rank and
        // ability must exist in the master tables, or the dereference throws
        // NullReferenceException.
        return System.Array.FindAll(WebApi.GI().trnUserTable.trn_user_ability, (ability) =>
        {
            DBRecord.mstAbilityRank abilityRank = WebApiUtility.getMstAbilityRank(ability.mst_ability_rank_id);
            DBRecord.mstAbility mstAbility = WebApiUtility.getMstAbility(abilityRank.mst_ability_id);
            return charaInfoId == ability.mst_chara_id && jobInfoId == mstAbility.mst_job_id;
        });
    }

    //ユーザーアビリティエクストラ取得
    public static DBRecord.trnUserAbilityExtra getTrnUserAbilityExtra(int charaInfoId, int jobInfoId)
    {
        if (WebApi.GI().trnUserTable.trn_user_ability_extra == null) return null;

        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_ability_extra, (ability) =>
        {
            // One extra row per character and job pair. Both keys must match.
            return charaInfoId == ability.mst_chara_id && jobInfoId == ability.mst_job_id;
        });
    }

    // ユーザーダンジョン情報取得
    public static DBRecord.trnUserDungeon getTrnUserDungeon(int dungeonInfoId)
    {
        // No null guard, so this needs trn_user_dungeon to be loaded.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_dungeon, (dungeon) => { return dungeonInfoId == dungeon.dungeon_info_id; });
    }
    public static DBRecord.trnUserDungeon getTrnUserDungeon_DataId(int dungeonDataId)
    {
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_dungeon, (dungeon) => { return dungeonDataId == dungeon.id; });
    }
    // ユーザー獲得情報取得
    public static DBRecord.trnUserPresent getTrnUserPresent_DataId(int presentDataId)
    {
        // No null guard on trn_user_present. Matches on row id.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_present, (present) => { return presentDataId == present.id; });
    }
    // ユーザーパーティメンバー取得
    public static IEnumerable<int> GetPartyMemberCharaIds()
    {
        // Only the first party row is read. An empty trn_user_party array throws here.
        DBRecord.trnUserParty userParty = WebApi.GI().trnUserTable.trn_user_party[0];
        return WebApiUtility.GetCharaDataIds(userParty);
    }
    public static IEnumerable<int> GetCharaDataIds(this DBRecord.trnUserParty userParty)
    {
        // An iterator, so the slots are read when the result is enumerated, not when it is called.
        // Only positive ids are yielded, in slot order: slots 12, 0 and 7 yield 12 then 7, and an
        // empty party yields nothing.
        if (0 < userParty.chara_data_id_0)
        {
            yield return userParty.chara_data_id_0;
        }
        if (0 < userParty.chara_data_id_1)
        {
            yield return userParty.chara_data_id_1;
        }
        if (0 < userParty.chara_data_id_2)
        {
            yield return userParty.chara_data_id_2;
        }
    }
    // ガチャ天井カウント取得
    public static DBRecord.trnUserGachaCount getTrnUserGachaCount(int gachaId)
    {
        if (WebApi.GI().trnUserTable.trn_user_gacha_count == null) return null;

        // Returns the counter row for the gacha, or null when the table is missing or holds no row
        // for it.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_gacha_count, (count) => gachaId == count.mst_gacha_id);
    }

    //ユーザーふれあい情報の取得
    public static DBRecord.trnUserFureai getTrnUserFureai(int charaInfoId)
    {
        // The null guard sits only here. The two-argument overload it calls has none, so calling
        // that overload directly needs trn_user_fureai to be loaded.
        if (WebApi.GI().trnUserTable.trn_user_fureai == null) return null;

        //コスチュームが装着されているかどうかで判定する
        int mstCostumeId = TrnUserDataUtility.getCharaCostumeId(charaInfoId);

        // The record is keyed by character and costume id together, so each costume has its own
        // row.
        return getTrnUserFureai(charaInfoId, mstCostumeId);
    }

    public static DBRecord.trnUserFureai getTrnUserFureai(int charaInfoId, int mstCostumeId)
    {
        // Costume id 0 matches rows stored with costume id 0. The lookup does not fall back to any
        // other costume row.
        return System.Array.Find(WebApi.GI().trnUserTable.trn_user_fureai, (fureai) => { return charaInfoId == fureai.mst_chara_id && mstCostumeId == fureai.mst_costume_id; });
    }

    //==============================================================================
    // 小ネタ：マスタデータ系
    //==============================================================================

    // マスターキャラクター情報取得
    public static DBRecord.mstChara getMstChara(int id)
    {
        // All the master lookups in this section scan their table from the start on each call and
        // return the first row with the id, or null.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_chara, (chara) => { return chara.id == id; });
    }
    // マスター装備情報取得
    public static DBRecord.mstEquip getMstEquip(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_equip, (equip) => { return equip.id == id; });
    }
    public static DBRecord.mstEquipFamily getMstEquipFamily(int familyId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_equip_family, (family) => { return family.id == familyId; });
    }
    public static DBRecord.mstSkill getMstSkill(int skillInfoId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_skill, (skill) => { return skill.id == skillInfoId; });
    }
    public static DBRecord.mstSkillEffect getMstSkillEffect(int skillEffectId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_skill_effect, (skillEffect) => { return skillEffect.id == skillEffectId; });
    }
    public static DBRecord.mstEquipRarity getMstEquipRarity(int rarityId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_equip_rarity, (rarity) => { return rarity.id == rarityId; });
    }
    // マスタージョブ情報取得
    public static DBRecord.mstJob getMstJob(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_job, (job) => { return job.id == id; });
    }
    // マスターストーリー情報取得
    public static DBRecord.mstStill getMstStill(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_still, (still) => { return still.id == id; });
    }

    public static DBRecord.mstStill getMstStill_Index(int index)
    {
        // No bounds check. The index is the position in mst_still, not the still id.
        return WebApi.GI().masterDataTable.mst_still[index];
    }

    public static DBRecord.mstStill getMstStill_Type(int number, int isHolo)
    {
        // Same pair of keys as getTrnUserStill_Type, applied to the master table.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_still, (still) => { return still.number == number && still.horo_flg == isHolo; });
    }

    public static DBRecord.mstStillChara[] getMstStillCharaArray(int mstStillId)
    {
        // Every chara row linked to the still, in table order. getMstStillCharaList returns only
        // the leading contiguous run, reduced to ids.
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_still_chara, (chara) => { return chara.mst_still_id == mstStillId; });
    }

    public static DBRecord.mstStillJob[] getMstStillJobArray(int mstStillId)
    {
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_still_job, (job) => { return job.mst_still_id == mstStillId; });
    }

    public static List<int> getMstStillJobList(int mstStillId)
    {
        List<int> ret = new List<int>();
        DBRecord.mstStillJob tmpStillJob = null;

        // Scans for the first row of the still, then collects from there only while rows keep the
        // same still id. This relies on each still's rows being contiguous: rows for the same
        // still after a gap are ignored. No match gives null, not an empty list.
        int mst_still_job_Num = WebApi.GI().masterDataTable.mst_still_job.Length;

        for (int i = 0; i < mst_still_job_Num; ++i)
        {
            if (mstStillId == WebApi.GI().masterDataTable.mst_still_job[i].mst_still_id)
            {
                tmpStillJob = WebApi.GI().masterDataTable.mst_still_job[i];
                break;
            }
        }

        if (tmpStillJob == null) return null;

        // IndexOf locates the row found by the loop above, giving the start of the run.
        int startIdx = System.Array.IndexOf(WebApi.GI().masterDataTable.mst_still_job, tmpStillJob);


        for (int i = 0; i < mst_still_job_Num - startIdx; ++i)
        {
            if (mstStillId == WebApi.GI().masterDataTable.mst_still_job[startIdx + i].mst_still_id)
            {
                // Each job id is reduced by one before it is stored. A run with mst_job_id 1 and 3
                // yields [0, 2].
                ret.Add(WebApi.GI().masterDataTable.mst_still_job[startIdx + i].mst_job_id - 1);
            }
            else
                break;
        }


        return ret;
    }

    public static DBRecord.mstStillJob getMstStillJob(int mstStillId)
    {
        // Only the first job row of the still. Use getMstStillJobArray or getMstStillJobList for
        // all of them.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_still_job, (stillJob) => { return mstStillId == stillJob.mst_still_id; });

    }

    public static DBRecord.mstStillChara getMstStillChara(int mstStillId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_still_chara, (stillChara) => { return mstStillId == stillChara.mst_still_id; });

    }

    public static List<int> getMstStillCharaList(int mstStillId)
    {
        List<int> ret = new List<int>();
        DBRecord.mstStillChara tmpStillChara = null;

        // Same contiguous-run scan as getMstStillJobList. It returns null when the still has no
        // rows, and it stops at the first row of a different still.
        int mst_still_chara_Num = WebApi.GI().masterDataTable.mst_still_chara.Length;

        for (int i = 0; i < mst_still_chara_Num; ++i)
        {
            if (mstStillId == WebApi.GI().masterDataTable.mst_still_chara[i].mst_still_id)
            {
                tmpStillChara = WebApi.GI().masterDataTable.mst_still_chara[i];
                break;
            }
        }

        if (tmpStillChara == null) return null;

        int startIdx = System.Array.IndexOf(WebApi.GI().masterDataTable.mst_still_chara, tmpStillChara);


        for (int i = 0; i < mst_still_chara_Num - startIdx; ++i)
        {
            if (mstStillId == WebApi.GI().masterDataTable.mst_still_chara[startIdx + i].mst_still_id)
            {
                // Chara ids are reduced by one: mst_chara_id 4 is stored as 3.
                ret.Add(WebApi.GI().masterDataTable.mst_still_chara[startIdx + i].mst_chara_id - 1);
            }
            else
                break;
        }


        return ret;
    }


    // マスターアイテム情報取得
    public static DBRecord.mstItem getMstItem(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_item, (item) => { return item.id == id; });
    }
    // マスターミッション情報取得
    public static DBRecord.mstMission getMstMission(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_mission, (mission) => { return mission.id == id; });
    }
    public static DBRecord.mstSetItem[] getMissionSetItemArray(int missionId)
    {
        // Set items are shared across tables and identified by table name plus record id. Only
        // rows tagged "mst_mission" for this mission are returned. The comparison is
        // case-sensitive.
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_set_item, (item) => item.table.Equals("mst_mission") && item.record_id == missionId);
    }
    // マスターアビリティー情報取得
    public static DBRecord.mstAbility getMstAbility(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_ability, (ability) => { return id == ability.id; });
    }
    public static DBRecord.mstAbilityRank getMstAbilityRank(int abilityRankId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_ability_rank, (abilityRank) => { return abilityRankId == abilityRank.id; });
    }
    public static DBRecord.mstAbilityRank[] getMstJobAbilityRank(int abilityId, int jobLevel)
    {
        // The comparison parses as (jobLevel > release_job_level) == false, so it keeps ranks
        // whose release_job_level is at or above jobLevel. For jobLevel 3 and ranks released at 2,
        // 3 and 5, the result holds the 3 and 5 ranks.
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_ability_rank, (abilityRank) => abilityId == abilityRank.mst_ability_id && jobLevel > abilityRank.release_job_level == false);
    }

    public static DBRecord.mstAbilityRank[] getMstJobAbilityRank(int jobInfoId)
    {
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_ability_rank, (abilityRank) =>
        {
            // Each rank is mapped to its ability to read the job, so every rank's ability must
            // exist in mst_ability or this throws.
            DBRecord.mstAbility mstAbility = getMstAbility(abilityRank.mst_ability_id);
            return mstAbility.mst_job_id == jobInfoId;
        });
    }

    public static DBRecord.mstJobNeedItem[] getMstJobNeedItemArray(int jobInfoId, int nextLevel)
    {
        // Items needed to raise the job to nextLevel. Both the job and the level must match, and
        // no match gives an empty array.
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_job_need_item, (needItem) => jobInfoId == needItem.mst_job_id && nextLevel == needItem.level);
    }

    // マスターダンジョン情報取得
    public static DBRecord.mstDungeon getMstDungeon(int dungeonInfoId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_dungeon, (dungeon) => { return dungeonInfoId == dungeon.id; });
    }

    // マスターワールド情報取得
    public static DBRecord.mstWorld getMstWorld(int worldInfoId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_world, (world) => { return worldInfoId == world.id; });
    }

    // mstDungeonの複製
    public static DBRecord.mstDungeon Clone(this DBRecord.mstDungeon mstDungeon)
    {
        // Builds a new row field by field, so edits to the copy leave the master row intact. Only
        // the fields named in this initializer are copied.
        var newMstDungeon = new DBRecord.mstDungeon
        {
            id = mstDungeon.id,
            world_info_id = mstDungeon.world_info_id,
            unlock_dungeon = mstDungeon.unlock_dungeon,
            name = mstDungeon.name,
            description = mstDungeon.description,
            cost = mstDungeon.cost,
            image_id = mstDungeon.image_id,
            start_text_id = mstDungeon.start_text_id,
            end_text_id = mstDungeon.end_text_id,
            reward_picture_id = mstDungeon.reward_picture_id,
            reward_data_type = mstDungeon.reward_data_type,
            reward_data_id = mstDungeon.reward_data_id,
            reward_data_num = mstDungeon.reward_data_num,
            type = mstDungeon.type,
            limit_time = mstDungeon.limit_time,
            action_count = mstDungeon.action_count,
            explore_time_first = mstDungeon.explore_time_first,
            explore_time = mstDungeon.explore_time,
            clear_rank_time1 = mstDungeon.clear_rank_time1,
            clear_rank_time2 = mstDungeon.clear_rank_time2,
            clear_rank_time3 = mstDungeon.clear_rank_time3,
            start_season = mstDungeon.start_season,
            end_season = mstDungeon.end_season,
            treasure_box_group_id = mstDungeon.treasure_box_group_id,
            enemy_group_id = mstDungeon.enemy_group_id,
            trap_unit_info_id = mstDungeon.trap_unit_info_id,
            trap_weight = mstDungeon.trap_weight,
            treasure_weight = mstDungeon.treasure_weight,
            battle_weight = mstDungeon.battle_weight,
            meet_weight = mstDungeon.meet_weight,
            nothing_weight = mstDungeon.nothing_weight,
            boss_id = mstDungeon.boss_id,
            valid_chara_info_id1 = mstDungeon.valid_chara_info_id1,
            valid_chara_info_id2 = mstDungeon.valid_chara_info_id2,
            valid_chara_info_id3 = mstDungeon.valid_chara_info_id3,
            valid_job_info_id1 = mstDungeon.valid_job_info_id1,
            valid_job_info_id2 = mstDungeon.valid_job_info_id2,
            valid_job_info_id3 = mstDungeon.valid_job_info_id3,
            not_continue_flg = mstDungeon.not_continue_flg,
            not_now_end_flg = mstDungeon.not_now_end_flg,
            once_day_flg = mstDungeon.once_day_flg,
        };
        return newMstDungeon;
    }

    //種別でワールドを取得します
    public static IEnumerable<DBRecord.mstWorld> FetchMstWorlds(string worldType)
    {
        // The type match ignores case and the result is ordered by sort_key. The query is
        // deferred, so the table is read when the result is enumerated.
        return WebApi.GI().masterDataTable.mst_world
            .Where(mstWorld => mstWorld.type.Equals(worldType, System.StringComparison.OrdinalIgnoreCase))
            .OrderBy(mstWorld => mstWorld.sort_key);
    }

    // マスターエネミー情報取得
    public static DBRecord.mstEnemy GetMstEnemy(long mstEnemyId)
    {
        // Compares against a long id. Gives null when no enemy matches.
        return WebApi.GI().masterDataTable.mst_enemy.FirstOrDefault(mstEnemy => mstEnemy.id == mstEnemyId);
    }

    // マスター消耗品情報取得（経験値ブースト用）
    public static int GetMstConsumablesExpUpRate()
    {
        var consumables = GetMstConsumables("exp_up");
        // When no exp_up row exists the rate is 0, so callers see no boost instead of an
        // exception.
        return consumables != null ? consumables.effect_rate : 0;
    }
    // マスター消耗品情報取得（レアドロップブースト用）
    public static int GetMstConsumablesRareDropRate()
    {
        var consumables = GetMstConsumables("rare_drop");
        // Same as above for rare_drop. A missing row gives a rate of 0.
        return consumables != null ? consumables.effect_rate : 0;
    }
    public static DBRecord.mstConsumables GetMstConsumables(string effectType)
    {
        // The effect type match is exact and case-sensitive. The first matching row wins.
        return WebApi.GI().masterDataTable.mst_consumables.FirstOrDefault(consumables => consumables.effect_type.Equals(effectType));
    }

    // マスターガチャ情報取得
    public static DBRecord.mstGacha getMstGacha(int gachaInfoId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_gacha, (gacha) => { return gacha.id == gachaInfoId; });
    }
    public static DBRecord.mstGachaType getMstGachaType(int gachaTypeId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_gacha_type, (gacha) => { return gacha.id == gachaTypeId; });
    }
    public static DBRecord.mstGachaElement[] getMstGachaElement_rarityId(int gachaRarityId)
    {
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_gacha_element, (element) => { return gachaRarityId == element.mst_gacha_rarity_id; });
    }
    public static DBRecord.mstGachaRarity[] getMstGachaRarity_typeId(int gachaTypeId)
    {
        // Rarities are grouped by their type field, which holds the gacha type id.
        return System.Array.FindAll(WebApi.GI().masterDataTable.mst_gacha_rarity, (rarity) => { return gachaTypeId == rarity.type; });
    }
    public static List<DBRecord.mstTreasureBox> getMstTreasureBoxList(int groupId)
    {
        List<DBRecord.mstTreasureBox> list = new List<DBRecord.mstTreasureBox>();

        DBRecord.mstTreasureBox tmpTreasureBox = null;

        // Same contiguous-run scan as the still lists. It expects the rows of a group to be
        // adjacent and returns null when the group has none.
        int mst_treasure_box_Num = WebApi.GI().masterDataTable.mst_treasure_box.Length;

        DBRecord.mstTreasureBox[] parameter = WebApi.GI().masterDataTable.mst_treasure_box;

        for (int i = 0; i < mst_treasure_box_Num; ++i)
        {
            if (groupId == parameter[i].group_id)
            {
                tmpTreasureBox = parameter[i];
                break;
            }
        }

        if (tmpTreasureBox == null) return null;

        int startIdx = System.Array.IndexOf(WebApi.GI().masterDataTable.mst_treasure_box, tmpTreasureBox);


        for (int i = 0; i < mst_treasure_box_Num - startIdx; ++i)
        {
            if (groupId == parameter[startIdx + i].group_id)
            {
                // The list holds the master rows themselves, not clones. Changes to them affect
                // the loaded table.
                list.Add(parameter[startIdx + i]);
            }
            else
                break;
        }


        return list;
    }
    // マスターバージョン情報
    public static DBRecord.mstResourceVersion getMstResourceVersion_type(int type)
    {
        // Gives the first row of the type, whatever its target id.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_resource_version, obj => obj.type == type);
    }
    public static DBRecord.mstResourceVersion getMstResourceVersion_typeAndTarget(int type, int target)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_resource_version, obj => obj.type == type && obj.target_id == target);
    }
    // マスターログイン報酬情報
    public static DBRecord.mstLoginReward getMstLoginReward(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_login_reward, loginReward => id == loginReward.id);
    }

    /// プレイヤーランク情報から、ランク名を取得する
    public static string getMstRankName(int playerRank)
    {
        // Rank n is read from index n-1, which assumes mst_rank is ordered by rank starting at 1.
        // An out-of-range rank falls back to 1, so 0 or Length+1 both return the first row's name.
        var rankList = WebApi.GI().masterDataTable.mst_rank;
        // 不正値を弾く処理を一応入れておく
        if (playerRank <= 0 || rankList.Length < playerRank)
        {
            // 1固定返す
            playerRank = 1;
        }
        return rankList[playerRank - 1].name;
    }

    // 通信エラーコード情報
    public static DBRecord.mstErrorCode getMstErrorCode(int errorCode)
    {
        // Guards the whole master table as well, so an error code can be looked up before master
        // data is loaded. In that case the result is null and callers fall back to the
        // unknown-code text.
        if (WebApi.GI().masterDataTable == null || WebApi.GI().masterDataTable.mst_error_code == null) return null;

        return System.Array.Find(WebApi.GI().masterDataTable.mst_error_code, (mstError) => { return mstError.error_id == errorCode; });
    }

    // マスター商品情報取得
    public static DBRecord.mstProduct getMstProduct_InfoId(int id)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_product, (obj) => id == obj.id);
    }

    // マスター商品情報取得
    public static DBRecord.mstProduct getMstProduct_ProductId(string productId)
    {
        // The product id match is exact and case-sensitive.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_product, (obj) => productId.Equals(obj.product_id));
    }

    // マスター商品情報取得（詳細付き）
    public static DBRecord.mstProductExtra getMstProductExtra(int mstProductId)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_product_extra, (obj) => obj.id == mstProductId);
    }

    // マスターコスチューム情報取得
    public static DBRecord.mstCostume getMstCostume(int charaInfoId, int costumeId)
    {
        // costumeId here is the per-character costume number, not the row id that the overload
        // below takes.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_costume, (costume) => { return charaInfoId == costume.mst_chara_id && costumeId == costume.costume_id; });
    }
    public static DBRecord.mstCostume getMstCostume(int mstCostumeId)
    {
        if (WebApi.GI().masterDataTable.mst_costume == null) return null;

        return System.Array.Find(WebApi.GI().masterDataTable.mst_costume, (costume) => { return mstCostumeId == costume.id; });
    }

    // マスターふれあいレベル情報取得
    public static DBRecord.mstFureaiLevel getMstFureaiLevel(int level, int costumeId = 0)
    {
        // A call without costumeId reads the level row stored with costume id 0.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_fureai_level, (fureaiLv) => { return level == fureaiLv.level && costumeId == fureaiLv.mst_costume_id; });
    }

    // mstValueSetting 情報の取得
    public static DBRecord.mstValueSetting getMstValueSetting(string name)
    {
        return System.Array.Find(WebApi.GI().masterDataTable.mst_value_setting, (valueSetting) => valueSetting.name.Equals(name));
    }

    // マスターガチャ制限情報
    public static DBRecord.mstGachaLimited getMstGachaLimited(int gachaInfoId)
    {
        if (WebApi.GI().masterDataTable.mst_gacha_limited == null) return null;

        return System.Array.Find(WebApi.GI().masterDataTable.mst_gacha_limited, (limited) => { return gachaInfoId == limited.mst_gacha_id; });
    }

    // mst_header_text 情報の取得
    // 開始終了日時を確認して、表示テキスト一覧を返す
    public static List<DBRecord.mstHeaderText> getMstHeaderTextList(int pageNo)
    {
        List<DBRecord.mstHeaderText> list = new List<DBRecord.mstHeaderText>();

        // Builds the header texts for one page. Priority 1 rows are always shown. Other rows are
        // shown only while the server time lies inside their inclusive start and end window.
        int headerTextNum = WebApi.GI().masterDataTable.mst_header_text.Length;

        DBRecord.mstHeaderText[] currentTexts = WebApi.GI().masterDataTable.mst_header_text;

        for (int i = 0; i < headerTextNum; ++i)
        {
            if (pageNo == currentTexts[i].page_no)
            {
                if (1 == currentTexts[i].priority)
                {
                    // 優先度が1は無条件表示
                    list.Add(currentTexts[i]);
                }
                else if (1 != currentTexts[i].priority)
                {
                    // 0000-00-00 00:00:00ならスキップ
                    if ("0000-00-00 00:00:00" == currentTexts[i].end_datetime)
                    {
                        // A row whose end time is the all-zero date text is never shown unless its
                        // priority is 1.
                        continue;
                    }
                    // 現在時間と開始終了日時チェック
                    DateTime start = DateTime.Parse(currentTexts[i].start_datetime);
                    // DateTime.Parse throws on text it cannot read, unlike the TryParse used by
                    // GetValueSetting.
                    DateTime end = DateTime.Parse(currentTexts[i].end_datetime);

                    // サーバタイム取得
                    DateTime now = WebApi.GI().nowSyncTimeServer;
                    // Both ends are inclusive, and the clock is the server-synchronised time
                    // rather than the device clock.
                    if (start <= now && end >= now)
                    {
                        list.Add(currentTexts[i]);
                    }
                }
            }
        }
        // 表示優先度の高い順にソートする
        list.Sort((a, b) => b.priority - a.priority);

        return list;
    }

    public static DBRecord.mstExp getMstExp(int level)
    {
        // The level is matched against the row id, so mst_exp rows are keyed by level.
        return System.Array.Find(WebApi.GI().masterDataTable.mst_exp, exp => level == exp.id);
    }

    /// <summary> WebApiUtility の値設定キーから、設定値を取得する </summary>
    /// <param name="keyType"> WebApiUtility の値設定キー </param>
    public static int GetValueSettingInt(WebApiUtility.ValueSettingKey keyType)
    {
        // Indexed by the enum's numeric value, so this array must stay in the same order as
        // ValueSettingKey. UseGemNumContinue is 0, UseGemNumExpUp is 1 and UseGemNumNowEnd is 2.
        string[] keyNames =
        {
            "dungeon_use_gem_num_continue",
            "dungeon_use_gem_num_exp_up",
            "dungeon_use_gem_num_now_end",
        };

        // Key名取得
        var keyName = keyNames[(int)keyType];

        // Valueを取得して、Int変換してみる
        var valueSetting = WebApiUtility.GetValueSetting(keyName);
        int intValue;
        // Convert.ToString turns a null setting into an empty string, which fails TryParse. A
        // missing, inactive or non-numeric value therefore falls through to the defaults below.
        if (Int32.TryParse(Convert.ToString(valueSetting), out intValue)) return intValue;

        // マスタから設定できなかったらデフォ値を返却
        switch (keyType)
        {
            case WebApiUtility.ValueSettingKey.UseGemNumContinue:
                return DUNGEON_USE_GEM_NUM_CONTINUE;
            case WebApiUtility.ValueSettingKey.UseGemNumNowEnd:
                return DUNGEON_USE_GEM_NUM_NOW_END;
            case WebApiUtility.ValueSettingKey.UseGemNumExpUp:
                return DUNGEON_USE_GEM_NUM_EXP_UP;
            // Reached only by a key value outside the three listed members.
            default:
                return 0;
        }
    }

    // mst_value_setting 情報の取得
    // 開始終了日時を確認して値を返す
    public static object GetValueSetting(string keyName)
    {
        if (WebApi.GI().masterDataTable.mst_value_setting == null) return null;

        // Newest rows first, by descending id. When active windows overlap, the highest id wins:
        // with ids 5 and 9 both active, the value of 9 is returned.
        List<DBRecord.mstValueSetting> valueSettingList = WebApi.GI().masterDataTable.mst_value_setting
            .Where(setting => setting.name.Equals(keyName))
            .OrderByDescending(setting => setting.id)
            .ToList();

        // No row with the name gives null, as do a missing table and a name with no active window.
        if (!valueSettingList.Any()) return null;

        // サーバタイム取得
        DateTime now = WebApi.GI().nowSyncTimeServer;

        foreach (var valueSetting in valueSettingList)
        {
            // 日時に変換できない設定はスキップする
            DateTime startTime;
            // A row with an unreadable start or end time is skipped, not treated as open-ended,
            // and the search moves on to the next older row.
            if (!DateTime.TryParse(valueSetting.start_time, out startTime)) continue;
            DateTime endTime;
            if (!DateTime.TryParse(valueSetting.end_time, out endTime)) continue;

            // Both ends are inclusive. The first active row in id-descending order is returned as
            // its raw value object.
            if (startTime <= now && now <= endTime)
            {
                return valueSetting.value;
            }
        }

        return null;
    }

    /// <summary>
    /// 指定の日付のからの経過日数、時間を返す。
    /// </summary>
    /// <param name="lastLoginTime">最終ログイン日時</param>
    /// <param name="now">現在の時刻</param>
    public static string GetTimeSpan(string lastLoginTime, DateTime now)
    {
        DateTime dt;
        if (!DateTime.TryParse(lastLoginTime, out dt))
        {
            // An unreadable date still gives a display string, with "-" in place of the count.
            return "-" + ConstantMessage.BeforeDate; // 取得できなかった場合は仕方ないので、日付データなしとする。
        }

        // The count is truncated: 30 hours gives TotalDays 1.25, shown as 1 day. 90 minutes gives
        // 1 hour. 20 minutes gives LoggedIn.
        TimeSpan ts = now - dt;

        if (1.0 <= ts.TotalDays) // 1日以上の場合は日付表記
        {
            return ((int)ts.TotalDays) + ConstantMessage.BeforeDate;
        }
        // A login time in the future gives a negative span, which also lands here and reads as
        // LoggedIn.
        if (ts.TotalHours < 1.0) // 1日未満でも1時間未満の場合は「ログイン中」と返す
        {
            return ConstantMessage.LoggedIn;
        }
        //  1日未満の場合は経過時間表記
        return ((int)ts.TotalHours) + ConstantMessage.BeforeTime;
    }

    /// <summary> 現在APIの接続先がレビュー環境かどうかのチェック </summary>
    /// <returns> true:レビュー環境 </returns>
    public static bool IsConnectReviewEnvironment()
    {
        // The environment is recognised only by exact, case-sensitive equality of the URL roots.
        string currentUrlRoot = Config.GI().getUrlRoot();                                   // 現在接続先
        string reviewEnvironmentUrlRoot = AppInit.getUrlRoot(AppInit.ServerType.REVIEW);    // レビュー環境接続先
        // レビュー環境なら true を返す
        if (currentUrlRoot.Equals(reviewEnvironmentUrlRoot)) { return true; }
        return false;
    }

    /// <summary> 現在APIの接続先が本番環境かどうかのチェック </summary>
    /// <returns> true:本番環境 </returns>
    public static bool IsConnectReleaseEnvironment()
    {
        // Only the four listed server types can count as release, and even they return false when
        // the URL root is the review one. Every other type returns false at once.
        switch (Config.GI().getServerType())
        {
            case AppInit.ServerType.STAGING_FEATURE:
            case AppInit.ServerType.MASTER:
            case AppInit.ServerType.STAGING:
            case AppInit.ServerType.RELEASE:
                if (IsConnectReviewEnvironment()) { return false; }
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// API呼び出し時の結果を判断する
    /// </summary>
    /// <returns>
    /// False: 正常に終了.
    /// True: エラーが発生.
    /// </returns>
    /// <param name="errorCode">API呼び出し結果.</param>
    public static bool CheckApiResultError(int errorCode)
    {
        // 正常終了のとき
        if (errorCode == 0 || errorCode == 20000) return false;

        // エラー時の処理

        var errorCategories = new Dictionary<string, ConnectionErrorPopup.ButtonCallback>
        {
            { WebApi.ERROR_CATEGORY_ERROR, () => { } },
            { WebApi.ERROR_CATEGORY_REBOOT, WebApi.BackToTitle },
            { WebApi.ERROR_CATEGORY_RECONNECT, WebApi.BackToTitle },
            { WebApi.ERROR_CATEGORY_LOCK, null },
            { WebApi.ERROR_CATEGORY_APP_VERSION, () => { } },
            { WebApi.ERROR_CATEGORY_SESSION, WebApi.BackToTitle },
            {WebApi.ERROR_CATEGORY_MAINTENANCE, () => {
                // メンテナンス画面へ
                MonoSingleton<SceneManager>.instance.moveScene("Maintenance");
            } }
        };

        
        // A code found in mst_error_code has its category resolved through checkErrorCategory,
        // using the keys of the map above. The fallback callback covers categories not in the map
        // and opens the dialog with BackToTitle. The second callback looks up the action for a
        // known category. LOCK maps to a null action, and ERROR and APP_VERSION map to actions
        // that do nothing.
        var mstErrorCode = WebApiUtility.getMstErrorCode(errorCode);
        if (mstErrorCode != null)
        {
			// エラーコードのカテゴリを取得し、それぞれに対応する動作を付与
			string[] categories = errorCategories.Keys.ToArray();
            WebApi.checkErrorCategory(mstErrorCode, categories,  
                () => {
					// エラーコードで未定義動作の場合はタイトルへ戻す
					WebApiUtility.ShowErrorDialog(errorCode, WebApi.BackToTitle);
				},
                (int errorId, string category) => {
					// 各エラーコードにある処理を実行
					WebApiUtility.ShowErrorDialog(errorId, errorCategories[category]);
				});
        }
        else {
            // A code missing from the master table, including the case where master data is not
            // loaded, opens the dialog with the unknown-code text and returns to title.
            WebApiUtility.ShowErrorDialog(errorCode, WebApi.BackToTitle);
        }

        // Every non-success code returns true, whichever dialog path was taken.
        return true;
    }

    public static void ShowErrorDialog(int errorCode, ConnectionErrorPopup.ButtonCallback action, string appendMessage = null)
    {
        var mstErrorCode = WebApiUtility.getMstErrorCode(errorCode);
        if (mstErrorCode == null)
        {
            // The unknown-code message has the numeric code appended to its body, so the user can
            // quote it.
            WebApiUtility.ShowErrorDialog("通信エラー：不明なエラーコード", "通信エラー：不明なエラーコード" + errorCode, action, appendMessage);
        }
        else
        {
            WebApiUtility.ShowErrorDialog(mstErrorCode.title, mstErrorCode.text, action, appendMessage);
        }
    }

    public static void ShowErrorDialog(string title, string text, ConnectionErrorPopup.ButtonCallback action, string appendMessage = null)
    {
        // Each call loads and instantiates a new popup from Resources and then passes it the
        // title, text, button action and optional extra message.
        var prefab = Resources.Load("Prefabs/General/Canvas_ErrorPopup");
        var popupInstance = UnityEngine.Object.Instantiate(prefab) as GameObject;
        popupInstance.GetComponent<ConnectionErrorPopup>().setPopupParam(
            title, text, action, appendMessage);
    }

    /// <summary> エラーダイアログ表示中フラグ </summary>
    public static bool IsOpenErrorDialog()
    {
        // Instantiate names the copy with a "(Clone)" suffix, and the leading slash restricts the
        // search to root objects. This detects popups from ShowErrorDialog only while they stay at
        // the scene root under that name.
        var connectionErrorPopup = GameObject.Find("/Canvas_ErrorPopup(Clone)");
        if (connectionErrorPopup != null)
        {
            return true;
        }
        return false;
    }

    //==============================================================================
    // アセットバンドル
    //==============================================================================
    /// <summary> DL済みアセットバンドルの版のCRC（キャッシュにある版の識別値）。DLしたことがなければ crc のまま </summary>
    public static uint getBundleHashCode(string baseUrl, uint crc, string path)
    {
        // The key is the bundle CRC key prefix plus baseUrl plus path. The uint is stored through
        // an int cast and cast back, which keeps the bit pattern, so a CRC of 3000000000 is saved
        // as a negative int and read back unchanged.
        return (uint)PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_BUNDLE_CRC + baseUrl + path, (int)crc);
    }
}
