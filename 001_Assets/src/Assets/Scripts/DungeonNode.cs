/*
 * Fills one normal quest row from three records: the master dungeon, the user's progress and the
 * world. It sets the title, new mark, time limit, clear time, star rank, result mark, closing-time
 * label and job-reward chest in a single pass of setNormalNode. When there is no progress record,
 * it only swaps the row's background sprite and returns, leaving everything else as the prefab has
 * it. GetLimitDateText is static, so the closing-time text can be worked out without a row; it
 * returns null when no end time applies.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DungeonNode : MonoBehaviour
{
    private const string STAR_ICON1_PATH = "new/AreaSelect/star_icon1";
    private const string STAR_ICON2_PATH = "new/AreaSelect/star_icon2";

    private const string RESULT_SUCCESS_IMG_PATH = "new/AreaSelect/log_success_icon";
    private const string RESULT_MISTAKE_IMG_PATH = "new/AreaSelect/log_mistake_icon";
    
    private const string TRESUREBOX_ICON1_PATH = "new/AreaSelect/strongbox_icon1";
    private const string TRESUREBOX_ICON2_PATH = "new/AreaSelect/strongbox_icon2";

    private const string ITEM_ICON_PATH = "new/Icon/Item/";

    [SerializeField]
    private Sprite[] jobIconSprites;
    [SerializeField]
    private Text Title;
    [SerializeField]
    private GameObject NewIcon;
    [SerializeField]
    private Text TimeLimit;
    [SerializeField]
    private Text ClearTime;
    [SerializeField]
    private GameObject StarParent;
    [SerializeField]
    private Image ResultImage;
    [SerializeField]
    private GameObject LimitedTimeDffer;

    [SerializeField]
    private Image BoxIcon;
    [SerializeField]
    private Image JobIcon;

    void Start()
    {
    }

    public void setNormalNode(DBRecord.mstDungeon mstDungeon, DBRecord.trnUserDungeon trnDungeon,DBRecord.mstWorld mstWorld)
    {
        if (trnDungeon == null)
        {
            gameObject.GetComponent<Image>().sprite =Resources.Load<Sprite>("new/AreaSelect/quest_base_win2");
            return;
        }

        Title.text = mstDungeon.name;

        if (trnDungeon.challenge_flg == 0)
        {
            NewIcon.SetActive(true);
        }
        else
        {
            NewIcon.SetActive(false);
        }

        // Seconds are added to tick zero and printed as a clock, so a limit_time of 3725 shows
        // 01:02:05.
        DateTime limitDate = new DateTime((long)0).AddSeconds(mstDungeon.limit_time);
        TimeLimit.text = limitDate.ToString("HH:mm:ss");

        if (trnDungeon.clear_flg == 1)
        {
            ClearTime.gameObject.SetActive(true);

            DateTime clearDate = new DateTime((long)0).AddSeconds(trnDungeon.clear_time);
            ClearTime.text = clearDate.ToString("HH:mm:ss");
        }

        // All three stars get STAR_ICON2 first. The loop below then switches the first clear_rank
        // children to STAR_ICON1, going by child order rather than by name, so a rank of 2 fills
        // the first two.
        StarParent.transform.FindChild("StarLeft").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);
        StarParent.transform.FindChild("StarCenter").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);
        StarParent.transform.FindChild("StarRight").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);
        for (int i = 0; i < trnDungeon.clear_rank; i++)
        {
            StarParent.transform.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON1_PATH);
        }
        if (trnDungeon.clear_flg == 1)
        {
            ResultImage.gameObject.SetActive(true);
        }

        string endTimeText = GetLimitDateText(mstWorld, mstDungeon);

        if(!string.IsNullOrEmpty(endTimeText))
        {
            LimitedTimeDffer.gameObject.SetActive(true);

            Text LimitedTimeText = LimitedTimeDffer.transform.Find("Text").GetComponent<Text>();
            LimitedTimeText.text = endTimeText;
        }
        else
        {
            LimitedTimeDffer.gameObject.SetActive(false);
        }


        // ジョブ報酬はいるかどうか

        var jobNum = mstDungeon.unlock_job_info_id - 1;

        // unlock_job_info_id is one-based into jobIconSprites: id 1 uses element 0, and 0 means no
        // job reward, shown with the plain chest.
        if (mstDungeon.unlock_job_info_id != 0) 
        {
            BoxIcon.sprite = Resources.Load<Sprite>(TRESUREBOX_ICON2_PATH);

            JobIcon.gameObject.SetActive(true);
            JobIcon.sprite = jobIconSprites[jobNum];
        }
        else
        {
            BoxIcon.sprite = Resources.Load<Sprite>(TRESUREBOX_ICON1_PATH);
            JobIcon.gameObject.SetActive(false);
        }
    }

    public static string GetLimitDateText(DBRecord.mstWorld mstWorld, DBRecord.mstDungeon mstDungeon)
    {
        DateTime startTime;
        // A failed parse leaves the out value at DateTime.MinValue, so an empty world start and
        // end compare equal.
        DateTime.TryParse(mstWorld.start_time, out startTime);
        DateTime endTime;
        DateTime.TryParse(mstWorld.end_time, out endTime);

        bool isEventLimit = false;

        // Differing start and end times mark a timed event. Equal ones with repeat_type 1 use
        // 23:59 of the current day as the end, because the parsed text carries no date.
        if (!startTime.Equals(endTime))
        {
            isEventLimit = true;
        }
        else if (mstWorld.repeat_type == 1)
        {
            endTime = DateTime.Parse("23:59");
            isEventLimit = true;
        }

        DateTime dungeonEndTime;
        var isParse = System.DateTime.TryParse(mstDungeon.end_season,out dungeonEndTime);
        // When both limits apply, the earlier one wins: a dungeon season ending after the event
        // end shows the event end instead.
        if(isEventLimit)
        {
            if (isParse)
            {
                if (endTime < dungeonEndTime)
                {
                    dungeonEndTime = endTime;
                }
            }
            else
            {
                dungeonEndTime = endTime;
            }
        }

        // MinValue here means no source gave an end time; setNormalNode hides the label when null
        // comes back.
        if (!dungeonEndTime.Equals(DateTime.MinValue))
        {
            var endTimeText = dungeonEndTime.ToString("MM/dd HH:mm まで");

            return endTimeText;
        }

        return null;
    }
}
