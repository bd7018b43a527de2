/*
 * Displays one ability cell: the job icon, star, level text, name text, and a background sprite
 * chosen by state. Both public setParameter overloads resolve the rank to its ability and pass job
 * id, level text and name to the private setParameter; a null rank clears the cell and stores id
 * 0. The stored rank id and index are what JobAbilityTouchControl reads to learn what a cell holds
 * and which slot it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobAbilityCellControl : MonoBehaviour {

    public enum STATE {
        /// <summary>
        /// 初期化 習得不能 
        /// 選択要求中:初期状態
        /// 選択中     :固有能力ウィンドウを開いている状態
        /// 再選択中   :他の能力ウィンドウを開いている状態
        /// </summary>
        NotSelected,

        /// <summary>
        /// ジョブ能力が未習得の画面
        /// </summary>
        Unlearned,

        /// <summary>
        /// 選択確定 習得済 わきたて可能なウィンドウ
        /// 固有の能力一覧
        /// </summary>
        Change
    }

    private const string ABILITY_BASE1_IMG_PATH = "new/JobAbility/ability_base1";
    private const string ABILITY_BASE2_IMG_PATH = "new/JobAbility/ability_base2";
    private const string ABILITY_BASE3_IMG_PATH = "new/JobAbility/ability_base3";

    [SerializeField]
    private RawImage m_jobIcon;

    [SerializeField]
    private Image m_starIcon;

    [SerializeField]
    private Text m_JobLevelText;

    [SerializeField]
    private Text m_text;

    /// <summary>
    /// 0 means the cell is empty.
    /// </summary>
    private int m_mstAbilityRank;

    /// <summary>
    /// The slot number for equip cells, or the child position for list cells.
    /// </summary>
    private int m_cellIndex;

    public int mstAbilityRank {
        get {
            return m_mstAbilityRank;
        }
    }

    public int index {
        get {
            return m_cellIndex;
        }
    }

    /// <summary>
    /// 絞り込み輪カだったリストをセットするとき
    /// </summary>
    /// <param name="charaInfoId"></param>
    /// <param name="abilityRank"></param>
    /// <param name="index"></param>
    /// <param name="isLearn"></param>
    public void setParameter(int charaInfoId, DBRecord.mstAbilityRank abilityRank, int index, bool isLearn) {
        m_cellIndex = index;
        if (abilityRank != null) {
            m_mstAbilityRank = abilityRank.id;
            DBRecord.mstAbility ability = WebApiUtility.getMstAbility(abilityRank.mst_ability_id);

            // An unlearned ability shows level "0" and a text with the job level at which it is
            // released.
            if (isLearn) {
                int jobLevel = abilityRank.rank;
                setParameter(ability.mst_job_id, jobLevel.ToString(), ability.name);
            } else {
                setParameter(ability.mst_job_id, "0", string.Format("未習得 Lv.{0}で解放", abilityRank.release_job_level));
            }
        } else {
            // Job id 0 makes the private setParameter hide the icon and star and blank both texts.
            m_mstAbilityRank = 0;
            setParameter(0, string.Empty, string.Empty);
        }

    }

    /// <summary>
    /// Always shows the ability as learned; used for list cells and when a slot is refreshed.
    /// </summary>
    public void setParameter(DBRecord.mstAbilityRank abilityRank, int index) {
        m_cellIndex = index;
        if (abilityRank != null) {
            m_mstAbilityRank = abilityRank.id;
            DBRecord.mstAbility ability = WebApiUtility.getMstAbility(abilityRank.mst_ability_id);

            int jobLevel = abilityRank.rank;
            setParameter(ability.mst_job_id, jobLevel.ToString(), ability.name);
        } else {
            m_mstAbilityRank = 0;
            setParameter(0, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Sets the background sprite and, through changeColor, the alpha of all four parts.
    /// </summary>
    public void setState(STATE state) {

        switch (state) {
            // ペキュリア能力選択
            case STATE.NotSelected:
                GetComponent<Image>().sprite = Resources.Load<Sprite>(ABILITY_BASE1_IMG_PATH);
                changeColor(1f);
                break;

            // ジョブ能力未取得
            case STATE.Unlearned:
                GetComponent<Image>().sprite = Resources.Load<Sprite>(ABILITY_BASE2_IMG_PATH);
                // Unlearned cells are drawn half transparent.
                changeColor(0.5f);
                break;

            // 能力リストのない固有能力
            case STATE.Change:
                GetComponent<Image>().sprite = Resources.Load<Sprite>(ABILITY_BASE3_IMG_PATH);
                changeColor(1f);
                break;
        }
    }

    private void setParameter(int jobInfoId, string rank, string name) {

        // 未装着コマンド
        if (jobInfoId != 0) {
            m_jobIcon.gameObject.SetActive(true);
            m_starIcon.gameObject.SetActive(true);
            // The icon texture path is built from the job id.
            m_jobIcon.texture = Resources.Load<Texture>(string.Format("new/Icon/Job_pvr/job_icon_{0}_w", jobInfoId));
        } else {
            m_jobIcon.gameObject.SetActive(false);
            m_starIcon.gameObject.SetActive(false);
        }
        m_JobLevelText.text = rank;
        m_text.text = name;
    }

    /// <summary>
    /// Only alpha changes; each part keeps its RGB.
    /// </summary>
    private void changeColor(float c) {
        m_jobIcon.color = changeColor(m_jobIcon.color, c);
        m_starIcon.color = changeColor(m_starIcon.color, c);
        m_JobLevelText.color = changeColor(m_JobLevelText.color, c);
        m_text.color = changeColor(m_text.color, c);
    }

    /// <summary>
    /// Color is a struct, so the changed copy must be returned and assigned back.
    /// </summary>
    private Color changeColor(Color color, float c) {
        color.a = c;
        return color;
    }


}
