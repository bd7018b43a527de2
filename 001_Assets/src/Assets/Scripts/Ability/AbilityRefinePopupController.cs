/*
 * Shows the popup where the player picks which jobs' abilities to list. showPopup activates it,
 * and the first time only setJobIcon builds one toggle icon per mst_job entry plus a trailing
 * "SelectAll" child and grows the window to fit. A coroutine then, one frame later, turns every
 * toggle off, locks the current job's toggle and rebinds OK. OK gathers the jobs toggled on,
 * passes their ids to the callback and closes the popup. Child position i in the icon field is
 * assumed to be mst_job[i].
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// ポップアップの紐付覚え直し画面を表示する
/// </summary>
public class AbilityRefinePopupController : MonoBehaviour {

    [SerializeField]
    private GameObject m_iconPrefab;

    [SerializeField]
    private GameObject m_selectAllPrefab;

    [SerializeField]
    private GameObject m_window;

    [SerializeField]
    private GameObject m_jobIconField;

    [SerializeField]
    private Button m_okButton;

    /// <summary>
    /// Receives the ids of the toggled jobs; the list can be empty.
    /// </summary>
    public delegate void OnFinishRefine(List<int> selectedJobInfoId);

    public void showPopup(OnFinishRefine callback ,int currentJobInfoId) {
        gameObject.SetActive(true);
        setJobIcon();
        StartCoroutine(setJobIconState(callback, currentJobInfoId));
    }

    /// <summary>
    /// OKボタンを押したとき選択されたジョブIDを取得する
    /// </summary>
    private List<int> getSelectJobInfoList() {
        List<int> retArray = new List<int>();
        int child = m_jobIconField.transform.childCount;
        for (int i = 0; i < child; i++) {
            // SelectAll is created after every icon, so it is the last child and skipping it keeps
            // i aligned with mst_job[i].
            if(m_jobIconField.transform.GetChild(i).name == "SelectAll") {
                continue;
            }
            GameObject obj = m_jobIconField.transform.GetChild(i).FindChild("JopIcon").gameObject;
            ToggleImageSimple script = obj.GetComponent<ToggleImageSimple>();

            if (script.isOn) {
                // Maps the child position straight to the master job at the same position.
                retArray.Add(WebApi.GI().masterDataTable.mst_job[i].id);
            }
        }
        return retArray;
    }

    /// <summary>
    /// 現在のジョブのアイコンを選択できない状態にする
    /// </summary>
    private IEnumerator setJobIconState(OnFinishRefine callback ,int currentJobInfoId) {
        // Waits one frame before touching the toggles that setJobIcon may have just created.
        yield return null;
        int masterLength = WebApi.GI().masterDataTable.mst_job.Length;
        int child = m_jobIconField.transform.childCount;
        // Bounded by both counts, so the trailing SelectAll child past the job count is never
        // read.
        for (int i = 0; i < masterLength && i < child; i++) {
            DBRecord.mstJob jobInfo = WebApi.GI().masterDataTable.mst_job[i];
            Transform jobTrans = m_jobIconField.transform.GetChild(i);

            ToggleImageSimple script = jobTrans.FindChild("JopIcon").gameObject.GetComponent<ToggleImageSimple>();

            // The current job is made non-interactable; every toggle is reset to off each time the
            // popup opens.
            if (currentJobInfoId == jobInfo.id) {
                script.interactable = false;
                script.setFlag(false);
            } else {
                script.setFlag(false);
            }

        }

        // Cleared first so reopening the popup does not stack OK handlers or keep an old callback.
        m_okButton.onClick.RemoveAllListeners();
        m_okButton.onClick.AddListener(() => {
            List<int> list = getSelectJobInfoList();
            callback(list);
            GetComponent<PopupController>().ClosePopup();
        });
    }

    private void setJobIcon() {
        // Icons are built only once; later openings reuse them.
        if (m_jobIconField.transform.childCount != 0) {
            return;
        }
        int count = 0;
        foreach (DBRecord.mstJob jobInfo in WebApi.GI().masterDataTable.mst_job) {
            count++;
            GameObject obj = Instantiate(m_iconPrefab) as GameObject;
            obj.transform.SetParent(m_jobIconField.transform);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            GameObject iconObj = obj.transform.FindChild("JopIcon").gameObject;
            ToggleImageSimple script = iconObj.GetComponent<ToggleImageSimple>();
            // The sprite path is built from the job id.
            string filePath = string.Format("new/Icon/Job/job_sort{0}_1", jobInfo.id);
            script.jobImage = Resources.Load<Sprite>(filePath);
            script.unselectImageColor = Color.white;
            script.selectedImageColor = new Color32(206, 80, 99, 255);
        }
        // Created after the loop so it ends up as the last child.
        creatSelectAllButton();
        // Waits a frame before reading the field's size.
        StartCoroutine(windowScaleFit());
    }

    /// <summary>
    /// ジョブアイコンのフィールドによりウィンドウのサイズを変更
    /// </summary>
    private IEnumerator windowScaleFit() {
        yield return null;
        RectTransform fieldRect = m_jobIconField.transform as RectTransform;
        RectTransform windowRect = m_window.transform as RectTransform;
        Vector2 windowDelta = windowRect.sizeDelta;
        // Adds the field's height to the window's height; since icons are built once, the window
        // grows only once.
        windowDelta.y += fieldRect.sizeDelta.y;
        windowRect.sizeDelta = windowDelta;
    }

    private void creatSelectAllButton() {
        GameObject obj = Instantiate(m_selectAllPrefab) as GameObject;
        // Both getSelectJobInfoList and SelectAllButton skip children by this name.
        obj.name = "SelectAll";
        obj.transform.SetParent(m_jobIconField.transform);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
