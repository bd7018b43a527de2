/*
 * Shows the four equipped ability slots and sets how each one reacts. settingAbilityWindow sets
 * each slot once. Slots below the active count (2 for apprentices, 3 otherwise) become NotSelected
 * when learned and Unlearned when not, and the rest become Change, whose tap selects the slot
 * through JobAbilityTouchControl. It then moves the decoration line; for non-apprentices it also
 * moves the third slot and removes its Button. setAbilityIndex later redraws one slot after
 * CharacterAbilityControl changes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装備している能力ウインドウを制御するスクリプト
/// </summary>
public class EquipAbilitySetting : MonoBehaviour {

    private const string ABILITY_ICON_IMG_PATH = "new/JobAbility/ability_icon2";

    [SerializeField]
    private GameObject Ability_1;

    [SerializeField]
    private GameObject Ability_2;

    [SerializeField]
    private GameObject Ability_3;

    [SerializeField]
    private GameObject Ability_4;

    [SerializeField]
    private JobAbilityTouchControl TouchControl;

    [SerializeField]
    private AbilityDetailController DetailController;

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// 能力ウィンドウを外部から設定するとき
    /// </summary>
    /// <param name="abilityId"></param>
    /// <param name="index"></param>
    public void setAbilityIndex(int abilityId, int index) {
        GameObject obj = null;
        // index must be 0 to 3; any other value leaves obj null.
        switch (index) {
            case 0:
                obj = Ability_1;
                break;
            case 1:
                obj = Ability_2;
                break;
            case 2:
                obj = Ability_3;
                break;
            case 3:
                obj = Ability_4;
                break;
        }
        // A null rank blanks the cell; JobAbilityCellControl.setParameter stores 0 for it.
        DBRecord.mstAbilityRank rank = WebApiUtility.getMstAbilityRank(abilityId);
        obj.GetComponent<JobAbilityCellControl>().setParameter(rank, index);
        ScrollUiButton button = obj.GetComponent<ScrollUiButton>();
        // Replaced so a long press shows the slot's current ability, not the one it had before.
        button.onLongPress.RemoveAllListeners();
        button.onLongPress.AddListener(() => {
            DetailController.showPopup(rank);
        });
    }

    /// <summary>
    /// 能力ウィンドウを初期化
    /// </summary>
    /// <param name="charaInfoId">キャラID</param>
    /// <param name="abilityRankList">能力IDリスト</param>
    /// <param name="apprentice">見習いかどうか</param>
    public void settingAbilityWindow(int charaInfoId, int[] abilityRankList, bool apprentice) {
        // Example: apprentice gives 2, so slots 0 and 1 are fixed and slots 2 and 3 are
        // changeable; otherwise only slot 3 is changeable.
        int activeEquipSlot = apprentice ? 2 : 3;
        GameObject[] sceneList = { Ability_1, Ability_2, Ability_3, Ability_4 };
        for (int i = 0; i < sceneList.Length; i++) {
            DBRecord.mstAbilityRank ability = WebApiUtility.getMstAbilityRank(abilityRankList[i]);
            JobAbilityCellControl.STATE cellState = JobAbilityCellControl.STATE.Change;
            bool isLearn = false;
            // A slot counts as learned when the user has an ability record for its rank id.
            isLearn = !(null == WebApiUtility.getTrnuserAbility(charaInfoId, abilityRankList[i]));
            if (i < activeEquipSlot) {
                if (isLearn)
                    cellState = JobAbilityCellControl.STATE.NotSelected;
                else
                    cellState = JobAbilityCellControl.STATE.Unlearned;
            }
            setButtonCallBack(sceneList[i], cellState, charaInfoId, ability, i, isLearn);
        }
        changeWindowPosition(apprentice);
    }

    /// <summary>
    /// 上下にデコレーションの線を付ける(見習い一人前でポジションを変更)
    /// </summary>
    /// <param name="apprentice"></param>
    private void changeWindowPosition(bool apprentice) {
        // 隙間を広く
        if (apprentice) {
            // Apprentice layout: the line is placed higher, leaving a wider gap.
            transform.FindChild("Line").transform.localPosition = new Vector2(0, 5);
        }
        // 隙間を狭く
        else {
            // Non-apprentice layout: the line moves down and the third slot is moved up.
            transform.FindChild("Line").transform.localPosition = new Vector2(0, -50);
            Ability_3.transform.localPosition = new Vector2(Ability_3.transform.localPosition.x, -20);
            // The third slot is fixed for non-apprentices, so its Button component is removed.
            Destroy(Ability_3.transform.GetComponent<Button>());
        }
    }

    private void setButtonCallBack(GameObject go, JobAbilityCellControl.STATE state, int charaInfoId, DBRecord.mstAbilityRank abilityRank, int index, bool isLearn) {
        ScrollUiButton button = null;

        // Unlearned slots get no tap handler.
        switch (state) {
            // ペキュリア能力選択
            case JobAbilityCellControl.STATE.NotSelected:
                button = go.GetComponent<ScrollUiButton>();
                button.onClick.AddListener(() => {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                    TouchControl.OnPressPeculiarAbility();
                });
                break;
            // ジョブ能力未取得
            case JobAbilityCellControl.STATE.Unlearned:
                break;
            // 能力リストのない固有能力
            case JobAbilityCellControl.STATE.Change:
                button = go.GetComponent<ScrollUiButton>();
                button.onClick.AddListener(() => {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                    // Passes this slot so later list taps know which slot to fill.
                    TouchControl.selectAbilityWindow(go);
                });
                break;
        }
        setAbilityWindow(go, state, charaInfoId, abilityRank, index, isLearn);
    }

    private void setAbilityWindow(GameObject go, JobAbilityCellControl.STATE state, int charaInfoId, DBRecord.mstAbilityRank abilityRank, int index, bool isLearn) {
        JobAbilityCellControl cellControl = go.GetComponent<JobAbilityCellControl>();
        cellControl.setParameter(charaInfoId, abilityRank, index, isLearn);
        cellControl.setState(state);

        // Only learned slots open the detail popup on a long press.
        if (isLearn) {
            ScrollUiButton buttonControl = go.GetComponent<ScrollUiButton>();
            buttonControl.onLongPress.RemoveAllListeners();
            buttonControl.onLongPress.AddListener(() => {
                DetailController.showPopup(abilityRank);
            });
        }
    }
}
