/*
 * Debug panel for mst_still entries that shows one entry's id, name and limit_max with a
 * limit-break value, and posts a chosen id and limit-break count to WebApi.debug_still. The arrow
 * buttons move _DataIndex through the table. A typed id is redrawn through getMstMemoryIndex, and
 * OnValueChage and drawUpdate swap which id label is visible. OnPressEnter prefers the display
 * label whenever the input label is empty or hidden. The request callback reruns init before the
 * success popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class MemoryDataControl : MonoBehaviour {
    [SerializeField] private Text _Memory_Id;
    [SerializeField] private Text _Limit_Break;

    [SerializeField] private Text _Input_Memory_Id;
    [SerializeField] private Text _Input_Limit_Break;

    [SerializeField] private Text _Limit_Break_Max;

    [SerializeField] private Text _Memory_Name;

    [SerializeField] private DebugInputManager _DIManager;

    private DBRecord.mstStill[] mstStill;

    private int _DataIndex;

    //エラー
    private string ErrorMessage = "数値以外の入力 又は○桁以上入力されている項目があります";
    //完了
    private string SuccessMessage = "思い出(限界・強化)操作を反映しました。";

    // Use this for initialization
    void Start() {
        init();
    }

    private void init() {

        if (WebApi.GI().masterDataTable == null) {
            return;
        }

        mstStill = WebApi.GI().masterDataTable.mst_still;
        // With no still table nothing is drawn and mstStill stays null on the first run, which
        // makes the arrow handler return early.
        if (mstStill != null) {
            _Memory_Id.text = mstStill[0].id.ToString();
            _Limit_Break.text = "0";
            _Memory_Name.text = mstStill[0].name;
            _Limit_Break_Max.text = mstStill[0].limit_max.ToString();


        }
    }

    //引数はボタンで渡す
    public void OnPressCharaIdChange(int index) {
        if (mstStill == null) {
            return;
        }

        int Data = 0;

        //indexの長さを超えた時
        if (_DataIndex + index > mstStill.Length - 1) {
            _DataIndex = 0;
            Data = mstStill[_DataIndex].id;
        }
        else if (_DataIndex + index < 0) {
            _DataIndex = mstStill.Length - 1;
            Data = mstStill[_DataIndex].id;
        }
        else {
            Data = mstStill[_DataIndex + index].id;
            _DataIndex = _DataIndex + index;
        }
        drawUpdate(_DataIndex);
    }

    /// <summary>
    /// Takes a position, not an id; the limit-break label goes back to "0" on every redraw and the
    /// input id label is hidden.
    /// </summary>
    private void drawUpdate(int index) {
        _Memory_Id.text = mstStill[index].id.ToString();
        _Limit_Break.text = "0";
        _Memory_Name.text = mstStill[index].name;
        _Limit_Break_Max.text = mstStill[index].limit_max.ToString();
        _Input_Memory_Id.enabled = false;
        _Memory_Id.enabled = true;
        return;
    }

    //入力された時
    public void OnValueChage() {
        _Input_Memory_Id.enabled = true;
        _Memory_Id.enabled = false;
    }

    //ID入力完了時
    public void EndEdit(int pattern) {
        //思い出ID取得
        string tempItemId = _Input_Memory_Id.text;
        if (tempItemId.Length.Equals(0)) {
            tempItemId = _Memory_Id.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempItemId, 9))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        int tempId = _DIManager.tryParse(tempItemId, 9);

        // An id with no mst_still row maps to position 0 and shows the first entry.
        drawUpdate(getMstMemoryIndex(tempId));
    }

    private int getMstMemoryIndex(int id) {
        for (int i = 0; i < mstStill.Length; i++) {
            if (id == mstStill[i].id) {
                return i;
            }
        }
        return 0;
    }

    //入力が確定された時
    public void OnPressEnter() {
        int debugMemoryId = 0;
        int debugLimitBreak = 0;

        string tempMemoryId = _Input_Memory_Id.text;
        // A hidden input label is ignored, so after any redraw the id shown in _Memory_Id is the
        // one sent.
        if (tempMemoryId.Length.Equals(0) || !_Input_Memory_Id.enabled) {
            tempMemoryId = _Memory_Id.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempMemoryId, 9))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        debugMemoryId = _DIManager.tryParse(tempMemoryId, 9);

        string tempLimitBreak = _Input_Limit_Break.text;
        if (tempLimitBreak.Length.Equals(0)) {
            tempLimitBreak = _Limit_Break.text;
        }
        // The limit break allows at most 2 characters, so 0 to 99 once tryParse drops any sign,
        // for example "-5" is sent as 5.
        if (_DIManager.errorCheck(_DIManager.tryParse(tempLimitBreak, 2))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        debugLimitBreak = _DIManager.tryParse(tempLimitBreak, 2);


        connectDebugMemory(debugMemoryId, debugLimitBreak);
    }

    //API接続
    private void connectDebugMemory(int still_id, int limit_num) {
        // The callback reruns init, which shows entry 0 again with limit break "0", before the
        // success popup opens.
        WebApi.GI().debug_still(() => {
            init();
            _DIManager.successPopUp(SuccessMessage);
            return;
        }, still_id, limit_num);
    }
}
