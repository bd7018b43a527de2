/*
 * Fills the level-up result popup by comparing the ability list saved before the request with the
 * one read now. It shows the job icon with the new level. If the list grew, it shows the first
 * ability whose master ability is new. If any ability changed rank, it shows the first such
 * ability before and after. Both comparisons match abilities by the master ability id behind each
 * rank record.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DBRecord;

public class JobLevelupResult : MonoBehaviour
{
    [SerializeField]
    RawImage m_newLevelJobImage;

    [SerializeField]
    GameObject m_newAbility;

    [SerializeField]
    GameObject m_RankupAbility;

    public void setResult(int charaInfoId, int jobInfoId,ref DBRecord.trnUserAbility[] oldAbility)
    {
        DBRecord.trnUserAbility[] newAbility = WebApiUtility.getTrnUserJobAbilityArray(charaInfoId, jobInfoId);

        DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        DBRecord.trnUserJob trnUserJob = WebApiUtility.getTrnUserJob_InfoId(jobInfoId, trnUserChara.id);

        //set new level image
        m_newLevelJobImage.texture = Resources.Load<Texture>(string.Format("new/Icon/Job_pvr/job_icon_{0}_b", trnUserJob.job_info_id));
        // Reads the level after the request, so it shows the new level.
        m_newLevelJobImage.transform.FindChild("Level").GetComponent<Text>().text = "Lv." + trnUserJob.job_level;

        // A new ability is looked for only when the list grew; a same-length list shows no new
        // ability even if contents changed.
        bool existNewAbility = oldAbility.Length < newAbility.Length;
        if (existNewAbility)
        {
            DBRecord.trnUserAbility levelUpAbility = extractNewAbility(ref oldAbility, ref newAbility);
            DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(levelUpAbility.mst_ability_rank_id);

            m_newAbility.transform.FindChild("Ability").GetComponent<JobAbilityCellControl>().setParameter(rank, 0);
        }
        // Hidden whenever the list did not grow, so a panel left from an earlier result does not
        // linger.
        m_newAbility.SetActive(existNewAbility);

        //set rankup up information
        DBRecord.trnUserAbility[] beforeAndAfter = checkRankupAbility(ref oldAbility,ref newAbility);
        if (beforeAndAfter != null)
        {
            DBRecord.mstAbilityRank oldRank = WebApiUtility.getMstAbilityRank(beforeAndAfter[0].mst_ability_rank_id);
            DBRecord.mstAbilityRank newRank = WebApiUtility.getMstAbilityRank(beforeAndAfter[1].mst_ability_rank_id);

            m_RankupAbility.transform.FindChild("OldAbility").GetComponent<JobAbilityCellControl>().setParameter(oldRank, 0);
            m_RankupAbility.transform.FindChild("NewAbility").GetComponent<JobAbilityCellControl>().setParameter(newRank, 0);
        }
        // Shown only when checkRankupAbility found a pair.
        m_RankupAbility.SetActive(null != beforeAndAfter);
    }

    /// <summary>
    /// Returns a two-element array of the old record and its new counterpart for the first old
    /// ability whose master ability is in the new list with a different rank, or null if none.
    /// </summary>
    public DBRecord.trnUserAbility[] checkRankupAbility(ref DBRecord.trnUserAbility[] oldAbilities, ref DBRecord.trnUserAbility[] newAbilities)
    {
        DBRecord.trnUserAbility[] trnUserAbilities = null;
        // The rank list is built in the same order as newAbilities, so an index found in it also
        // indexes newAbilities.
        List<DBRecord.mstAbilityRank> mstNewAbilityRanks = new List<mstAbilityRank>();
        foreach (DBRecord.trnUserAbility newAbility in newAbilities)
        {
            DBRecord.mstAbilityRank tmpNewRank = WebApiUtility.getMstAbilityRank(newAbility.mst_ability_rank_id);
            mstNewAbilityRanks.Add(tmpNewRank);
        }
        foreach (DBRecord.trnUserAbility trnOldAbility in oldAbilities)
        {
            DBRecord.mstAbilityRank oldRank = WebApiUtility.getMstAbilityRank(trnOldAbility.mst_ability_rank_id);
            int index = mstNewAbilityRanks.FindIndex((DBRecord.mstAbilityRank rank) =>
            {
                // Same ability with a different rank; an unchanged rank does not match.
                return (oldRank.mst_ability_id == rank.mst_ability_id && oldRank.rank != rank.rank);
            });
            if (-1 < index)
            {
                trnUserAbilities = new DBRecord.trnUserAbility[2];
                trnUserAbilities[0] = trnOldAbility;
                trnUserAbilities[1] = newAbilities[index];
                // Stops at the first pair in old-list order; later rank changes are not reported.
                break;
            }
        }

        return trnUserAbilities;
    }

    /// <summary>
    /// Returns the first new record whose master ability id appears nowhere in the old list, or
    /// null when every one was already there.
    /// </summary>
    public DBRecord.trnUserAbility extractNewAbility(ref DBRecord.trnUserAbility[] oldAbilities, ref DBRecord.trnUserAbility[] newAbilities)
    {
        DBRecord.trnUserAbility newAbility = null;
        for (int i = 0; i < newAbilities.Length; ++i)
        {
            DBRecord.trnUserAbility candidate = newAbilities[i];
            DBRecord.mstAbilityRank candidateRank = WebApiUtility.getMstAbilityRank(candidate.mst_ability_rank_id);
            // Rank records for the old list are looked up again for each candidate.
            int index = System.Array.FindIndex(oldAbilities, (DBRecord.trnUserAbility ability) =>
            {
                return WebApiUtility.getMstAbilityRank(ability.mst_ability_rank_id).mst_ability_id == candidateRank.mst_ability_id;
            });

            if (index == -1)
            {
                newAbility = candidate;
                break;
            }
        }

        return newAbility;
    }
}
