/*
 * Routes button-driven scene changes through the SceneManager singleton, adding a confirmation
 * step when leaving the multiplayer quest lobby and a hand-off to ControlTouch on the Touch scene.
 * Start checks the current scene once and caches ControlTouch; moveScene and sceneBack then branch
 * on that flag and on the current scene name. In the lobby, both show a popup (break room for the
 * first member, leave room otherwise). Its OK button runs ExecuteMultiQuestLeave, which calls the
 * room-leave API and performs the transition only from the response handler.
 */
using UnityEngine;
using System;
using LitJson;


public class MoveScene : MonoBehaviour
{
    const string SCENE_QUEST = "Quest";
    const string SCENE_QUEST_AREA_SELECT = "AreaSelect";
    const string SCENE_MULTI_QUEST_START = "MultiQuestStart";

    /// <summary>
    /// Assigned only when isTouchScene is true; only the Touch branches dereference it.
    /// </summary>
    private ControlTouch controlTouch;
    private bool isTouchScene;

    /// <summary>
    /// True from a room-leave request started after a passing room check until its response
    /// arrives.
    /// </summary>
    private bool isRoomLeave;

    private void Start()
    {
        // Evaluated once in Start, so isTouchScene reflects the scene that was current when this
        // component started.
        if (MonoSingleton<SceneManager>.instance.GetCurrentScene() == "Touch")
        {
            isTouchScene = true;
            controlTouch = GameObject.Find("Live2dManager(Clone)").GetComponent<ControlTouch>();
        }
    }

    public void moveScene(string sceneName)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        if (isTouchScene == false)
        {
            if (SCENE_MULTI_QUEST_START == MonoSingleton<SceneManager>.instance.GetCurrentScene()) {
                GameObject goCanvasMultiQuestStart = GameObject.Find("Canvas_MultiQuestStart");
                // When the lobby timer has run out, the tap does nothing at all: no popup and no
                // transition.
                if (goCanvasMultiQuestStart != null && goCanvasMultiQuestStart.transform.FindChild("ScrollView/Content/Time").GetComponent<ControlLeftTime>().isTimeUp()) {
                    // 期限切れ
                    return;
                }
                if (goCanvasMultiQuestStart != null) {
                }
                // 確認ポップアップ表示
                InitPopup popupController = GameObject.Find("Canvas_MultiQuestStart/Popup_Leave").GetComponent<InitPopup>();
                int userPlayerId = WebApi.GI().trnUserTable.trn_user_player[0].id;
                DBRecord.MultiRoomData roomData = MonoSingleton<RoomData>.instance.GetData();
                // The player counts as the room's first member when their id matches member_1, so
                // the popup offers breaking the room instead of leaving it.
                if (userPlayerId == roomData.member_1.player_data_id) {
                    popupController.SetMessage(InitPopup.POPUP_TYPE.BREAK_ROOM, () => {
                        if (goCanvasMultiQuestStart != null) {
                        }
                    });
                }
                else {
                    popupController.SetMessage(InitPopup.POPUP_TYPE.LEAVE_ROOM, () => {
                        if (goCanvasMultiQuestStart != null) {
                        }
                    });
                }
                // The scene change sits inside the leave callback, so the move happens only after
                // the server answers the leave request.
                popupController.SetCallbackOkButton(() => {
                    // 部屋退室
                    this.ExecuteMultiQuestLeave(() => {
                        if (goCanvasMultiQuestStart != null) {
                        }
                        MonoSingleton<SceneManager>.instance.moveScene(sceneName);
                    });
                });
                // The popup is shown by activating its first child.
                popupController.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (SCENE_QUEST_AREA_SELECT != sceneName) {
                MonoSingleton<SceneManager>.instance.moveScene(sceneName);
            }
            else if (SearchingNow()) {
                MonoSingleton<SceneManager>.instance.moveScene(SCENE_QUEST);
            }
            else {
                MonoSingleton<SceneManager>.instance.moveScene(sceneName);
            }
        }
        else
        {
            // ControlTouch runs its own update first, and the scene changes only in its completion
            // callback.
            controlTouch.UpdateBeforeTransition(() =>
            {
                MonoSingleton<SceneManager>.instance.moveScene(sceneName);
            });
        }
    }

    private void ExecuteMultiQuestLeave(Action callback) {
        // The early return never invokes callback, so the transition requested by this tap is
        // dropped.
        if (isRoomLeave) {
            return;
        }
        GameObject go = GameObject.Find("Canvas_MultiQuestStart");
        bool roomcheck = false;
        if (go != null) {
            roomcheck = go.GetComponent<ControlMultiQuestStart>().isCanConnect_RoomCheck();
        }
        // The guard is raised only when the room check passes.
        if (roomcheck) {
            isRoomLeave = true;
        }
        // The flag reset and the callback both run in the response handler passed as the first
        // argument.
        WebApi.GI().Multi_RoomLeave((JsonData org) => {
            if (go != null) {
                go.GetComponent<ControlMultiQuestStart>().UpdateMultiQuestStatus();
            }
            isRoomLeave = false;
            callback();
        }, null);
    }
    
    public void sceneBack()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        // Unlike moveScene, the lobby check comes before the Touch-scene check, so the
        // confirmation popup takes priority here.
        if (SCENE_MULTI_QUEST_START == MonoSingleton<SceneManager>.instance.GetCurrentScene()) {
            GameObject goCanvasMultiQuestStart = GameObject.Find("Canvas_MultiQuestStart");
            if (goCanvasMultiQuestStart != null && goCanvasMultiQuestStart.transform.FindChild("ScrollView/Content/Time").GetComponent<ControlLeftTime>().isTimeUp()) {
                // 期限切れ
                return;
            }
            if (goCanvasMultiQuestStart != null) {
            }
            // 確認ポップアップ表示
            InitPopup popupController = GameObject.Find("Canvas_MultiQuestStart/Popup_Leave").GetComponent<InitPopup>();
            int userPlayerId = WebApi.GI().trnUserTable.trn_user_player[0].id;
            DBRecord.MultiRoomData roomData = MonoSingleton<RoomData>.instance.GetData();
            if (userPlayerId == roomData.member_1.player_data_id) {
                popupController.SetMessage(InitPopup.POPUP_TYPE.BREAK_ROOM, () => {
                    if (goCanvasMultiQuestStart != null) {
                    }
                });
            }
            else {
                popupController.SetMessage(InitPopup.POPUP_TYPE.LEAVE_ROOM, () => {
                    if (goCanvasMultiQuestStart != null) {
                    }
                });
            }
            popupController.SetCallbackOkButton(() => {
                // 部屋退室
                this.ExecuteMultiQuestLeave(()=> {
                    if (goCanvasMultiQuestStart != null) {
                    }
                    MonoSingleton<SceneManager>.instance.sceneBack();
                });
            });
            popupController.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (isTouchScene == false)
        {
            MonoSingleton<SceneManager>.instance.sceneBack();
        }
        else
        {
            controlTouch.UpdateBeforeTransition(() =>
            {
                MonoSingleton<SceneManager>.instance.sceneBack();
            });
        }
    }

    private bool SearchingNow() {
        // A missing user table or character array counts as not searching.
        if (null == WebApi.GI().trnUserTable || null == WebApi.GI().trnUserTable.trn_user_chara) {
            return false;
        }
        DBRecord.trnUserChara[] userChara = WebApi.GI().trnUserTable.trn_user_chara;
        for (int i = 0; i < userChara.Length; i++) {
            if (0 != userChara[i].explore_search) {
                return true;
            }
        }
        return false;
    }
}
