/*
 * Fills and drives the mission detail popup. setMissionId reads the master mission and the user's
 * clear flag, then sets the title, message, reward slots and the try button's target. The mission
 * type picks the scene that OnPushedTryButton moves to. The try button is hidden and the back
 * button centred when the type has no scene or the mission is already cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionPopup : MonoBehaviour
{
    // タイトル
    [SerializeField]
    private Text m_title;
    // 説明文
    [SerializeField]
    private Text m_message;
    // new!
    [SerializeField]
    private Image m_newBatch;
    // 報酬の親
    [SerializeField]
    private GameObject m_rewardParent;
    // 挑戦へ進む！　ボタン
    [SerializeField]
    private Button m_tryButton;
    // もどる　ボタン
    [SerializeField]
    private Button m_cancelButton;

    // 挑戦するシーンの名前
    private string m_moveSceneName;

    public void OnPushedTryButton()
    {
        (MonoSingleton<AudioManager>.instance).PlayButtonSE(true);
        // Moves only when setMoveSceneName found a scene, so a press with no target just plays the
        // sound.
        if (!string.IsNullOrEmpty(this.m_moveSceneName))
        {
            MonoSingleton<SceneManager>.instance.moveScene(this.m_moveSceneName);
        }
    }

    public void setMissionId(int missionId)
    {
        DBRecord.mstMission mstMission = WebApiUtility.getMstMission(missionId);
        DBRecord.trnUserMission userMission = WebApiUtility.getTrnUserMission(mstMission.id);
        // A mission with no user record counts as not cleared.
        int clearFlg = 0;
        if (userMission != null)
        {
            clearFlg = userMission.clear_flg;
        }
        // The NEW badge is always hidden here.
        this.setPopupParam(missionId, mstMission.name, mstMission.comment, false);
        this.setMoveSceneName(mstMission.type, clearFlg);
    }

    private void setPopupParam(int missionId, string title, string message, bool isNew)
    {
        this.m_title.text = title;
        this.m_message.text = message;
        this.m_newBatch.gameObject.SetActive(isNew);
        this.setReward(missionId);
    }

    private void setReward(int missionId)
    {
        DBRecord.mstSetItem[] rewards = WebApiUtility.getMissionSetItemArray(missionId);
        int childCount = this.m_rewardParent.transform.childCount;
        // Uses child slot i for reward i, so the reward parent needs as many children as there are
        // rewards and at least two; e.g. one reward shows slot 0 and hides slot 1.
        for (int localIndex = 0; localIndex < rewards.Length; localIndex++)
        {
            DBRecord.mstSetItem reward = rewards[localIndex];
            GameObject gameObject = this.m_rewardParent.transform.GetChild(localIndex).gameObject;
            gameObject.SetActive(true);
            Image img = gameObject.transform.Find("Image").GetComponent<Image>();
            Text val = gameObject.transform.Find("Text").GetComponent<Text>();
            MissionCellControl.setRewardIcon(img, reward);
            // Count label, e.g. data_num 3 gives x3.
            val.text = string.Format("{0}{1}", "x", reward.data_num);
        }
        for (int i = rewards.Length; i < 2; i++)
        {
            this.m_rewardParent.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// isClear is the user's clear flag; any non-zero value counts as cleared.
    /// </summary>
    private void setMoveSceneName(string type, int isClear)
    {
        // Maps the master mission type to the scene where the mission can be worked on; several
        // types share a scene.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("wear", "EquipJobForm");
        dictionary.Add("party", "MemoryForm");
        dictionary.Add("coin", "AreaSelect");
        dictionary.Add("friend_apply", "Friend");
        dictionary.Add("friend_number", "Friend");
        dictionary.Add("job_unlock", "AreaSelect");
        dictionary.Add("coin_total", "AreaSelect");
        dictionary.Add("continue", "AreaSelect");
        dictionary.Add("now_end", "AreaSelect");
        dictionary.Add("chara_level", "AreaSelect");
        dictionary.Add("item_number", "AreaSelect");
        dictionary.Add("enemy_number", "AreaSelect");
        dictionary.Add("build", "EquipJobForm");
        dictionary.Add("world_open", "AreaSelect");
        dictionary.Add("gacha", "Gacha");
        dictionary.Add("support", "AreaSelect");
        Dictionary<string, string> dictionary2 = dictionary;
        if (!dictionary2.ContainsKey(type))
        {
            this.m_moveSceneName = string.Empty;
        }
        else
        {
            this.m_moveSceneName = dictionary2[type];
        }
        // With no target scene, the try button is hidden and the back button is moved to x 0.
        if (string.IsNullOrEmpty(this.m_moveSceneName))
        {
            this.m_tryButton.gameObject.SetActive(false);
            Vector3 localPosition = this.m_cancelButton.transform.localPosition;
            localPosition.x = 0f;
            this.m_cancelButton.transform.localPosition = localPosition;
        }
        else if (isClear != 0)
        {
            this.m_tryButton.gameObject.SetActive(false);
            Vector3 localPosition2 = this.m_cancelButton.transform.localPosition;
            localPosition2.x = 0f;
            this.m_cancelButton.transform.localPosition = localPosition2;
        }
        else
        {
            // The back button mirrors the try button, e.g. a try button at x 150 puts back at x
            // -150.
            this.m_tryButton.gameObject.SetActive(true);
            Vector3 localPosition3 = this.m_cancelButton.transform.localPosition;
            localPosition3.x = -this.m_tryButton.transform.localPosition.x;
            this.m_cancelButton.transform.localPosition = localPosition3;
        }
    }
}
