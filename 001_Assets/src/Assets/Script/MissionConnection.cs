/*
 * Claims a mission reward and reports the result. runTakeMissionReward maps the master mission id
 * to the user mission record and calls the server. The callback lists every reward taken in the
 * result popup, shows the popup, and has MissionList mark the tapped mission as claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionConnection : MonoBehaviour
{
    // 報酬表示 ポップアップ
    [SerializeField]
    private PopupController m_resultPopup;
    // 報酬表示 テキスト
    [SerializeField]
    private Text m_resultText;
    // ミッションリスト
    [SerializeField]
    private MissionList m_missionList;

    public void runTakeMissionReward(int mstMissionId)
    {
        DBRecord.trnUserMission trnMission = WebApiUtility.getTrnUserMission(mstMissionId);
        // A mission with no user record cannot be claimed, so the tap does nothing.
        if (trnMission == null) { return; }

        int trnMissionId = trnMission.id;

        WebApi.GI().Mission_TakeReward(delegate (DBRecord.TakeRewardParam param)
        {
            this.ShowMissionReward(param, mstMissionId);
        }, trnMissionId);
    }

    private void ShowMissionReward(DBRecord.TakeRewardParam param, int mstMissionId)
    {
        string text = "以下のミッション報酬を受け取りました。\n\n";
        // takes maps user mission ids, held as strings, to whether each was taken; int.Parse
        // throws on a key that is not a number, and failed entries add nothing.
        foreach(var pair in param.takes)
        {
            if (pair.Value)
            {
                // 成功
                DBRecord.trnUserMission trnMission = WebApiUtility.getTrnUserMission_DataId(int.Parse(pair.Key));
                if (trnMission != null)
                {
                    DBRecord.mstSetItem[] array = WebApiUtility.getMissionSetItemArray(trnMission.mission_info_id);

                    foreach (DBRecord.mstSetItem setItem in array)
                    {
                        string rewardName = this.getRewardName(setItem);
                        // The count is appended only above one, e.g. 100 coins gives コイン × 100,
                        // while a single item shows just its name.
                        if (1 < setItem.data_num)
                        {
                            rewardName = rewardName + " × " + setItem.data_num;
                        }

                        text += rewardName + "\n";
                    }
                }
            }
        }

        if (!string.IsNullOrEmpty(text))
        {
            this.m_resultText.text = text;
        }

        this.m_resultPopup.gameObject.SetActive(true);

        // Only the tapped mission is updated in the list, by its master id.
        this.m_missionList.UpdateList(mstMissionId);

    }

    /// <summary>
    /// Names for the six handled data_type values; any other type, such as equip_material, gives an
    /// empty string.
    /// </summary>
    private string getRewardName(DBRecord.mstSetItem setItem)
    {
        string text = string.Empty;
        switch (setItem.data_type)
        {
            case "fureai_point":
                text = "ゆうしゃP";
                break;
            case "free_gem":
                text = "ゆうしゃ石";
                break;
            case "coin":
                text = "コイン";
                break;
            case "item":
                text = WebApiUtility.getMstItem(setItem.data_id).name;
                break;
            case "equip":
                text = WebApiUtility.getMstEquip(setItem.data_id).name;
                break;
            case "still":
                text = WebApiUtility.getMstStill(setItem.data_id).name;
                break;
        }
        return text;
    }
}
