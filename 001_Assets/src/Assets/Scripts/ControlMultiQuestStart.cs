/*
 * Runs the multiplayer quest waiting room by polling the server with Multi_RoomCheck from Update
 * whenever isCanConnect allows. Each request first clears isCanConnect through UpdateDisable, and
 * a delayed Invoke of ResetUpdateTime, timed by the room_check_interval setting, reopens polling.
 * Replies refresh the player's quest status, the room data, member slots, timers and item toggles.
 * After the leader presses start, later checks send startWait=1; when the server returns
 * start-wait params the leader's timer schedules FinalCheck, which starts the dungeon on code
 * 21046, while members run their own countdown and follow-up checks. Codes 21045 and 21047 set the
 * breakup flag and go back a scene.
 */
using DBRecord;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ControlMultiQuestStart : MonoBehaviour
{
    public enum MULTI_STATUS
    {
        MULTI_QUEST_STATUS_NOT_ACTION,
        MULTI_QUEST_STATUS_ENTRANCE_ROOM,
        MULTI_QUEST_STATUS_START_QUEST,
        MULTI_QUEST_STATUS_EXIT_ROOM
    }

    private const float UPDATE_TIME = 5f;

    /// <summary>
    /// Setting key that gives the delay, in whole seconds, between a countdown ending and the final
    /// room check.
    /// </summary>
    private const string MST_VALUE_SETTING_LAST_SECOND = "last_room_check_second";

    private const string ERROR_CODE_SUCCESS_1 = "0";

    private const string ERROR_CODE_SUCCESS_2 = "20000";

    private const string ERROR_CODE_FORCE_EXIT = "21045";

    private const string ERROR_CODE_NOT_CHANGE = "21046";

    private const string ERROR_CODE_ROOM_BREAKUP = "21047";

    /// <summary>
    /// Divisor that maps an HP sum onto a 0..1 gauge fraction.
    /// </summary>
    private const int GAUGE_MAX = 9999;

    private const string KEY_ERROR_CODE = "ErrorCode";

    private const string KEY_ROOM_DATA = "RoomData";

    private const string KEY_PARAMS = "params";

    private const string KEY_PARAMS_START_WAIT = "startWait";

    private const string KEY_PARAMS_USE_NOW_END = "useNowEnd";

    private const string KEY_PARAMS_USE_EXP_UP = "useExpUp";

    private const string KEY_PARAMS_USE_RARE_DROP_UP = "useRareDropUp";

    private const string KEY_PARAMS_START_WAIT_END_TIME = "startWaitEndTime";

    private const string KEY_PARAMS_ROOM_END_WAIT_TIME = "roomWaitEndTime";

    [SerializeField]
    private CharacterParameterSettingForMulti[] members;

    [SerializeField]
    private QuestStartButtonControl buttonStatus;

    [SerializeField]
    private Button startButton;

    [SerializeField]
    private ScrollUiButton expUpButton;

    [SerializeField]
    private ScrollUiButton nowEndButton;

    [SerializeField]
    private ControlLeftTime timer;

    [SerializeField]
    private GameObject standbyCanvas;

    [SerializeField]
    private Text debugStatus;

    [SerializeField]
    private Text debugContent;

    [SerializeField]
    private InitItemPopup itemPopup;

    [SerializeField]
    private PopupController leavePopup;

    [SerializeField]
    private PopupController countDownPopup;

    [SerializeField]
    private StatusGuageParameterSetting hpGauges;

    [SerializeField]
    private Text hpValue;

    [SerializeField]
    private GameObject _aloneStartPopup;

    /// <summary>
    /// Set once the start countdown has been handled, which stops SetTime from re-arming it;
    /// FinalCheck clears it on a non-start reply so a later startWait reply can arm it again.
    /// </summary>
    private bool alreadySetTime;

    private bool alreadySetTimeForMember;

    private bool startButtonOn;

    /// <summary>
    /// True after the leader's countdown has finished; it blocks re-arming and keeps the breakup
    /// flag from being set when the status falls back to not-action.
    /// </summary>
    private bool isOnTime;

    /// <summary>
    /// While true, Update does no polling, so regular room checks can't overlap the final one.
    /// </summary>
    private bool isFinalChecking;

    private bool isLeader;

    /// <summary>
    /// Polling gate shared by Update, UpdateDisable, ResetUpdateTime and ControlLeftTime; it starts
    /// open so the first frame can poll.
    /// </summary>
    private bool isCanConnect = true;

    public bool isLeave;

    private ControlMultiQuestStart.MULTI_STATUS currentStatus;

    /// <summary>
    /// Ensures the member countdown popup is shown at most once.
    /// </summary>
    private bool isMemberCountdownCheckEnd;

    [SerializeField]
    private Button leaveOkButton;

    /// <summary>
    /// Requires RoomData to be filled before this scene starts, because leadership is decided by
    /// comparing the player's own id with member_1's id.
    /// </summary>
    private void Start()
    {
        this.nowEndButton.disableColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
        this.expUpButton.disableColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
        int id = WebApi.GI().trnUserTable.trn_user_player[0].id;
        DBRecord.MultiRoomData data = MonoSingleton<RoomData>.instance.GetData();
        this.isLeader = (id == data.member_1.player_data_id);
        this.UpdateMultiQuestStatus();
        if (this.isLeader)
        {
            // Only the leader's start button gets a handler; a leader with no other members sees a
            // confirmation popup instead of starting.
            this.startButton.onClick.AddListener(delegate
            {
                if (!this.checkRoomMember())
                {
                    return;
                }
                this.questStartButtonUpdate();
            });
        }
        this.leaveOkButton.onClick.AddListener(delegate
        {
        });
    }

    /// <summary>
    /// The room counts as solo when both member_2 and member_3 have player_data_id 0.
    /// </summary>
    private bool checkRoomMember()
    {
        if (0 == MonoSingleton<RoomData>.instance.GetData().member_2.player_data_id && 0 == MonoSingleton<RoomData>.instance.GetData().member_3.player_data_id)
        {
            this._aloneStartPopup.SetActive(true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Locks all three buttons; the next leader poll sends startWait=1 because startButtonOn stays
    /// true.
    /// </summary>
    private void questStartButtonUpdate()
    {
        this.startButtonOn = true;
        this.startButton.interactable = false;
        this.expUpButton.interactable = false;
        this.nowEndButton.interactable = false;
    }

    public void OnPressAloneQuestStartOkButton()
    {
        this._aloneStartPopup.GetComponent<PopupController>().ClosePopup();
        this.questStartButtonUpdate();
    }

    public void OnPressAloneQuestStartNoButton()
    {
        this._aloneStartPopup.GetComponent<PopupController>().ClosePopup();
    }

    /// <summary>
    /// Stops polling before the leave request so that no room check is sent while the leave is
    /// pending.
    /// </summary>
    private void ExecuteMultiQuestLeave()
    {
        this.UpdateDisable();
        WebApi.GI().Multi_RoomLeave(delegate(JsonData org)
        {
            this.isLeave = true;
            MonoSingleton<SceneManager>.instance.sceneBack();
        }, null);
    }

    private void Update()
    {
        if (this.isFinalChecking)
        {
            return;
        }
        if (this.isCanConnect)
        {
            // Once a multi quest exists, polling is shut off.
            if (QuestManager.MultiQuest != null)
            {
                this.UpdateDisable();
            }
            else if (this.currentStatus == ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_ENTRANCE_ROOM || this.currentStatus == ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_EXIT_ROOM)
            {
                // Skips the request and pauses polling while any member slot reports it is
                // connecting.
                if (!this.IsConnecting())
                {
                    if (this.isLeader)
                    {
                        // Indices 0, 1 and 2 map to useNowEnd, useExpUp and useRareDropUp in that
                        // order; for example [true,false,false] with start pressed sends
                        // (1,0,0,1).
                        bool[] buttonStatus = this.buttonStatus.GetButtonStatus();
                        if (this.isLeave)
                        {
                            return;
                        }
                        this.ExecuteMultiQuestRoomCheck((!buttonStatus[0]) ? 0 : 1, (!buttonStatus[1]) ? 0 : 1, (!buttonStatus[2]) ? 0 : 1, (!this.startButtonOn) ? 0 : 1);
                    }
                    else
                    {
                        // Members never send item or start flags.
                        this.ExecuteMultiQuestRoomCheck(0, 0, 0, 0);
                    }
                }
                else
                {
                    this.UpdateDisable();
                }
            }
            // Runs after the branch above and also shuts off polling for the not-action status.
            if (this.currentStatus == ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_NOT_ACTION)
            {
                this.UpdateDisable();
            }
        }
    }

    /// <summary>
    /// Polling stays off until a reply, a timer or another caller invokes ResetUpdateTime;
    /// SceneDirectionManager.active is false while the request is pending.
    /// </summary>
    private void ExecuteMultiQuestRoomCheck(int useNowEnd = 0, int useExpUp = 0, int useRareDropUp = 0, int startWait = 0)
    {
        this.UpdateDisable();
        SceneDirectionManager.active = false;
        WebApi.GI().Multi_RoomCheck(delegate(JsonData obj)
        {
            SceneDirectionManager.active = true;
            this.UpdateMultiQuestStatus();
            // When the server reports not-action, the breakup flag is set unless the leader's
            // countdown has already finished. The screen then returns if room select is on top of
            // the stack; otherwise it clears the flag and asks MultiRoomController to refresh.
            if (this.currentStatus == ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_NOT_ACTION)
            {
                if (!this.isOnTime)
                {
                    MonoSingleton<RoomData>.instance.SetRoomBreakupFlg(true);
                }
                if (MonoSingleton<SceneManager>.instance.getSceneStackPeek() == "MultiQuestRoomSelect")
                {
                    MonoSingleton<SceneManager>.instance.sceneBack();
                }
                else
                {
                    MonoSingleton<RoomData>.instance.SetRoomBreakupFlg(false);
                    GameObject gameObject = GameObject.Find("MultiRoomController");
                    if (gameObject != null)
                    {
                        MultiRoomController component = gameObject.GetComponent<MultiRoomController>();
                        if (component != null)
                        {
                            component.updateMultiQuestStates();
                        }
                    }
                }
            }
            else if (!this.isLeader && this.currentStatus == ControlMultiQuestStart.MULTI_STATUS.MULTI_QUEST_STATUS_START_QUEST)
            {
                // A member who sees the start status enters the dungeon using the reply parsed as
                // MultiQuestResponse.
                this.buttonStatus.CallMultiStartDungeonForMember(JsonMapper.ToObject<MultiQuestResponse>(obj.ToJson()));
            }
            else
            {
                // Decides whether to schedule the next poll; it is false when a member countdown
                // was just armed, because that countdown's callback drives the next checks.
                bool flag = true;
                if (JsonData.JsonDataContainsKey(obj, "params"))
                {
                    JsonData jsonData = obj["params"];
                    this.timer.StartCountDown(jsonData["roomWaitEndTime"].ToString());
                    if (!this.isLeader && !this.alreadySetTimeForMember && jsonData["startWaitEndTime"] != null)
                    {
                        this.SetTimeForMember(jsonData["startWaitEndTime"].ToString());
                        flag = false;
                    }
                }
                if (flag)
                {
                    mstValueSetting mstValueSetting = WebApiUtility.getMstValueSetting("room_check_interval");
                    // The interval is cast to whole seconds; when the Invoke fires, isCanConnect
                    // reopens and Update polls again.
                    base.Invoke("ResetUpdateTime", (float)((int)mstValueSetting.value));
                }
                this.UpdateRoomData(obj);
            }
        }, useNowEnd, useExpUp, useRareDropUp, startWait);
    }

    private void UpdateRoomData(JsonData obj)
    {
        // Replies without ErrorCode are ignored; 0 and 20000 are processed, and 21046 is processed
        // only before the start countdown has been handled.
        if (!JsonData.JsonDataContainsKey(obj, "ErrorCode"))
        {
            return;
        }
        string text = obj["ErrorCode"].ToString();
        if ("0" == text || "20000" == text || ("21046" == text && !this.alreadySetTime))
        {
            if (JsonData.JsonDataContainsKey(obj, "RoomData"))
            {
                MonoSingleton<RoomData>.instance.ParseJson(obj["RoomData"]);
                this.UpdateMembers();
            }
            if (JsonData.JsonDataContainsKey(obj, "params"))
            {
                JsonData jsonData = obj["params"];
                // A startWait of 1 arms the start countdown, unless the leader's countdown has
                // already finished.
                if (!this.isOnTime && jsonData["startWait"] != null && int.Parse(jsonData["startWait"].ToString()) == 1)
                {
                    this.SetTime(jsonData["startWaitEndTime"].ToString());
                }
                // Each item toggle is shown when its key is present and non-null in params.
                this.buttonStatus.OnSelect_ExpUp.SetActive(null != jsonData["useExpUp"]);
                this.buttonStatus.OnSelect_Return.SetActive(null != jsonData["useNowEnd"]);
            }
        }
        else if ("21045" == text || "21047" == text)
        {
            MonoSingleton<RoomData>.instance.SetRoomBreakupFlg(true);
            MonoSingleton<SceneManager>.instance.sceneBack();
        }
        else
        {
            // Any other code clears isOnTime, so the leader can re-arm on a later reply.
            this.isOnTime = false;
        }
    }

    /// <summary>
    /// For the leader, this cancels the pending poll resume and starts the timer, whose callback
    /// marks isOnTime and schedules the final check; for non-leaders it only sets alreadySetTime.
    /// </summary>
    private void SetTime(string startWaitEndTime)
    {
        if (this.alreadySetTime)
        {
            return;
        }
        if (this.isLeader)
        {
            base.CancelInvoke("ResetUpdateTime");
            this.timer.SetTime(startWaitEndTime, delegate
            {
                this.isOnTime = true;
                this.DelayAndFinalCheckForLeader();
            });
        }
        this.alreadySetTime = true;
    }

    /// <summary>
    /// For example, a setting value of 3 runs FinalCheck 3 s after the countdown reaches zero; the
    /// leave controls are hidden right away.
    /// </summary>
    private void DelayAndFinalCheckForLeader()
    {
        DBRecord.mstValueSetting mstValueSetting = WebApiUtility.getMstValueSetting("last_room_check_second");
        base.Invoke("FinalCheck", (float)((int)mstValueSetting.value));
        this.DisableLeaveButtons();
    }

    private void SetTimeForMember(string startWaitEndTime)
    {
        if (this.alreadySetTimeForMember)
        {
            return;
        }
        // The popup closes itself after 3 s unless countDownPopupClose cancels that first.
        if (!this.isMemberCountdownCheckEnd)
        {
            this.countDownPopup.gameObject.SetActive(true);
            base.Invoke("countDownPopupAutoClose", 3f);
            this.isMemberCountdownCheckEnd = true;
        }
        // When the member timer ends, it sends one check at once and another after the
        // last_room_check_second delay; it clears alreadySetTimeForMember so a later
        // startWaitEndTime can re-arm it.
        this.timer.SetTimeForMember(startWaitEndTime, delegate
        {
            base.CancelInvoke("ResetUpdateTime");
            this.alreadySetTimeForMember = false;
            this.ExecuteMultiQuestRoomCheck(0, 0, 0, 0);
            DBRecord.mstValueSetting mstValueSetting = WebApiUtility.getMstValueSetting("last_room_check_second");
            base.Invoke("ExecuteMultiQuestRoomCheckForMember", (float)((int)mstValueSetting.value));
            this.DisableLeaveButtons();
        });
        this.alreadySetTimeForMember = true;
    }

    private void ExecuteMultiQuestRoomCheckForMember()
    {
        this.ExecuteMultiQuestRoomCheck(0, 0, 0, 0);
    }

    private void countDownPopupAutoClose()
    {
        // Skips closing when the popup was already closed by hand.
        if (!this.countDownPopup.gameObject.activeSelf)
        {
            return;
        }
        this.countDownPopup.ClosePopup();
    }

    public void countDownPopupClose()
    {
        base.CancelInvoke("countDownPopupAutoClose");
        this.countDownPopup.ClosePopup();
    }

    /// <summary>
    /// Sends the leader's current flags; the ErrorCode key is read directly, without the presence
    /// check that UpdateRoomData makes.
    /// </summary>
    private void FinalCheck()
    {
        this.isFinalChecking = true;
        bool[] buttonStatus = this.buttonStatus.GetButtonStatus();
        SceneDirectionManager.active = false;
        WebApi.GI().Multi_RoomCheck(delegate(JsonData obj)
        {
            SceneDirectionManager.active = true;
            string text = obj["ErrorCode"].ToString();
            if ("21046" == text)
            {
                this.ExecuteMultiQuestStart();
            }
            else
            {
                // Any code other than 21046 resets the countdown state and processes the reply as
                // an ordinary check, which may arm a new countdown.
                this.isFinalChecking = false;
                this.alreadySetTime = false;
                this.isOnTime = false;
                this.UpdateRoomData(obj);
            }
        }, (!buttonStatus[0]) ? 0 : 1, (!buttonStatus[1]) ? 0 : 1, (!buttonStatus[2]) ? 0 : 1, (!this.startButtonOn) ? 0 : 1);
    }

    /// <summary>
    /// Polling stays off while the dungeon start request runs, and the callback reopens it.
    /// </summary>
    private void ExecuteMultiQuestStart()
    {
        this.UpdateDisable();
        this.buttonStatus.ConnectMultiStartDungeon(delegate
        {
            this.ResetUpdateTime();
        });
    }

    public void ResetUpdateTime()
    {
        this.isCanConnect = true;
    }

    public void UpdateDisable()
    {
        // The pending resume is cancelled so that a scheduled ResetUpdateTime can't reopen polling
        // behind this call.
        base.CancelInvoke("ResetUpdateTime");
        this.isCanConnect = false;
    }

    public bool isCanConnect_RoomCheck()
    {
        return this.isCanConnect;
    }

    private void UpdateMembers()
    {
        for (int i = 0; i < this.members.Length; i++)
        {
            this.members[i].UpdateMember();
        }
        this.SetHpGauge();
    }

    /// <summary>
    /// Sums the job, equip and still HP parts over the first three slots, skipping uninitialized
    /// ones; the gauge text shows the total of all three sums.
    /// </summary>
    private void SetHpGauge()
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        for (int i = 0; i < 3; i++)
        {
            if (this.members[i].GetHpValue().isInitialized)
            {
                CharacterParameterSettingForMulti.HP_VALUE hpValue = this.members[i].GetHpValue();
                num += hpValue.job;
                num2 += hpValue.equip;
                num3 += hpValue.still;
            }
        }
        float percent = this.GetPercentOfGauge(num);
        float percent2 = this.GetPercentOfGauge(num2);
        float percent3 = this.GetPercentOfGauge(num3);
        this.hpGauges.SetParameter(1f, 0f, 0f);
        this.hpGauges.SetText((num + num2 + num3).ToString());
    }

    private float GetPercentOfGauge(int value)
    {
        // For example, a value of 9999 gives 1.0 and 4999 gives about 0.5.
        return (float)value / 9999f;
    }

    /// <summary>
    /// Returns true as soon as any member slot reports connecting.
    /// </summary>
    private bool IsConnecting()
    {
        bool result = false;
        for (int i = 0; i < this.members.Length; i++)
        {
            if (this.members[i].IsConnecting())
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Hides the per-member buttons, restores every footer button and hides the leave popup.
    /// </summary>
    private void DisableLeaveButtons()
    {
        foreach (CharacterParameterSettingForMulti characterParameterSettingForMulti in this.members)
        {
            characterParameterSettingForMulti.SetButtonVisible(false);
        }
        this.SetFooterButton();
        this.leavePopup.gameObject.SetActive(false);
    }

    public void UpdateMultiQuestStatus()
    {
        // The player's integer status is cast to the enum by position, so 0 through 3 follow the
        // declaration order.
        this.currentStatus = (ControlMultiQuestStart.MULTI_STATUS)WebApi.GI().trnUserTable.trn_user_player[0].multi_quest_status;
        if (this.debugStatus != null)
        {
            this.debugStatus.text = this.currentStatus.ToString();
        }
    }

    public void ShowItemPopup()
    {
        int selectedDungeonId = SingletonMono<GameDataManager>.Instance.SelectedDungeonId;
        this.itemPopup.InitPopup(selectedDungeonId);
    }

    private void SetFooterButton()
    {
        // The navigation canvas is found by name on every call.
        GameObject gameObject = GameObject.Find("Canvas_GlobalNavi");
        ControlGlobalNavi component = gameObject.GetComponent<ControlGlobalNavi>();
        component.SetFooterStatus(ControlGlobalNavi.FOOTER_BTN.ALL);
    }
}
