/*
 * Shows a zero-padded minutes:seconds countdown to a target moment measured against the
 * server-synchronized clock from WebApi. The CountTime coroutine re-renders the text every frame
 * until no whole seconds remain. StartCountDown arms it once from a room wait end time, while
 * SetTime and SetTimeForMember restart it with a callback; the member variant runs one second
 * longer. When the countdown ends, the component marks itself timed out, adjusts the leave buttons
 * and any open leave popup on the multi quest start canvas, and only then invokes the callback.
 */
using LitJson;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ControlLeftTime : MonoBehaviour
{
    public enum TYPE_TIME
    {
        LEADER,
        MEMBER
    }

    /// <summary>
    /// Title text that SetTime writes; SetLeavingButtonState compares the title against the same
    /// literal to choose its branch.
    /// </summary>
    private const string TITLE_COUNTDOWN = "出発まで";

    /// <summary>
    /// Remaining-second threshold at or below which the time text turns red.
    /// </summary>
    private static readonly int ALERT_TIME = 10;

    [SerializeField]
    private Text time;

    [SerializeField]
    private Text title;

    [SerializeField]
    private GameObject[] _leavingButtons;

    /// <summary>
    /// Target moment; the remaining time is always this minus the server-synchronized now.
    /// </summary>
    private DateTime leftTime;

    private Action callback;

    /// <summary>
    /// Makes StartCountDown a one-shot, so room checks that call it on every reply don't restart
    /// the coroutine; SetTime does not consult it.
    /// </summary>
    private bool isInitialize;

    private bool _isTimeUp;

    /// <summary>
    /// Cleared after the first recolor, so the red color is applied at most once per component.
    /// </summary>
    private bool canChangeColor = true;

    private void Start()
    {
    }

    public void StartCountDown(string roomWaitEndTime)
    {
        if (!this.isInitialize)
        {
            this.isInitialize = true;
            this._isTimeUp = false;
            this.leftTime = DateTime.Parse(roomWaitEndTime);
            this.UpdateTimeText();
            base.StartCoroutine("CountTime");
        }
    }

    /// <summary>
    /// Runs one iteration per frame and exits when the truncated remaining seconds drop to zero or
    /// below; the callback fires only after SetLeavingButtonState has run.
    /// </summary>
    private IEnumerator CountTime()
    {
        int span = this.UpdateTimeText();
        while (span > 0)
        {
            if (this.canChangeColor && span <= ControlLeftTime.ALERT_TIME)
            {
                this.time.color = new Color(1f, 0.1f, 0.2f);
                this.canChangeColor = false;
            }
            yield return null;
            span = this.UpdateTimeText();
        }
        this.SetLeavingButtonState(false);
        if (this.callback != null)
        {
            this.callback();
        }
    }

    /// <summary>
    /// Formats the Minutes and Seconds components, not the totals: 75 s left gives "01:15", and
    /// 3725 s gives "02:05" because whole hours are dropped. Only a negative Seconds part is
    /// clamped to 0.
    /// </summary>
    private int UpdateTimeText()
    {
        TimeSpan timeSpan = this.leftTime - WebApi.GI().nowSyncTimeServer;
        this.time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, (0 <= timeSpan.Seconds) ? timeSpan.Seconds : 0);
        // The int cast truncates toward zero, so 0.9 s left returns 0 and ends the CountTime loop.
        return (int)timeSpan.TotalSeconds;
    }

    /// <summary>
    /// Converts an absolute time string into seconds from the server's now and defers to the float
    /// overload, which turns it back into the same target moment.
    /// </summary>
    public void SetTime(string time, Action callback)
    {
        DateTime dateTime = DateTime.Parse(time);
        TimeSpan timeSpan = dateTime - WebApi.GI().nowSyncTimeServer;
        this.SetTime((float)timeSpan.TotalSeconds, callback);
    }

    public void SetTime(float time, Action callback)
    {
        // Stopping by name works because the coroutine is always started by the same string, so a
        // restart never leaves two loops updating the text and firing callbacks.
        base.StopCoroutine("CountTime");
        this.callback = callback;
        this.title.text = "出発まで";
        this.leftTime = WebApi.GI().nowSyncTimeServer.AddSeconds((double)time);
        this.UpdateTimeText();
        base.StartCoroutine("CountTime");
    }

    public void StopTime(ControlLeftTime.TYPE_TIME type)
    {
        string methodName = string.Empty;
        switch (type)
        {
        case ControlLeftTime.TYPE_TIME.LEADER:
            methodName = "CountTime";
            break;
        case ControlLeftTime.TYPE_TIME.MEMBER:
            methodName = "CountTime";
            break;
        }
        base.StopCoroutine(methodName);
    }

    public void SetTimeForMember(string time, Action callback)
    {
        DateTime dateTime = DateTime.Parse(time);
        TimeSpan timeSpan = dateTime - WebApi.GI().nowSyncTimeServer;
        this.SetTimeForMember((float)timeSpan.TotalSeconds, callback);
    }

    /// <summary>
    /// The extra second makes a member's callback fire about one second after the leader's for the
    /// same end time.
    /// </summary>
    public void SetTimeForMember(float time, Action callback)
    {
        this.SetTime(time + 1f, callback);
    }

    /// <summary>
    /// The default state of false disables the buttons; only buttons that are currently active are
    /// touched, and only when the title differs from the countdown title.
    /// </summary>
    private void SetLeavingButtonState(bool state = false)
    {
        this._isTimeUp = true;
        if (!this.title.text.Equals("出発まで"))
        {
            for (int i = 0; i < this._leavingButtons.Length; i++)
            {
                if (this._leavingButtons[i].activeSelf)
                {
                    this._leavingButtons[i].GetComponent<ScrollUiButton>().interactable = state;
                }
            }
        }
        // The canvas is found by name; if its leave popup is open it is closed, and the title
        // decides between resuming room checks and leaving the room through the server.
        GameObject gameObject = GameObject.Find("Canvas_MultiQuestStart");
        if (gameObject != null && gameObject.transform.FindChild("Popup_Leave/Canvas_Popup").gameObject.activeSelf)
        {
            gameObject.transform.FindChild("Popup_Leave/Canvas_Popup").gameObject.SetActive(false);
            if (this.title.text.Equals("出発まで"))
            {
                gameObject.GetComponent<ControlMultiQuestStart>().ResetUpdateTime();
            }
            else
            {
                WebApi.GI().Multi_RoomLeave(delegate(JsonData org)
                {
                    gameObject.GetComponent<ControlMultiQuestStart>().UpdateDisable();
                    MonoSingleton<RoomData>.instance.SetRoomBreakupFlg(true);
                    MonoSingleton<SceneManager>.instance.sceneBack();
                }, null);
            }
        }
    }

    /// <summary>
    /// True once a countdown has ended; only the first StartCountDown call clears it.
    /// </summary>
    public bool isTimeUp()
    {
        return this._isTimeUp;
    }
}
