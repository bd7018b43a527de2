/*
 * Fills the level-up confirmation popup with the items needed to raise the focused job by one
 * level. It shows the same large job icon twice, labelled with the current level and the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using DBRecord;

public class JobChangeLevelupConfirm : MonoBehaviour
{
    [SerializeField]
    Text[] m_itemTexts;

    [SerializeField]
    RawImage m_currentJobImage;

    [SerializeField]
    RawImage m_afterJobImage;

    public void setLevelupConfirm(int charaInfoId, int jobInfoId)
    {
        trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        trnUserJob trnUserJob = WebApiUtility.getTrnUserJob_InfoId(jobInfoId, trnUserChara.id);

        // Needs are looked up for the next level. For example, a job at Lv.3 shows the items
        // listed for level 4.
        mstJobNeedItem[] needItemArray = WebApiUtility.getMstJobNeedItemArray(trnUserJob.job_info_id, trnUserJob.job_level + 1);
        // Bounded by both arrays, so needs beyond the number of text slots are not shown.
        for (int i = 0; i < needItemArray.Length && i < m_itemTexts.Length; ++i)
        {
            DBRecord.mstItem item = WebApiUtility.getMstItem(needItemArray[i].mst_item_id);

            m_itemTexts[i].text = item.name;
            m_itemTexts[i].transform.FindChild("Count").GetComponent<Text>().text = string.Format("×{0}個", needItemArray[i].item_num);
            m_itemTexts[i].gameObject.SetActive(true);
        }

        // The icon path is built from the job id, for example job 2 loads
        // "new/Icon/Job_pvr/job_icon_2_b" from Resources.
        Texture jobLargeTexture = Resources.Load<Texture>(string.Format("new/Icon/Job_pvr/job_icon_{0}_b", trnUserJob.job_info_id));
        m_currentJobImage.texture = m_afterJobImage.texture = jobLargeTexture;
        m_currentJobImage.transform.FindChild("Level").GetComponent<Text>().text = "Lv." + trnUserJob.job_level;
        m_afterJobImage.transform.FindChild("Level").GetComponent<Text>().text = "Lv." + (trnUserJob.job_level + 1);

        // Hides slots left over from an earlier, longer list; when there are at least as many
        // needs as slots, this loop does not run.
        for (int i = needItemArray.Length; i < m_itemTexts.Length; ++i)
        {
            m_itemTexts[i].gameObject.SetActive(false);
        }
    }
}
