/*
 * Fills the needed-items popup for the focused job's next level, one JobLevelUpItem cell per need,
 * hiding unused cells. It disables the OK button when any shown item is short.
 */
using UnityEngine;
using DBRecord;
using UnityEngine.UI;

public class JobLevelUpItemControl : MonoBehaviour
{
    [SerializeField]
    JobLevelUpItem[] m_jobLevelUpItems;

    [SerializeField]
    Button m_button;

    public void setLevelUpItem(int charaInfoId, int jobInfoId)
    {
        DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        DBRecord.trnUserJob trnUserJob = WebApiUtility.getTrnUserJob_InfoId(jobInfoId, trnUserChara.id);

        mstJobNeedItem[] needItemArray = WebApiUtility.getMstJobNeedItemArray(trnUserJob.job_info_id, trnUserJob.job_level + 1);
        // Reset on every call, so a button disabled by an earlier shortage is enabled again when
        // nothing is short now.
        m_button.interactable = true;
        for (int i = 0; i < needItemArray.Length && i < m_jobLevelUpItems.Length; ++i)
        {
            m_jobLevelUpItems[i].gameObject.SetActive(true);
            // Needs beyond the number of cells are neither shown nor checked for shortage.
            if (m_jobLevelUpItems[i].setNeedItemData(needItemArray[i]))
            {
                m_button.interactable = false;
            }
        }

        // Hides cells left over from a longer list. It does not run when the needs fill every
        // cell.
        for (int i = needItemArray.Length; i < m_jobLevelUpItems.Length; ++i)
        {
            m_jobLevelUpItems[i].gameObject.SetActive(false);
        }
    }
}
