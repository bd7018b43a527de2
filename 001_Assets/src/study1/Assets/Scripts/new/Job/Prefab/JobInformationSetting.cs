/*
 * Refreshes the information panel for a character and job: the name with its level, whether the
 * level-up button works, the job type icon and the parameter panel. The scroll control calls it on
 * each focus change, and the popup control calls it after a level-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobInformationSetting : MonoBehaviour
{
    [SerializeField]
    Text m_name;

    [SerializeField]
    Image m_jobIcon;

    [SerializeField]
    JobParameterSetting m_parameter;

    [SerializeField]
    Button m_jobLevelUpButton;

    // Use this for initialization
    void Start()
    {
    }

    public void OnChangeFocus(int charaInfoId,int jobInfoId)
    {
        DBRecord.mstJob mstJob = WebApiUtility.getMstJob(jobInfoId);
        DBRecord.trnUserChara  trnUserChara = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        DBRecord.trnUserJob trnUserJob = WebApiUtility.getTrnUserJob_InfoId(mstJob.id, trnUserChara.id);
        // A job with no user record shows as level 0.
        int jobLevel = trnUserJob != null ? trnUserJob.job_level : 0;

        // Shows, for example, the job name followed by " Lv.3".
        m_name.text = string.Format("{0} Lv.{1}", mstJob.name, jobLevel);

        bool isUnlock = null != WebApiUtility.getTrnUserJobUnlock(jobInfoId);

        // Level-up is allowed only for an unlocked job below its maximum level.
        m_jobLevelUpButton.interactable = (jobLevel != mstJob.max_level && isUnlock);

        string fullJobIconPath = null;
        if (mstJob != null)
        {
            // The icon path comes from the job id and is loaded as a Sprite from Resources.
            fullJobIconPath = TrnUserDataUtility.generateJobTypeIconPath(mstJob.id);
        }
        m_jobIcon.sprite = Resources.Load<Sprite>(fullJobIconPath);

        // The parameter panel gets the same ids, so it shows the same character and job.
        m_parameter.SetParameter(charaInfoId,jobInfoId);
    }
}
