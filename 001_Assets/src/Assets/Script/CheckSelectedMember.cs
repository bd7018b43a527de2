/*
 * Guards the multi-quest party edit screen. Start scans the user's characters for multi_quest_flg
 * equal to 1 and remembers whether any has it; when none does, it shows the popup with
 * MULTI_EDIT_SETTING_EMPTY. CheckMember will not proceed while no multi selected character id is
 * stored in PlayerPrefs. Otherwise it either goes back to the previous scene or opens
 * MultiQuestRoomSelect, depending on what Start found.
 */
using UnityEngine;

public class CheckSelectedMember : MonoBehaviour
{
    [SerializeField]
    private InitPopup popupMng;

    [SerializeField]
    private GameObject popup;

    /// <summary>
    /// True once any character already has multi_quest_flg 1; CheckMember then goes back instead of
    /// moving to room select.
    /// </summary>
    private bool isBack;

    private void Start()
    {
        WebApi webApi = WebApi.GI();

        foreach (DBRecord.trnUserChara trnUserChara in webApi.trnUserTable.trn_user_chara)
        {
            if (trnUserChara.multi_quest_flg == 1)
            {
                this.isBack = true;
                break;
            }
        }

        bool flag = true;
        foreach (DBRecord.trnUserChara trnUserChara2 in WebApi.GI().trnUserTable.trn_user_chara)
        {
            if (trnUserChara2.multi_quest_flg == 1)
            {
                flag = false;
            }
        }
        if (flag)
        {
            this.popupMng.SetMessage(InitPopup.POPUP_TYPE.MULTI_EDIT_SETTING_EMPTY);
            this.popup.gameObject.SetActive(true);
        }
    }

    public void CheckMember()
    {
        (MonoSingleton<AudioManager>.instance).PlayButtonSE(true);

        // メンバがいない場合
        if (!PlayerPrefs.HasKey(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID))
        {
            // ポップアップ
            this.popupMng.SetMessage(InitPopup.POPUP_TYPE.MULTI_EDIT_SETTING_COMPLETE);
            this.popup.gameObject.SetActive(true);
            return;
        }

        // partyFormから来た場合
        if (this.isBack)
        {
            (MonoSingleton<SceneManager>.instance).sceneBack();
        }
        else
        {
            (MonoSingleton<SceneManager>.instance).moveScene("MultiQuestRoomSelect");
        }
    }
}
