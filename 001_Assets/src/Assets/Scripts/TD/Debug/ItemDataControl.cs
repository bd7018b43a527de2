/*
 * Debug panel for granting an item that shows one mst_item entry's id and name with a count, and
 * posts the chosen item id and count to WebApi.debug_item. The arrow buttons move _DataIndex
 * through mst_item. Typing an id and ending the edit redraws through getMstItemIndex. drawUpdate
 * always hides the input label and shows the display label, and OnPressEnter reads the input label
 * only while it is enabled, so after any redraw the displayed id is the one sent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ItemDataControl : MonoBehaviour {
    [SerializeField] private Text _Item_Id;
    [SerializeField] private Text _Count;

    [SerializeField] private Text _Input_Item_Id;
    [SerializeField] private Text _Input_Count;

    [SerializeField] private Text _Item_Name;

    [SerializeField] private DebugInputManager _DIManager;

    private DBRecord.mstItem[] mstItem;

    private int _DataIndex;

    //エラー
    private string ErrorMessage = "数値以外の入力 又は○桁以上入力されている項目があります";
    //完了
    private string SuccessMessage = "アイテム付与を反映しました。";

    // Use this for initialization
    void Start() {
        init();
    }

    private void init() {

        if (WebApi.GI().masterDataTable == null) {
            return;
        }

        mstItem = WebApi.GI().masterDataTable.mst_item;
        _Item_Id.text = mstItem[0].id.ToString();
        // The count label reads "0" after every init and every redraw.
        _Count.text = "0";
        _Item_Name.text = mstItem[0].name;
    }

    //引数はボタンで渡す
    public void OnPressCharaIdChange(int index) {
        if (mstItem == null) {
            return;
        }

        int Data = 0;

        //indexの長さを超えた時
        if (_DataIndex + index > mstItem.Length - 1) {
            _DataIndex = 0;
            Data = mstItem[_DataIndex].id;
        }
        else if (_DataIndex + index < 0) {
            _DataIndex = mstItem.Length - 1;
            Data = mstItem[_DataIndex].id;
        }
        else {
            Data = mstItem[_DataIndex + index].id;
            _DataIndex = _DataIndex + index;
        }
        drawUpdate(_DataIndex);
    }

    //入力された時
    public void OnValueChage() {
        _Input_Item_Id.enabled = true;
        _Item_Id.enabled = false;
    }


    private void drawUpdate(int index) {

        _Item_Id.enabled = true;
        _Item_Id.text = mstItem[index].id.ToString();
        _Input_Item_Id.enabled = false;
        _Count.text = "0";
        _Item_Name.text = mstItem[index].name;
        return;
    }

    //入力が確定された時
    public void OnPressEnter() {
        int itemId = 0;
        int count = 0;
        int directFlg = 0;

        //アイテムID取得
        string tempItemId = _Input_Item_Id.text;
        // The display label is used when the input is empty or hidden.
        if (tempItemId.Length.Equals(0) || !_Input_Item_Id.enabled) {
            tempItemId = _Item_Id.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempItemId, 9))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        itemId = _DIManager.tryParse(tempItemId, 9);

        //個数取得
        string tempCount = _Input_Count.text;
        if (tempCount.Length.Equals(0)) {
            tempCount = _Count.text;
        }
        // The count may have up to 6 characters, so at most 999999 after tryParse drops any sign.
        if (_DIManager.errorCheck(_DIManager.tryParse(tempCount, 6))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        count = _DIManager.tryParse(tempCount, 6);

        // directFlg is 1 for every request sent from this panel.
        directFlg = 1;
        connectDebugItem(itemId, count, directFlg);
    }

    //ID入力完了時
    public void EndEdit(int pattern) {
        //アイテムID取得
        string tempItemId = _Input_Item_Id.text;
        if (tempItemId.Length.Equals(0)) {
            tempItemId = _Item_Id.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempItemId, 9))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        int tempId = _DIManager.tryParse(tempItemId, 9);

        // An id with no mst_item row maps to position 0, so the first item is shown in its place.
        drawUpdate(getMstItemIndex(tempId));
    }


    //API接続
    private void connectDebugItem(int item_id, int count, int directFlg) {
        // The callback reruns init, returning to entry 0 with a count of "0", and then shows the
        // success popup.
        WebApi.GI().debug_item(() => {
            init();
            _DIManager.successPopUp(SuccessMessage);
            return;

        }, item_id, count, directFlg);
    }

    /// <summary>
    /// Returns the first matching position, or 0 when no row matches.
    /// </summary>
    private int getMstItemIndex(int id) {
        for (int i = 0; i < mstItem.Length; i++) {
            if (id == mstItem[i].id) {
                return i;
            }
        }
        return 0;
    }

}
