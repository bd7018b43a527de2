/*
 * Builds and rebuilds the scrolling list of ability cells from ability rank ids. setContent must
 * run first. It creates the hidden remove cell as the first child, adds one cell per id, swaps the
 * scroll area for a Text when the list is empty, and caches ResetContentPosition. relocate later
 * destroys every cell except the remove cell and rebuilds from a new id list, so it depends on
 * state that setContent set. Tapping a cell goes to JobAbilityTouchControl.changeAbility, and
 * long-pressing it opens the detail popup for that rank.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ジョブ固有の能力一覧画面を制御するスクリプト
/// </summary>
public class AbilityListControl : MonoBehaviour {

    [SerializeField]
    private GameObject parentOfContent; // Content親オブジェクト

    [SerializeField]
    private GameObject AbilityNode; // 作成する能力のパレント

    [SerializeField]
    private GameObject AbilityRemoveNode;

    [SerializeField]
    private JobAbilityTouchControl TouchControl;

    [SerializeField]
    private AbilityDetailController DetailController;

    /// <summary>
    /// Set in setContent; relocate uses it, so relocate needs setContent to have run first.
    /// </summary>
    private ResetContentPosition resetContent;
    /// <summary>
    /// The live remove cell, kept so relocate can skip it while clearing the list.
    /// </summary>
    private GameObject removeAbilityNode;

    /// <summary>
    /// 能力一覧の入れ替えを行う
    /// </summary>
    /// <param name="abilityIdList">入れ替えた後の能力一覧</param>
    public void relocate(ref int[] abilityIdList) {
        int length = abilityIdList.Length;
        int child = parentOfContent.transform.childCount;
        // Walks backward so detaching a child does not shift the indices still to be visited.
        for (int i = child - 1; i >= 0; i--) {
            GameObject cellObj = parentOfContent.transform.GetChild(i).gameObject;
            if (!cellObj.Equals(removeAbilityNode)) {
                // Detaching first lowers childCount at once, because Destroy only takes effect
                // later in the frame; addContent's childCount - 1 index relies on this.
                cellObj.transform.SetParent(null);
                Object.Destroy(cellObj);
            }
        }
        for (int i = 0; i < length; i++) {
            DBRecord.mstAbilityRank mstAbilityRank = WebApiUtility.getMstAbilityRank(abilityIdList[i]);
            addContent(mstAbilityRank);
        }
        resetContent.ResetPosition();
    }

    /// <summary>
    /// 能力一覧セル作成
    /// </summary>
    /// <param name="abilityIdList">能力ID一覧</param>
    public void setContent(ref int[] abilityIdList) {
        // Added before any ability cell, so the remove cell is child 0 and ability cells start at
        // index 1.
        addRemoveContent();
        foreach (int id in abilityIdList) {
            DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(id);
            addContent(rank);
        }

        // With no ids, only the Text stays visible; the scroll view, refine button and scrollbar
        // are hidden.
        if (abilityIdList.Length == 0) {
            transform.FindChild("ScrollView").gameObject.SetActive(false);
            transform.FindChild("ButtonRefine").gameObject.SetActive(false);
            transform.FindChild("Scrollbar").gameObject.SetActive(false);
            transform.FindChild("Text").gameObject.SetActive(true);

        }
        resetContent = parentOfContent.GetComponent<ResetContentPosition>();
        resetContent.ResetPosition();
    }

    private void addContent(DBRecord.mstAbilityRank rank) {

        // A null rank adds no cell and leaves later indices unchanged.
        if (rank == null) {
            return;
        }

        GameObject go = (GameObject) UnityEngine.Object.Instantiate(AbilityNode);
        go.transform.SetParent(parentOfContent.transform);
        go.transform.localScale = parentOfContent.transform.localScale;
        // Attached by type name; its long-press handler is bound in setContentParam.
        go.AddComponent(typeof(LongTapDetector).Name);
        ScrollUiButton script = go.GetComponent<ScrollUiButton>();
        // The closure captures this cell; changeAbility ignores it unless an equip slot is
        // selected.
        script.onClick.AddListener(() => {
            TouchControl.changeAbility(go);
        });


        // The new cell's child position, e.g. remove cell plus one existing cell gives childCount
        // 3 and index 2.
        int i = parentOfContent.transform.childCount - 1;
        setContentParam(ref go, rank, i);
    }

    private void addRemoveContent() {
        GameObject go = (GameObject) UnityEngine.Object.Instantiate(AbilityRemoveNode);
        go.transform.SetParent(parentOfContent.transform);
        go.transform.localScale = parentOfContent.transform.localScale;
        Button b = go.GetComponent<Button>();
        b.onClick.AddListener(() => {
            TouchControl.removeSelectAbility();
            TouchControl.Init();
        });
        // Handed over so JobAbilityTouchControl can show it when a slot is selected and hide it on
        // Init.
        TouchControl.RemoveAbilityNode = go;
        removeAbilityNode = go;
        
        // Stays hidden until a slot is selected.
        go.SetActive(false);
    }

    /// <summary>
    /// 能力セルのパラメータを設定する
    /// </summary>
    /// <param name="obj">能力セル</param>
    /// <param name="rank">能力情報</param>
    /// <param name="index">能力の位置</param>
    private void setContentParam(ref GameObject obj, DBRecord.mstAbilityRank rank, int index) {

        obj.name = index.ToString();
        obj.GetComponent<JobAbilityCellControl>().
        setParameter(rank, index);

        LongTapDetector detector = obj.GetComponent<LongTapDetector>();
        // Cleared first so a reused cell opens only one popup, for its current rank.
        detector.onLongPress.RemoveAllListeners();
        detector.onLongPress.AddListener(() => {
            DetailController.showPopup(rank);
        });
    }
}
