/*
 * Shows the detail panel for one still. SetStill activates the panel and its popup, then fills in
 * the image, name, limit-break count, target members, effect text and job icons from master and
 * user data. Tapping the scroll button toggles the status mask, and SetStill hides the mask again
 * each time it is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class StillDetailViewer:MonoBehaviour
{
    [SerializeField]
    private PopupController m_popupController;      //  ポップアップコントローラ

    [SerializeField]
    private ScrollUiButton m_button;                //  スクロール可能なボタン

    [SerializeField]
    private RawImage m_stillImage;                  //  元教：イマジなりくじ画像

    [SerializeField]
    private Text m_stillName;                       //  元教：名前

    [SerializeField]
    private GameObject m_statusMask;                //  マスクの状態

    [SerializeField]
    private Text m_limitBreakNum;                   //  限界突破数テキスト

    [SerializeField]
    private Text m_targetMemberNames;               //  対象キャラ名テキスト

    [SerializeField]
    private RawImage[] m_targetJobIconArray;        //  対象キャラのアイコン（配列）

    [SerializeField]
    private Text m_skillDescription;                //  イマジの効果

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // The listener is added once, in Start, and toggles the mask on every tap.
        m_button.onClick.AddListener(()=>
        {
            m_statusMask.SetActive(!m_statusMask.activeSelf);
        });
    }

    /// <summary>
    /// 元教のセット
    /// </summary>
    /// <param name="mstStillId">元教ID</param>
    public void SetStill(int mstStillId)
    {
        gameObject.SetActive(true);
        m_popupController.gameObject.SetActive(true);
        m_statusMask.SetActive(false);

        //技の情報をマスタから取得する
        var mstStill = WebApiUtility.getMstStill(mstStillId);

        //技の情報をユーザーデータから取得する
        var trnStill = WebApiUtility.getTrnUserStill_number(mstStill.number);

        //技の限界突破数を取得する
        int limitBreakNum = 0;
        // A still the user does not own has no user record, so its count shows as 0. For example,
        // 0 against a limit_max of 4 shows "0/4".
        if (trnStill != null)
        {
            limitBreakNum = trnStill.limit_num;
        }

        //技の画像をセットする
        m_stillImage.enabled = false;
        AssetBundleUtility.setStillTexture(m_stillImage, mstStill, isShrink: true);

        //技の名前をセットする
        m_stillName.text = mstStill.name;

        //技の限界突破数をセットする
        m_limitBreakNum.text = string.Format("{0}/{1}", limitBreakNum, mstStill.limit_max);

        //対象キャラをセットする
        m_targetMemberNames.text = TrnUserDataUtility.GenerateStillSkillTargetMembers(mstStill.id);

        //スキル効果をセットする
        m_skillDescription.text = TrnUserDataUtility.ConvertStillEffectText(trnStill, mstStill);

        //ジョブの情報をマスタから取得する
        var mstJobArray = WebApiUtility.getMstStillJobArray(mstStill.id);

        // まず、すべて非表示にする
        int jobButtonNum = m_targetJobIconArray.Length;
        int mstJobNum = mstJobArray.Length;

        // All icons are cleared first, because a still shown earlier may have enabled different
        // ones.
        for (int i = 0; i < jobButtonNum; ++i) {
            m_targetJobIconArray [i].gameObject.SetActive (false);
        }

        // ジョブのIDに合わせて、必要なジョブのアイコンをオンにする
        for (int i = 0; i < jobButtonNum; ++i) {
            for (int j = 0; j < mstJobNum; ++j) {

                // Icon slot i stands for job id i+1. For example, job ids {1, 3} turn on slots 0
                // and 2, and ids beyond the icon array's length turn on nothing.
                if (i + 1 == mstJobArray[j].mst_job_id) {

                    m_targetJobIconArray [i].gameObject.SetActive (true);
                    break;
                }
            }
        }
    }
}
