/*
 * Fills one mission row from a MissionList.MissionData and its reward items. setParam sets the
 * texts first, then the reward button state, the reward slots, the limit date and the overlay
 * marks. When a mission is cleared but unclaimed, the reward button calls
 * MissionConnection.runTakeMissionReward, so the missionConnection setter must have been given a
 * value before a tap. takeReward later switches the row to the claimed look. MissionPopup and
 * MissionList share the static icon lookup and the limit check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionCellControl : MonoBehaviour
{
    // ミッションクリア印の画像
    private static readonly string IMAGE_MARK_PATH = "new/Mission/mark";
    // NEW!の画像
    private static readonly string IMAGE_NEW_PATH = "new/Mission/batch_new";
    // クリア印の座標
    private static readonly Vector3 POS_CLEAR_MARK = new Vector3(100f, 0f, 0f);
    // new印の座標
    private static readonly Vector3 POS_NEW_IMAGE = new Vector3(220f, 38f, 0f);
    // 1報酬が占める幅
    private const float REWARD_WIDTH = 90f;
    // 日時のフォーマット
    public static readonly string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    // 無期限の場合の開始時刻
    private static readonly DateTime NO_LIMIT_START_TIME = DateTime.ParseExact("2000-01-01 00:00:00", DATETIME_FORMAT, null);
    // 通信クラス
    private MissionConnection m_missionConnection;
    // 追加画像
    [SerializeField]
    private GameObject m_addImagePrefab;

    // UIの子
    [SerializeField]
    private Text m_title;

    [SerializeField]
    private Text m_description;

    [SerializeField]
    private Text m_limitDate;

    [SerializeField]
    private Button m_rewardButton;

    [SerializeField]
    private Text m_rewardButtonText;

    [SerializeField]
    private GameObject[] m_rewardList;

    /// <summary>
    /// Master mission id of the row; MissionList reads it to open the detail popup for this row.
    /// </summary>
    private int m_missionId;

    public MissionConnection missionConnection
    {
        set
        {
            this.m_missionConnection = value;
        }
    }

    public int missionId
    {
        get
        {
            return this.m_missionId;
        }
    }

    /// <summary>
    /// Switches the row to the claimed state; the id 0 does no harm because only the unclaimed
    /// branch of SetStatus uses the id.
    /// </summary>
    public void takeReward()
    {
        this.SetStatus(true, true, 0);
    }


    public void setParam(MissionList.MissionData data, ref DBRecord.mstSetItem[] rewards)
    {
        this.m_missionId = data.mstMissionId;
        this.m_title.text = data.title;
        this.m_description.text = data.description;

        this.SetStatus(data.isClear, data.isAccept, this.m_missionId);
        this.SetReward(rewards);
        this.SetLimitTime(data.isLimiteMission, data.start, data.end);

        // The cleared mark is added for any cleared mission, claimed or not, while the NEW badge
        // follows the user record's new flag.
        if (data.isClear)
        {
            this.AddClearedMark();
        }

        if (data.isNew)
        {
            this.AddNewImage();
        }
    }

    public void AddClearedMark()
    {
        this.AddImage(MissionCellControl.IMAGE_MARK_PATH, MissionCellControl.POS_CLEAR_MARK);
    }

    public void AddNewImage()
    {
        this.AddImage(MissionCellControl.IMAGE_NEW_PATH, MissionCellControl.POS_NEW_IMAGE);
    }

    private Image AddImage(string path, Vector3 pos)
    {
        // pos is given in the row's space; SetParent below keeps the world position by default, so
        // the image lands at pos relative to the row, e.g. POS_NEW_IMAGE sits 220 right and 38 up.
        GameObject gameObject = UnityEngine.Object.Instantiate(this.m_addImagePrefab, base.transform.TransformPoint(pos), Quaternion.identity) as GameObject;
        gameObject.transform.SetParent(base.transform);
        gameObject.transform.localScale = base.transform.localScale;
        Image component = gameObject.GetComponent<Image>();
        component.sprite = Resources.Load<Sprite>(path);
        component.SetNativeSize();
        Vector3 localScale = component.transform.localScale;
        return component;
    }

    /// <summary>
    /// Three states: not cleared shows 未達成 on a darker button; cleared and claimed disables both
    /// the row and the button and greys them; cleared but unclaimed enables the button and keeps
    /// its colour.
    /// </summary>
    private void SetStatus(bool isClear, bool isAccept, int mstMissionId)
    {
        UnityEngine.UI.Image image = this.m_rewardButton.GetComponent<Image>();
        Color color = image.color;
        string text = "未達成";
        if (isClear)
        {
            if (isAccept)
            {
                base.GetComponent<ScrollUiButton>().interactable = false;

                this.m_rewardButton.interactable = false;
                text = "受取済";
                color = new Color(0.4f, 0.4f, 0.4f);
                base.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            }
            else
            {
                this.m_rewardButton.interactable = true;
                text = "受け取る";
                // Listeners are cleared first so that a row set up more than once sends only one
                // claim request per tap.
                this.m_rewardButton.onClick.RemoveAllListeners();
                this.m_rewardButton.onClick.AddListener(delegate ()
                {
                    this.m_missionConnection.runTakeMissionReward(mstMissionId);
                });
            }
        }
        else
        {
            color = new Color(0.6f, 0.6f, 0.6f);
        }
        this.m_rewardButtonText.text = text;
        image.color = color;
    }

    private void SetReward(DBRecord.mstSetItem[] rewards)
    {
        // Fills slot i with reward i up to the shorter array; rewards beyond the slots are not
        // shown. With one reward and three slots, slot 0 is filled and the next loop hides slots 1
        // and 2.
        for (int i = 0; i < rewards.Length && i < this.m_rewardList.Length; i++)
        {
            DBRecord.mstSetItem mstSetItem = rewards[i];
            this.AddReward(this.m_rewardList[i], base.transform, mstSetItem);
        }
        for (int j = rewards.Length; j < this.m_rewardList.Length; j++)
        {
            this.m_rewardList[j].SetActive(false);
        }
    }

    private void AddReward(GameObject obj, Transform parent, DBRecord.mstSetItem reward)
    {
        obj.SetActive(true);
        obj.transform.localScale = parent.localScale;
        Image component = obj.transform.Find("Image").GetComponent<Image>();
        Text component2 = obj.transform.Find("Text").GetComponent<Text>();
        MissionCellControl.setRewardIcon(component, reward);
        // Count label, e.g. data_num 5 gives ×5.
        component2.text = string.Format("{0}{1}", "×", reward.data_num);
    }

    /// <summary>
    /// Picks the icon by data_type. The three currencies load fixed sprites; the others look up
    /// their master record by data_id and load its image. Still icons get an ic_ prefix, and
    /// equipment materials use the equipment image with _t appended. An unknown type leaves the
    /// sprite unchanged.
    /// </summary>
    public static void setRewardIcon(Image img, DBRecord.mstSetItem setItem)
    {
        switch (setItem.data_type)
        {
            case "fureai_point":
                img.sprite = Resources.Load<Sprite>("new/Icon/Item/item_icon_00");
                break;
            case "free_gem":
                img.sprite = Resources.Load<Sprite>("new/Icon/Item/item_icon_01");
                break;
            case "coin":
                img.sprite = Resources.Load<Sprite>("new/Icon/Item/item_icon_02");
                break;
            case "item":
                DBRecord.mstItem mstItem = WebApiUtility.getMstItem(setItem.data_id);
                AssetBundleUtility.setItemIconImage(img, mstItem.image_id);
                break;
            case "equip":
                DBRecord.mstEquip mstEquip = WebApiUtility.getMstEquip(setItem.data_id);
                AssetBundleUtility.setEquipmentIconImage(img, mstEquip.image_id);
                break;
            case "still":
                DBRecord.mstStill mstStill = WebApiUtility.getMstStill(setItem.data_id);
                AssetBundleUtility.setStillIconImage(img, "ic_" + mstStill.image_id);
                break;
            case "equip_material":
                DBRecord.mstEquip material = WebApiUtility.getMstEquip(setItem.data_id);
                AssetBundleUtility.setEquipmentIconImage(img, material.image_id + "_t");
                break;
        }
    }

    private void SetLimitTime(bool isLimitMission, DateTime start, DateTime end)
    {
        string text = string.Empty;
        // The end time, written as month/day hour:minute followed by まで, appears only for limited
        // missions whose start is not the unlimited sentinel; otherwise the date's container is
        // hidden.
        if (this.checkLimitMisison(isLimitMission, start))
        {
            this.m_limitDate.transform.parent.parent.gameObject.SetActive(true);
            text = end.ToString("MM/dd HH:mm") + "まで";
            this.m_limitDate.text = text;
        }
        else
        {
            this.m_limitDate.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Static form for master rows before any MissionData exists; ParseExact throws if
    /// start_datetime does not match DATETIME_FORMAT.
    /// </summary>
    public static bool checkLimitMission(DBRecord.mstMission mission)
    {
        DateTime dateTime = DateTime.ParseExact(mission.start_datetime, MissionCellControl.DATETIME_FORMAT, null);
        return mission.limited_flg != 0 && MissionCellControl.NO_LIMIT_START_TIME != dateTime;
    }

    private bool checkLimitMisison(bool isLimite, DateTime startTime)
    {
        return isLimite && MissionCellControl.NO_LIMIT_START_TIME != startTime;
    }
}
