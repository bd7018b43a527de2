/*
 * Tracks which equip slot is selected and routes taps on the list to it. selectAbilityWindow
 * highlights one slot and shows the remove cell. changeAbility and removeSelectAbility read the
 * selected slot's rank id and index and call CharacterAbilityControl.selectAbility. Init clears
 * the highlight. List taps do nothing while no slot is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobAbilityTouchControl : MonoBehaviour {
    // キャラクター能力制御スクリプト
    [SerializeField]
    private CharacterAbilityControl _abilityControl;
    [SerializeField]
    private GameObject _EquipAbility;

    // 選択したObject
    private GameObject _selectedObj;

    // 「解除する」
    public GameObject RemoveAbilityNode {
        // Set by AbilityListControl.addRemoveContent, which must happen before a slot is selected.
        set { _removeAbilityNode = value; }
    }

    private GameObject _removeAbilityNode;

    void Start() {
        _selectedObj = null;
        Init();
    }

    /// <summary>
    /// 画面の初期化
    /// </summary>
    public void Init() {
        // Does nothing when no slot is selected.
        if (_selectedObj != null) {
            _selectedObj.transform.FindChild("Selected").gameObject.SetActive(false);
            _selectedObj.transform.FindChild("Line").gameObject.SetActive(false);
            _removeAbilityNode.gameObject.SetActive(false);
            _selectedObj = null;
        }
    }

    /// <summary>
    /// 能力ウィンドウ選択時
    /// </summary>
    public void selectAbilityWindow(GameObject go) {
        // Clears any earlier selection so only one slot is highlighted.
        Init();
        go.transform.FindChild("Selected").gameObject.SetActive(true);
        go.transform.FindChild("Line").gameObject.SetActive(true);
        _removeAbilityNode.gameObject.SetActive(true);
        _selectedObj = go.gameObject;
    }

    /// <summary>
    /// 能力一覧から能力選択時
    /// </summary>
    /// <param name="go"></param>
    public void changeAbility(GameObject go) {
        if (_selectedObj == null) {
            return;
        }

        int equipMstAbilityRankId = _selectedObj.GetComponent<JobAbilityCellControl>().mstAbilityRank;
        int abilityIndex = _selectedObj.GetComponent<JobAbilityCellControl>().index;
        int selectMstAbilityRankId = go.GetComponent<JobAbilityCellControl>().mstAbilityRank;

        _abilityControl.selectAbility(abilityIndex, equipMstAbilityRankId, selectMstAbilityRankId);
        // Deselects after the swap, so each list tap changes only one slot.
        Init();
    }

    /// <summary>
    /// ジョブ能力を外すとき
    /// </summary>
    public void removeSelectAbility() {
        if (_selectedObj == null) {
            return;
        }

        int equipMstAbilityRankId = _selectedObj.GetComponent<JobAbilityCellControl>().mstAbilityRank;
        int abilityIndex = _selectedObj.GetComponent<JobAbilityCellControl>().index;

        // Passing 0 as the selection empties the slot and returns its ability to the list; the
        // remove button's listener calls Init after this.
        _abilityControl.selectAbility(abilityIndex, equipMstAbilityRankId, 0);
    }


    public void OnPressPeculiarAbility() {
    }
}
