/*
 * Fills one entry of the multi room list with the leader's bust-up image, a creation time, three
 * member slots and a selection frame. Each entry also keeps a click callback and the ROOM_VALUE it
 * stands for, which callers read back through GetRoomData. SetBaseImage must run before
 * SetSlotData, because each slot copies the cached base and flag sprites at the moment it is
 * filled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiRoomNodeController : MonoBehaviour
{
    [SerializeField]
    private Image leaderBustupImage;

    [SerializeField]
    private Text time;

    [SerializeField]
    private Button button;

    [SerializeField]
    private Image SelectFrame;

    [SerializeField]
    private Image userImageS1;

    [SerializeField]
    private Text rank1;

    [SerializeField]
    private Text name1;

    [SerializeField]
    private Image leaderFrame1;

    [SerializeField]
    private Image leaderFlagImage1;

    [SerializeField]
    private Text defaultMessage1;

    [SerializeField]
    private Image baseImage1;

    [SerializeField]
    private Image userImageS2;

    [SerializeField]
    private Text rank2;

    [SerializeField]
    private Text name2;

    [SerializeField]
    private Image leaderFrame2;

    [SerializeField]
    private Image leaderFlagImage2;

    [SerializeField]
    private Text defaultMessage2;

    [SerializeField]
    private Image baseImage2;

    [SerializeField]
    private Image userImageS3;

    [SerializeField]
    private Text rank3;

    [SerializeField]
    private Text name3;

    [SerializeField]
    private Image leaderFrame3;

    [SerializeField]
    private Image leaderFlagImage3;

    [SerializeField]
    private Text defaultMessage3;

    [SerializeField]
    private Image baseImage3;

    /// <summary>
    /// Slot background sprite cached by SetBaseImage; it is copied into each slot as SetSlotData
    /// fills it.
    /// </summary>
    private Sprite baseImage;

    /// <summary>
    /// Leader flag sprite; its rect width also sets the width of the flag image.
    /// </summary>
    private Sprite flgImage;

    private ROOM_VALUE roomData;

    public void SetBaseImage(Sprite flg, Sprite baseImg)
    {
        this.flgImage = flg;
        this.baseImage = baseImg;
    }

    public void SetLeaderImage(Sprite sp)
    {
        this.leaderBustupImage.sprite = sp;
    }

    /// <summary>
    /// Shows only the hour and minute of the parsed time, zero-padded, so 9:05 displays as "09:05"
    /// followed by the fixed suffix.
    /// </summary>
    public void SetTime(string time)
    {
        DateTime dateTime = DateTime.Parse(time);
        this.time.text = string.Format("{0:00}:{1:00} 作成", dateTime.Hour, dateTime.Minute);
    }

    /// <summary>
    /// Index 0, 1 or 2 selects a slot, and any other index does nothing. Filling a slot hides its
    /// default message and shows the parent of its rank text.
    /// </summary>
    public void SetSlotData(int index, Sprite sp, string rank, string userName, bool isLeader)
    {
        switch (index)
        {
        case 0:
            this.userImageS1.sprite = sp;
            this.defaultMessage1.gameObject.SetActive(false);
            this.rank1.transform.parent.gameObject.SetActive(true);
            this.rank1.text = rank;
            this.name1.text = userName;
            this.baseImage1.sprite = this.baseImage;
            // For the leader, the flag image width is set to the sprite's rect width and the
            // height is kept. The leader frame is only ever switched on here, never off.
            if (isLeader)
            {
                this.leaderFrame1.gameObject.SetActive(true);
                this.leaderFlagImage1.sprite = this.flgImage;
                Vector2 sizeDelta = this.leaderFlagImage1.rectTransform.sizeDelta;
                sizeDelta.x = this.flgImage.rect.width;
                this.leaderFlagImage1.rectTransform.sizeDelta = sizeDelta;
            }
            break;
        case 1:
            this.userImageS2.sprite = sp;
            this.defaultMessage2.gameObject.SetActive(false);
            this.rank2.transform.parent.gameObject.SetActive(true);
            this.rank2.text = rank;
            this.name2.text = userName;
            this.baseImage2.sprite = this.baseImage;
            if (isLeader)
            {
                this.leaderFrame2.gameObject.SetActive(true);
                this.leaderFlagImage2.sprite = this.flgImage;
                Vector2 sizeDelta2 = this.leaderFlagImage2.rectTransform.sizeDelta;
                sizeDelta2.x = this.flgImage.rect.width;
                this.leaderFlagImage2.rectTransform.sizeDelta = sizeDelta2;
            }
            break;
        case 2:
            this.userImageS3.sprite = sp;
            this.defaultMessage3.gameObject.SetActive(false);
            this.rank3.transform.parent.gameObject.SetActive(true);
            this.rank3.text = rank;
            this.name3.text = userName;
            this.baseImage3.sprite = this.baseImage;
            if (isLeader)
            {
                this.leaderFrame3.gameObject.SetActive(true);
                this.leaderFlagImage3.sprite = this.flgImage;
                Vector2 sizeDelta3 = this.leaderFlagImage3.rectTransform.sizeDelta;
                sizeDelta3.x = this.flgImage.rect.width;
                this.leaderFlagImage3.rectTransform.sizeDelta = sizeDelta3;
            }
            break;
        }
    }

    public void SetSelectStatus(bool isSelect)
    {
        this.SelectFrame.gameObject.SetActive(isSelect);
    }

    /// <summary>
    /// Every call adds another listener, so calling it twice makes one click run the callback
    /// twice.
    /// </summary>
    public void SetCallback(Action callback)
    {
        this.button.onClick.AddListener(delegate
        {
            callback();
        });
    }

    /// <summary>
    /// Stored only so that list code can later retrieve the room behind this node.
    /// </summary>
    public void SetRoomData(ROOM_VALUE data)
    {
        this.roomData = data;
    }

    public ROOM_VALUE GetRoomData()
    {
        return this.roomData;
    }
}
