/*
 * Shows a popup describing one displayed still. showDetail maps a display slot from 0 to 9 to a
 * user still record. It then fills the texture, title, target character names, usage count, target
 * job markers and effect text from the still's master data. The change button toggles a mask over
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoryFormDetailController : MonoBehaviour
{
    [SerializeField]
    private PopupController m_controller = null;

    [SerializeField]
    private Image m_stillImage = null;

    [SerializeField]
    private RawImage m_stillTexture = null;

    [SerializeField]
    private Text m_title = null;

    [SerializeField]
    private Text m_targetCharacters = null;

    [SerializeField]
    private GameObject[] m_targetJobs = null;

    [SerializeField]
    private Text m_description = null;

    [SerializeField]
    private GameObject m_mask = null;

    [SerializeField]
    private Text m_limitNumber = null;

    public void showDetail(int index)
    {
        // Slots outside 0 to 9 give id 0. When no record is found, the method returns before any
        // sound or popup change.
        DBRecord.trnUserStill still = WebApiUtility.getTrnUserStill_DataId(getUserStillDataId(index));
        if (still == null)
        {
            return;
        }

        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // Markers from a previously shown still are hidden first, because the loop below only
        // turns markers on.
        popupInit();

        m_mask.SetActive(false);
        m_controller.gameObject.SetActive(true);

        DBRecord.mstStill mstStill = WebApiUtility.getMstStill(still.mst_still_id);

        AssetBundleUtility.setStillTexture(m_stillTexture, mstStill, true);

        m_title.text = mstStill.name;

        // 対象キャラ名取得

        m_targetCharacters.text = getStillEffectCharaNames(mstStill.id);
        // Shows the current count over the master maximum; for example, limit_num 2 and limit_max
        // 5 show 2/5.
        m_limitNumber.text = string.Format("{0}/{1}", still.limit_num, mstStill.limit_max);

        int[] jobIds = getStillEffectJobIds(mstStill.id);

        foreach (int jobId in jobIds)
        {
            // Job ids are 1-based, so job id 1 lights m_targetJobs[0].
            index = jobId - 1;
            m_targetJobs[index].SetActive(true);
        }

        m_description.text = TrnUserDataUtility.ConvertStillEffectText(still, mstStill);
    }

    private void popupInit()
    {
        foreach (var target in m_targetJobs)
        {
            target.SetActive(false);
        }
        m_mask.SetActive(false);
    }

    public void OnpressChangeButton()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        if(m_mask.activeSelf)
        {
            m_mask.SetActive(false);
        }
        else
        {
            m_mask.SetActive(true);
        }
    }

    /// <summary>
    /// メモリアを展示しているDBキーを取得.
    /// </summary>
    /// <returns>The user still data identifier.</returns>
    private int getUserStillDataId(int index)
    {
        switch (index)
        {
            case 0:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id0;
            case 1:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id1;
            case 2:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id2;
            case 3:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id3;
            case 4:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id4;
            case 5:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id5;
            case 6:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id6;
            case 7:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id7;
            case 8:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id8;
            case 9:
                return WebApi.GI().trnUserTable.trn_user_still_set[0].trn_user_still_id9;
        }

        // Unknown indices return 0, which showDetail then treats as a missing still.
        return 0;
    }


    /// <summary>
    /// 効果があるキャラクター名.
    /// </summary>
    /// <returns>The still effect chara name.</returns>
    /// <param name="mstStillId">Mst still identifier.</param>
    private string getStillEffectCharaNames(int mstStillId)
    {
        string charNames = string.Empty;

        DBRecord.mstStillChara[] mstStillCharas = WebApiUtility.getMstStillCharaArray(mstStillId);

        int count = mstStillCharas.Length;

        for (int i = 0; i < count; ++i)
        {
            DBRecord.mstChara mstChara = WebApiUtility.getMstChara(mstStillCharas[i].mst_chara_id);
            charNames += mstChara.name;
            // Names are joined with ", " and no trailing separator. For example, three characters
            // give "A, B, C", and an empty array gives an empty string.
            if (i + 1 < count)
            {
                charNames += ", ";
            }
        }

        return charNames;
    }

    /// <summary>
    /// 効果があるジョブ.
    /// </summary>
    /// <returns>The still effect job identifier.</returns>
    /// <param name="mstStillId">Mst still identifier.</param>
    private int[] getStillEffectJobIds(int mstStillId)
    {
        DBRecord.mstStillJob[] mstStillJobs = WebApiUtility.getMstStillJobArray(mstStillId);
        int count = mstStillJobs.Length;

        int[] jobIds = new int[count];

        for (int i = 0; i < count; ++i)
        {
            DBRecord.mstJob mstJob = WebApiUtility.getMstJob(mstStillJobs[i].mst_job_id);
            // Ids are returned in the order the master array lists them.
            jobIds[i] = mstStillJobs[i].mst_job_id;
        }

        return jobIds;

    }



}
