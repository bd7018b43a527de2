/*
 * Debug panel for one master equipment entry that shows its id, name, rarity and its limit-break
 * and strengthening caps, and posts a chosen id, limit-break count and strengthening level through
 * WebApi.debug_equip. An entry is picked either with arrow buttons that move _DataIndex through
 * mst_equip or by typing an id. While an id is typed, OnValueChage and drawUpdate swap which of
 * the input and display labels is visible. OnPressEnter validates each field with
 * DebugInputManager, requires the id to exist in mst_equip and the level to stay within that
 * entry's max_lv. The request callback reruns init before the success popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipDataControl : MonoBehaviour {
    [SerializeField] private Text _Equip_Id;
    [SerializeField] private Text _LimitBreak_Count;
    [SerializeField] private Text _Strengthening_Count;

    [SerializeField] private Text _Input_Equip_Id;
    [SerializeField] private Text _Input_LimitBreak_Count;
    [SerializeField] private Text _Input_Strengthening_Count;

    [SerializeField] private Text _Equip_Name;
    [SerializeField] private Text _Equip_Rare;
    [SerializeField] private Text _LimitBreak_Max;
    [SerializeField] private Text _Strengthening_Max;

    [SerializeField] private DebugInputManager _DIManager;


    /// <summary>
    /// Holds the whole mst_equip table; OnPressEnter and drawUpdate declare locals of the same name
    /// that hide it, while getMstEquip searches this field.
    /// </summary>
    private DBRecord.mstEquip[] mstEquip;

    private int _DataIndex;

    //エラー
    private string ErrorMessage = "数値以外の入力 又は最大桁数を超えた入力をされている項目があります";
    //完了
    private string SuccessMessage = "装備（限界・強化）操作を反映しました。";

    // Use this for initialization
    void Start() {
        init();
    }


    private void init() {

        if (WebApi.GI().masterDataTable == null) {
            return;
        }

        mstEquip = WebApi.GI().masterDataTable.mst_equip;
        if (mstEquip != null) {
            // Only id and name come from entry 0 and both counts show "0"; rarity and caps stay
            // unfilled until drawUpdate runs.
            _Equip_Id.text = mstEquip[0].id.ToString();
            _LimitBreak_Count.text = "0";
            _Equip_Name.text = mstEquip[0].name;
            _Strengthening_Count.text = "0";

        }
        else {
            _Equip_Id.text = "trn_user_equip is null";
            _LimitBreak_Count.text = "trn_user_equip is null";
            _Strengthening_Count.text = "trn_user_equip is null";
            

        }
        return;
    }

    //引数はボタンで渡す
    public void OnPressEquipIdChange(int index) {
        if (mstEquip == null) {
            return;
        }

        int Data = 0;

        //indexの長さを超えた時
        if (_DataIndex + index > mstEquip.Length - 1) {
            _DataIndex = 0;
            Data = mstEquip[_DataIndex].id;
        }
        else if (_DataIndex + index < 0) {
            _DataIndex = mstEquip.Length - 1;
            Data = mstEquip[_DataIndex].id;
        }
        else {
            Data = mstEquip[_DataIndex + index].id;
            _DataIndex = _DataIndex + index;
        }
        drawUpdate(Data);
        return;
    }

    //入力が確定された時
    public void OnPressEnter() {
        int debugEquipId = 0;
        int debugLimitBreak = 0;
        int debugEquipLevel = 0;

        string tempEquipId = _Input_Equip_Id.text;
        if (tempEquipId.Length.Equals(0) ) {
            tempEquipId = _Equip_Id.text;
        }
        // Ids may have up to 9 characters, and the parsed id must also match an mst_equip row,
        // otherwise the generic error popup is shown.
        if (_DIManager.errorCheck(_DIManager.tryParse(tempEquipId, 9))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        debugEquipId = _DIManager.tryParse(tempEquipId, 9);

        DBRecord.mstEquip mstEquip = getMstEquip(debugEquipId);
        if (mstEquip == null) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }


        string tempLimitBreak = _Input_LimitBreak_Count.text;
        if (tempLimitBreak.Length.Equals(0)) {
            tempLimitBreak = _LimitBreak_Count.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempLimitBreak, 2))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }

        debugLimitBreak = _DIManager.tryParse(tempLimitBreak, 2);

        string tempEquipLevel = _Input_Strengthening_Count.text;
        if (tempEquipLevel.Length.Equals(0)) {
            tempEquipLevel = _Strengthening_Count.text;
        }
        if (_DIManager.errorCheck(_DIManager.tryParse(tempEquipLevel, 2))) {
            _DIManager.errorPopUp(ErrorMessage);
            return;
        }
        //最大値を超えた時
        if (mstEquip.max_lv < int.Parse(tempEquipLevel)) {
            _DIManager.errorPopUp("強化最大値を超えた入力がされています。");
            return;
        }
        debugEquipLevel = _DIManager.tryParse(tempEquipLevel, 2);

        connectDebugEquip(debugEquipId, debugLimitBreak, debugEquipLevel);
    }

    //ID入力完了時
    public void EndEdit(int pattern) {
        // Only pattern 0, the id field, does anything: it validates the typed id and redraws;
        // every other pattern is ignored.
        switch (pattern) {
            case 0:
                string tempEquipId = _Input_Equip_Id.text;
                if (tempEquipId.Length.Equals(0)) {
                    tempEquipId = _Equip_Id.text;
                }
                if (_DIManager.errorCheck(_DIManager.tryParse(tempEquipId, 9))) {
                    _DIManager.errorPopUp(ErrorMessage);
                    return;
                }
                int tempId = _DIManager.tryParse(tempEquipId, 9);

                drawUpdate(tempId);
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    //入力された時
    public void OnValueChage() {
        // Typing shows the input label and hides the displayed id; drawUpdate swaps them back.
        _Input_Equip_Id.enabled = true;
        _Equip_Id.enabled = false;
    }
    
    /// <summary>
    /// The id labels change before the lookup, so an id with no mst_equip row still shows that id
    /// while name, rarity and caps keep their previous text.
    /// </summary>
    private void drawUpdate(int equipId) {
        _Input_Equip_Id.text = equipId.ToString();
        _Input_Equip_Id.enabled = false;
        _Equip_Id.text = equipId.ToString();
        _Equip_Id.enabled = true;
        DBRecord.mstEquip mstEquip = getMstEquip(equipId);
        if (mstEquip == null) {
            return;
        }
        // Rarity comes from mst_equip_rarity by equip_rarity_info_id, and its name_s is what the
        // rarity label shows.
        DBRecord.mstEquipRarity mstEquipRarity = getMstEquipRarity(mstEquip.equip_rarity_info_id);
        _Equip_Name.text = mstEquip.name;
        _Equip_Rare.text = mstEquipRarity.name_s;
        _LimitBreak_Max.text = mstEquip.limit_max.ToString();
        _Strengthening_Max.text = mstEquip.max_lv.ToString();

        return;
    }

    //mstEquipID検索
    private DBRecord.mstEquip getMstEquip(int equipId) {
        for (int i = 0; i < mstEquip.Length; i++) {
            if (equipId == mstEquip[i].id) {
                return mstEquip[i];
            }
        }
        return null;
    }

    //mstEquipRareID検索
    private DBRecord.mstEquipRarity getMstEquipRarity(int rareId) {

        DBRecord.mstEquipRarity[] mstEquipRarity = WebApi.GI().masterDataTable.mst_equip_rarity;
        for (int i = 0; i < mstEquipRarity.Length; i++) {
            if (rareId == mstEquipRarity[i].id) {
                return mstEquipRarity[i];
            }
        }
        return null;
    }

    //API接続
    private void connectDebugEquip(int equipId, int limitBreak, int equipLevel) {
        // The callback reruns init, which shows mst_equip entry 0 again, and then opens the
        // success popup.
        WebApi.GI().debug_equip(() => {
            init();
            _DIManager.successPopUp(SuccessMessage);
            return;
        }, equipId, limitBreak, equipLevel);
    }
}
