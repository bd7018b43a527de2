/*
 * Drives the quest start screen: two option toggles (EXP boost and early return) and a start
 * button, for both single and multiplayer quests. The toggles set flags and keep a running gem
 * total, so turning on one option checks that both options together are affordable. The start
 * button sends the flags to the server. On success, the single path reads the met users, saves
 * them to PlayerPrefs and starts the quest. The multiplayer path first checks that the room is not
 * empty of other players, then starts the multi quest from the response. Both paths end in
 * ShowQuestStartEffect, which plays the start animation, a jingle and the leader's voice, and
 * changes scene when the animation finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class QuestStartButtonControl : MonoBehaviour
{
    [SerializeField]
    Button _startButton;
    [SerializeField]
    ScrollUiButton _ExpUpButton;
    [SerializeField]
    ScrollUiButton _returnButton;

    [SerializeField]
    Script_SpriteStudio_DrawManagerView _fullScreenEffectView;

    [SerializeField]
    QuestStartEffect _questStartEffect;

    /// <summary>
    /// Selection highlights, each set active to match its flag after a successful toggle.
    /// </summary>
    public GameObject OnSelect_ExpUp;
    public GameObject OnSelect_Return;

    /// <summary>
    /// Label filled once by initExpUpButton with the boost multiplier.
    /// </summary>
    public Text ExpUpItemName;

    public AudioSource CharaVoiceAudioSource;

    /// <summary>
    /// Option flags passed to the server start calls and returned by GetButtonStatus; _isRareDrop
    /// is only ever assigned false in this class.
    /// </summary>
    bool _isExpUp = false;
    bool _isRareDrop = false;
    bool _isReturn = false;
    /// <summary>
    /// Running total of gems the chosen options will cost. Enabling an option tests this total plus
    /// the new cost, so both options are checked together. AddNeedGemCount keeps it at zero or
    /// above.
    /// </summary>
    int _needGemCount = 0;

    [SerializeField]
    ReturnPopUpControl _returnPopupControl;

    /// <summary>
    /// Shown with an empty message when handling a successful single-quest start response throws.
    /// </summary>
    [SerializeField]
    StartErrorPopupControl _startErrorPopupControl;
    [SerializeField]
    UnityEngine.Sprite _multiClientStartButtonImage;

    [SerializeField]
    GameObject _aloneStartPopup;

    void Start()
    {
        init();
    }

    /// <summary>
    /// Runs once from Start. The multiplayer setup comes first, so the flag resets and the return
    /// and tutorial checks below are applied on top of it.
    /// </summary>
    void init()
    {
        // The same scene-name test chooses the multiplayer path in OnPressQuestStartButton.
        if ("MultiQuestStart" == MonoSingleton<SceneManager>.instance.GetCurrentScene())
        {
            SetupMultiStatus();
        }

        _isExpUp = false;
        initExpUpButton();

        _isRareDrop = false;

        _isReturn = false;

        // Return is allowed only when the selected dungeon is found in master data and its
        // not_now_end_flg is 0.
        DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(SingletonMono<GameDataManager>.Instance.SelectedDungeonId);
        _returnButton.interactable = (dungeon != null && dungeon.not_now_end_flg == 0);

        if (!GameData.IsTutorialEnd())
        {
            _ExpUpButton.interactable = false;
        }
    }

    /// <summary>
    /// Reads the consumable with id 7001 and shows its boost as a multiplier, with effect_rate
    /// treated as a percentage added to 100. For example, effect_rate 100 gives 200/100 = 2, so the
    /// label shows 2, and 50 gives 1.5. The record is used without a null check, so it must exist
    /// in master data.
    /// </summary>
    void initExpUpButton()
    {
        DBRecord.mstConsumables expUpConsumable = WebApi.GI().masterDataTable.mst_consumables.FirstOrDefault(consumable => consumable.id == 7001);
        float defVal = 100;
        float val = defVal + expUpConsumable.effect_rate;
        float multi = val / defVal;
        ExpUpItemName.text = string.Format("経験値{0}倍UP", multi);
    }

    /// <summary>
    /// Toggles the EXP boost. The gem total changes only when CanConsumeItem says the boost item
    /// cannot be used, so owning the item makes the option cost no gems. Turning it off removes the
    /// cost under the same check.
    /// </summary>
    public void OnPressExpUpButton(GameObject obj)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        if (_isExpUp)
        {
            _isExpUp = false;
            if (!TrnUserDataUtility.CanConsumeItem(QuestStartController.ExpUpMstItemId))
            {
                AddNeedGemCount(-QuestStartController.ExpUpNeedGemCount);
            }
        }
        else
        {
            // 石の数が足りているかチェックする
            if (TrnUserDataUtility.CanConsumeHeroStone(_needGemCount + QuestStartController.ExpUpNeedGemCount))
            {
                // The stone test above requires enough stones for the committed total plus this
                // option, even when the item will pay for it instead.
                if (!TrnUserDataUtility.CanConsumeItem(QuestStartController.ExpUpMstItemId))
                {
                    AddNeedGemCount(QuestStartController.ExpUpNeedGemCount);
                }
                _isExpUp = true;
            }
            else
            {
                // The flag stays false, so the highlight below stays hidden.
                ShowNotEnoughDialog();
            }
        }

        OnSelect_ExpUp.SetActive(_isExpUp);
    }

    /// <summary>
    /// Adds a signed change and clamps at zero. A total of 3 with a change of -5 gives 0, so
    /// removing a cost that was never added cannot make the total negative.
    /// </summary>
    private void AddNeedGemCount(int increasCount)
    {
        int orgCount = _needGemCount;
        _needGemCount = Math.Max(0, _needGemCount + increasCount);
    }

    private void ShowNotEnoughDialog()
    {
        _returnPopupControl.shopPopUp();
    }

    /// <summary>
    /// Toggles early return. Turning it on tries three ways to pay, in order: a free use counter on
    /// the player record, then owning item 1004 with a positive count, then gems. The free and gem
    /// paths add NowEndNeedGemCount to the running total; the item path adds nothing.
    /// </summary>
    public void OnPressReturnButton()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        if (_isReturn)
        {
            OnSelect_Return.SetActive(false);

            // GameObject.Find only returns active objects, so this line throws if Popup_Return is
            // missing or inactive, or has no Canvas_Popup child.
            GameObject popUpCanvas = GameObject.Find("Popup_Return").transform.FindChild("Canvas_Popup").gameObject;
            popUpCanvas.SetActive(false);

            _isReturn = false;

            // Subtracts the cost whichever path turned the option on; the clamp in AddNeedGemCount
            // keeps the total from going negative after the item path.
            AddNeedGemCount(-QuestStartController.NowEndNeedGemCount);
        }
        else
        {
            // まずは魔石残量のチェックを行う
            int oneTimeItemId = 1004;
            // Row 0 of trn_user_player is read as the current player here and in the start
            // handlers.
            DBRecord.trnUserPlayer[] trnUserPlayer = WebApi.GI().trnUserTable.trn_user_player;
            // 無料分あり
            if (trnUserPlayer[0].dungeon_free_now_end != 0)
            {
                _isReturn = true;

                // The free path still adds the gem cost, so a later EXP boost check counts it.
                AddNeedGemCount(QuestStartController.NowEndNeedGemCount);

                OnSelect_Return.SetActive(_isReturn);
                return;
            }
            // 持ってるかチェック
            else if (WebApi.GI().trnUserTable.trn_user_item != null)
            {

                DBRecord.trnUserItem oneTimeItem = WebApi.GI().trnUserTable.trn_user_item.FirstOrDefault(item => item.item_info_id == oneTimeItemId);
                // Owning at least one of the item turns the option on without touching the gem
                // total.
                if (oneTimeItem != null && 0 < oneTimeItem.num)
                {
                    DBRecord.mstItem mstItem = WebApi.GI().masterDataTable.mst_item.FirstOrDefault(item => item.id == oneTimeItem.item_info_id);
                    _isReturn = true;
                    OnSelect_Return.SetActive(_isReturn);
                    return;
                }
            }

            // Both checks must pass: hero stones for the committed total plus this option, and
            // free_gem plus charge_gem of at least 5. For example, 2 free plus 3 charged passes,
            // while 2 plus 2 fails and opens the shop popup.
            bool enoughHeroStone = TrnUserDataUtility.CanConsumeHeroStone(_needGemCount + QuestStartController.NowEndNeedGemCount);
            bool enoughGem = trnUserPlayer[0].free_gem + trnUserPlayer[0].charge_gem >= 5;
            if (enoughHeroStone && enoughGem)
            {
                _isReturn = true;

                AddNeedGemCount(QuestStartController.NowEndNeedGemCount);

                OnSelect_Return.SetActive(_isReturn);
            }
            else
            {
                _isReturn = false;
                // 石の数が足りなければポップアップを開く
                ShowNotEnoughDialog();
            }

        }
    }

    public void OnPressQuestStartButton()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        if ("MultiQuestStart" == MonoSingleton<SceneManager>.instance.GetCurrentScene())
        {
            // When no other member has joined, checkRoomMember opens the alone popup, and the Ok
            // handler makes this same request.
            if (!checkRoomMember())
            {
                return;
            }
            WebApi.GI().Dungeon_MultiStartDungeon(
            obj =>
            {
                // Codes 0 and 20000 count as success. Only then is the quest started and every
                // direct child Button made non-interactable so start cannot be sent twice. Other
                // codes do nothing here.
                if (obj.ErrorCode == 0 || obj.ErrorCode == 20000)
                {
                    StartMultiQuest(obj);
                    foreach (Transform child in transform)
                    {
                        var button = child.GetComponent<Button>();
                        if (button != null)
                        {
                            button.interactable = false;
                        }
                    }
                }
            }, _isReturn, _isExpUp, _isRareDrop);
        }
        else
        {
            WebApi.GI().Dungeon_StartDungeon(data =>
            {
                int errorCode = (int)data["ErrorCode"];
                // CheckApiError shows the error dialog itself; the else branch only re-enables the
                // child buttons so the player can retry.
                if (CheckApiError(errorCode))
                {
                    try
                    {
                        // The casts and the parsing below throw when a field is missing or of the
                        // wrong type, and the catch turns any such exception into the start error
                        // popup.
                        int questDataId = (int)data["latestDungeonDatasId"];
                        // 出会ったユーザーデータ
                        Dictionary<string, YushabuFriendData[]> meetUsers = CheckMeetUsers(data["MeetUsers"]);
                        // ここで最終体力のチェックを行う
                        bool isReturn = false;
                        // This local flag is true only when return was chosen and neither the free
                        // counter nor item 1004 was available, which is the gem-paid path of
                        // OnPressReturnButton. It is used only for analytics.
                        if(_isReturn)
                        {
                            // 途中帰還
                            // 最終体力消費分、無料分があるかどうか
                            bool hasFreeCount = (WebApi.GI().trnUserTable.trn_user_player[0].dungeon_free_now_end == 0) ? false : true;
                            // アイテムを持ってるかどうか
                            DBRecord.trnUserItem trnUserItem = WebApiUtility.getTrnUserItem_InfoId(1004);
                            bool isItemHave = (trnUserItem == null || 0 >= trnUserItem.num) ? false : true;
                            isReturn = !hasFreeCount && !isItemHave;
                        }

                        // Likewise, the boost counts as paid only when it was chosen and the boost
                        // item cannot be used.
                        bool isExpUp = _isExpUp && !TrnUserDataUtility.CanConsumeItem(QuestStartController.ExpUpMstItemId);

                        NormalQuestSaveData saveData = new NormalQuestSaveData(meetUsers);
                        // The met users are saved to PlayerPrefs before StartQuest is called.
                        QuestManager.SaveNormalQuestToPlayerPrefs(saveData);
                        SingletonMono<QuestManager>.Instance.StartQuest(questDataId, meetUsers);

                        if (isReturn)
                        {
                            // Gem spending is reported to analytics only for options paid with
                            // gems.
                            MetapsAnalyticsHelper.TrackSpendDungeon(MetapsAnalyticsHelper.DUNGEON_SUBCATEGORY_START_NOWEND,
                                                    QuestStartController.NowEndNeedGemCount);
                        }
                        if (isExpUp)
                        {
                            MetapsAnalyticsHelper.TrackSpendDungeon(MetapsAnalyticsHelper.DUNGEON_SUBCATEGORY_START_EXPUP,
                                                    QuestStartController.ExpUpNeedGemCount);
                        }

                        ShowQuestStartEffect();
                    }
                    catch (Exception e)
                    {
                        string str = string.Empty;
                        _startErrorPopupControl.Show(str);
                    }
                }
                else
                {
                    // Restores the buttons after a failed start so the player can press start
                    // again.
                    foreach (Transform child in transform)
                    {
                        var button = child.GetComponent<Button>();
                        if (button != null)
                        {
                            button.interactable = true;
                        }
                    }
                }
            }, SingletonMono<GameDataManager>.Instance.SelectedDungeonId,  _isReturn, _isExpUp);
        }
    }

    /// <summary>
    /// Builds a dictionary with the keys friend and other, each holding a YushabuFriendData array.
    /// Each entry is converted by writing it back to JSON text and mapping that text to the array
    /// type. An entry that reads as null becomes an empty array, and a value that is not a JSON
    /// object makes the method return null.
    /// </summary>
    static Dictionary<string, YushabuFriendData[]> CheckMeetUsers(JsonData jsonData)
    {
        if (!jsonData.IsObject) return null;
        JsonData friendJson = jsonData["friend"];
        JsonData otherJson = jsonData["other"];
        var meedUsers = new Dictionary<string, YushabuFriendData[]>();
        meedUsers["friend"] = (friendJson == null) ? new YushabuFriendData[0] : JsonMapper.ToObject<YushabuFriendData[]>(friendJson.ToJson());
        meedUsers["other"] = (otherJson == null) ? new YushabuFriendData[0] : JsonMapper.ToObject<YushabuFriendData[]>(otherJson.ToJson());
        return meedUsers;
    }

    /// <summary>
    /// Uses the master error record's title and text. When no record is found, it shows a generic
    /// title with the raw code in the message. The callback runs from the dialog's button.
    /// </summary>
    static void ShowErrorDialog(int errorCode, DBRecord.mstErrorCode mstErrorCode, ConnectionErrorPopup.ButtonCallback action)
    {
        if (mstErrorCode == null)
        {
            var message = String.Format("通信エラー：不明なエラーコード:{0}", errorCode);
            WebApiUtility.ShowErrorDialog("クエスト出発エラー", message, action);
            return;
        }

        WebApiUtility.ShowErrorDialog(mstErrorCode.title, mstErrorCode.text, action);
        return;
    }

    /// <summary>
    /// Returns true, with no dialog, for 0 and SUCCESS_CONTINUED_MESSAGE. Any other code shows a
    /// dialog and returns false. For TRN_BAN_DIFF the dialog's callback removes stored user data
    /// and returns to the title; for other codes the callback does nothing.
    /// </summary>
    static bool CheckApiError(int errorCode)
    {
        switch (errorCode)
        {
            case 0:
            case (int)WebApi.ApiResponseCode.SUCCESS_CONTINUED_MESSAGE:
                // 処理終了
                return true;
            default:
                DBRecord.mstErrorCode mstErrorCode = WebApiUtility.getMstErrorCode(errorCode);
                ConnectionErrorPopup.ButtonCallback action = null;
                if (errorCode == (int)WebApi.ApiResponseCode.TRN_BAN_DIFF)
                {
                    action = () =>
                    {
                        WebApi.GI().removeUserData();
                        WebApi.BackToTitle();
                    };
                }
                else
                {
                    action = () => { };
                }

                ShowErrorDialog(errorCode, mstErrorCode, action);
                return false;
        }
    }

    /// <summary>
    /// Starts the multi quest from a response received elsewhere, without making its own request or
    /// disabling buttons.
    /// </summary>
    public void CallMultiStartDungeonForMember(DBRecord.MultiQuestResponse response)
    {
        StartMultiQuest(response);
    }


    /// <summary>
    /// Same request as the start button, but without the member check or button disabling. On a
    /// non-success code it invokes callback, which must not be null.
    /// </summary>
    public void ConnectMultiStartDungeon(Action callback)
    {
        WebApi.GI().Dungeon_MultiStartDungeon(
            obj =>
            {
                if (obj.ErrorCode == 0 || obj.ErrorCode == 20000)
                {
                    StartMultiQuest(obj);
                }
                else
                {
                    callback();
                }
            }, _isReturn, _isExpUp, _isRareDrop);
    }


    /// <summary>
    /// A null response does nothing. Otherwise the quest tab is set to COOP before the start effect
    /// runs.
    /// </summary>
    private void StartMultiQuest(DBRecord.MultiQuestResponse multiQuestResponse)
    {
        if (multiQuestResponse != null)
        {
            SingletonMono<QuestManager>.Instance.StartMultiQuest(multiQuestResponse, true, null);
            SingletonMono<GameDataManager>.Instance.QuestTab = AreaSelectTabControl.selectTab.COOP;
            ShowQuestStartEffect();
        }
        else
        {
            // エラー
        }
    }

    /// <summary>
    /// Starts a multi quest from an embedded sample response without calling the server.
    /// </summary>
    public void TestMultiQuestLocal()
    {
        string json =
            "{\"latestDungeonDatasId\":2,\"ErrorCode\":0,\"trn_user_multi_dungeon_still\":{\"8\":[{\"id\":5,\"room_data_id\":1,\"player_data_id\":8,\"mst_still_id\":1,\"limit_num\":99,\"number\":1,\"horo_flg\":0},{\"id\":6,\"room_data_id\":1,\"player_data_id\":8,\"mst_still_id\":2,\"limit_num\":99,\"number\":2,\"horo_flg\":0}],\"9\":[{\"id\":7,\"room_data_id\":1,\"player_data_id\":9,\"mst_still_id\":1,\"limit_num\":99,\"number\":1,\"horo_flg\":0},{\"id\":8,\"room_data_id\":1,\"player_data_id\":9,\"mst_still_id\":2,\"limit_num\":99,\"number\":2,\"horo_flg\":0}],\"10\":[{\"id\":9,\"room_data_id\":1,\"player_data_id\":10,\"mst_still_id\":1,\"limit_num\":99,\"number\":1,\"horo_flg\":0},{\"id\":10,\"room_data_id\":1,\"player_data_id\":10,\"mst_still_id\":2,\"limit_num\":99,\"number\":2,\"horo_flg\":0}]},\"trn_user_multi_dungeon_chara\":{\"8\":{\"id\":1,\"player_data_id\":8,\"room_data_id\":1,\"chara_info_id\":1,\"job_info_id\":1,\"hp\":0,\"attack\":0,\"defense\":0,\"speed\":0,\"search\":0,\"chara_level\":1,\"chara_exp\":0,\"job_level\":1,\"equip_did_wpn\":1,\"equip_did_prt\":2,\"trn_user_still_id0\":5,\"trn_user_still_id1\":6,\"trn_user_still_id2\":0,\"trn_user_still_id3\":0,\"trn_user_still_id4\":0,\"trn_user_still_id5\":0,\"trn_user_still_id6\":0,\"trn_user_still_id7\":0,\"trn_user_still_id8\":0,\"trn_user_still_id9\":0},\"9\":{\"id\":2,\"player_data_id\":9,\"room_data_id\":1,\"chara_info_id\":1,\"job_info_id\":1,\"hp\":0,\"attack\":0,\"defense\":0,\"speed\":0,\"search\":0,\"chara_level\":1,\"chara_exp\":0,\"job_level\":1,\"equip_did_wpn\":3,\"equip_did_prt\":4,\"trn_user_still_id0\":7,\"trn_user_still_id1\":8,\"trn_user_still_id2\":0,\"trn_user_still_id3\":0,\"trn_user_still_id4\":0,\"trn_user_still_id5\":0,\"trn_user_still_id6\":0,\"trn_user_still_id7\":0,\"trn_user_still_id8\":0,\"trn_user_still_id9\":0},\"10\":{\"id\":3,\"player_data_id\":10,\"room_data_id\":1,\"chara_info_id\":5,\"job_info_id\":1,\"hp\":0,\"attack\":0,\"defense\":0,\"speed\":0,\"search\":0,\"chara_level\":1,\"chara_exp\":0,\"job_level\":1,\"equip_did_wpn\":5,\"equip_did_prt\":6,\"trn_user_still_id0\":9,\"trn_user_still_id1\":10,\"trn_user_still_id2\":0,\"trn_user_still_id3\":0,\"trn_user_still_id4\":0,\"trn_user_still_id5\":0,\"trn_user_still_id6\":0,\"trn_user_still_id7\":0,\"trn_user_still_id8\":0,\"trn_user_still_id9\":0}},\"trn_user_multi_dungeon_equip\":{\"8\":[{\"id\":1,\"room_data_id\":1,\"player_data_id\":8,\"use_chara_data_id\":1,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0},{\"id\":2,\"room_data_id\":1,\"player_data_id\":8,\"use_chara_data_id\":1,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0}],\"9\":[{\"id\":3,\"room_data_id\":1,\"player_data_id\":9,\"use_chara_data_id\":2,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0},{\"id\":4,\"room_data_id\":1,\"player_data_id\":9,\"use_chara_data_id\":2,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0}],\"10\":[{\"id\":5,\"room_data_id\":1,\"player_data_id\":10,\"use_chara_data_id\":3,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0},{\"id\":6,\"room_data_id\":1,\"player_data_id\":10,\"use_chara_data_id\":3,\"skill_info_id\":0,\"equip_info_id\":1,\"equipment_lv\":1,\"limit_num\":34,\"attack\":19,\"defense\":0,\"speed\":0,\"search\":0}]},\"trn_user_multi_dungeon_ability\":{\"8\":[{\"id\":1,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_ability_rank_id\":1},{\"id\":2,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_ability_rank_id\":11},{\"id\":3,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_ability_rank_id\":21}],\"9\":[{\"id\":4,\"room_data_id\":1,\"player_data_id\":9,\"mst_chara_id\":1,\"mst_ability_rank_id\":1},{\"id\":5,\"room_data_id\":1,\"player_data_id\":9,\"mst_chara_id\":1,\"mst_ability_rank_id\":11},{\"id\":6,\"room_data_id\":1,\"player_data_id\":9,\"mst_chara_id\":1,\"mst_ability_rank_id\":21}],\"10\":[{\"id\":7,\"room_data_id\":1,\"player_data_id\":10,\"mst_chara_id\":1,\"mst_ability_rank_id\":1},{\"id\":8,\"room_data_id\":1,\"player_data_id\":10,\"mst_chara_id\":1,\"mst_ability_rank_id\":11},{\"id\":9,\"room_data_id\":1,\"player_data_id\":10,\"mst_chara_id\":1,\"mst_ability_rank_id\":21}]},\"trn_user_multi_dungeon_ability_extra\":{\"8\":{\"id\":1,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_job_id\":1,\"trn_user_ability_id\":2,\"trn_user_ability_id2\":0},\"9\":{\"id\":2,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_job_id\":1,\"trn_user_ability_id\":5,\"trn_user_ability_id2\":0},\"10\":{\"id\":3,\"room_data_id\":1,\"player_data_id\":8,\"mst_chara_id\":1,\"mst_job_id\":1,\"trn_user_ability_id\":8,\"trn_user_ability_id2\":0}}}";

        var temp = TryGetMultiQuestResponse(json);

        StartMultiQuest(JsonMapper.ToObject<DBRecord.MultiQuestResponse>(json));
    }

    /// <summary>
    /// Returns null when LitJson throws JsonException; other exceptions still propagate.
    /// </summary>
    private static DBRecord.MultiQuestResponse TryGetMultiQuestResponse(string jsonString)
    {
        DBRecord.MultiQuestResponse val = null;
        try
        {
            val = LitJson.JsonMapper.ToObject<DBRecord.MultiQuestResponse>(jsonString);
        }
        catch (LitJson.JsonException e)
        {
        }
        return val;
    }


    public void TestJson()
    {
        int testInt = 1;
        Dictionary<string, int> testDic = new Dictionary<string, int>();
        testDic.Add("abc", 30);

        var testClass = new JsonPair<int, Dictionary<string, int>>(testInt, testDic);

        string str = JsonMapper.ToJson(testClass);

        var jsonData = JsonMapper.ToObject(str);
        int resultVal = 999;
        foreach (DictionaryEntry kvp in jsonData as IDictionary)
        {
            if (kvp.Key.Equals("latestDungeonDatasId"))
            {
                JsonData data1 = kvp.Value as JsonData;
                resultVal = (int)data1;
            }
        }

    }

    public void TestConnectMultiQuest()
    {
    }

    /// <summary>
    /// Uses the first master voice record matching the character and situation (1 by default). It
    /// stops when there is none or its voice_id is empty, and otherwise loads the character's voice
    /// bundle and plays the clip named by voice_id.
    /// </summary>
    private void PlayCharaVoice(int leaderMstCharaId, int situation = 1)
    {
        DBRecord.mstCharaVoice mstCharaVoice = WebApi.GI().masterDataTable.mst_chara_voice.FirstOrDefault(
            voice => voice.mst_chara_id == leaderMstCharaId && voice.situation == situation);

        if (mstCharaVoice == null || string.IsNullOrEmpty(mstCharaVoice.voice_id))
        {
            return;
        }

        AssetBundleManager.instance.loadAssetBundle(
            delegate (AssetBundle ab)
            {
                AudioClip clip = ab.Load(mstCharaVoice.voice_id, typeof(AudioClip)) as AudioClip;
                if (clip != null)
                {
                    PlayVoice(clip);
                }
                return false;
            },
            AssetBundleManager.ResourceType.VOICE_CHARA, 0, leaderMstCharaId, 0);
    }

    /// <summary>
    /// Setting the clip and calling Play replaces any voice already playing on this source.
    /// </summary>
    private void PlayVoice(AudioClip audioClip)
    {
        if (CharaVoiceAudioSource == null)
        {
            return;
        }

        CharaVoiceAudioSource.clip = audioClip;
        CharaVoiceAudioSource.Play();
    }

    /// <summary>
    /// Builds up to three effect members and finds the leader's master character id. It starts the
    /// animation, whose completion changes scene, then shows the full-screen effect, plays the
    /// jingle and plays the leader's voice.
    /// </summary>
    private void ShowQuestStartEffect()
    {
        int leaderMstCharaId = 0;
        var members = new List<QuestStartEffect.Member>(3);
        // In the single-player scene, members come from the user's party; otherwise they come from
        // the three room slots.
        if ("QuestStart" == MonoSingleton<SceneManager>.instance.GetCurrentScene())
        {
            // The leader is found by matching chara data ids. If no party member matches,
            // leaderMstCharaId stays 0 and that id is passed to the voice lookup.
            int leaderDataId = WebApi.GI().trnUserTable.trn_user_party[0].leader_chara_data_id;
            foreach (var charaDataId in WebApiUtility.GetPartyMemberCharaIds())
            {
                DBRecord.trnUserChara trnUserChara = WebApiUtility.getTrnUserChara_DataId(charaDataId);
                DBRecord.mstChara mstChara = WebApiUtility.getMstChara(trnUserChara.chara_info_id);
                var member = new QuestStartEffect.Member()
                {
                    Identifier = mstChara.identifier,
                    MstJobId = trnUserChara.job_info_id,
                    MstCharaId = trnUserChara.chara_info_id,
                };
                members.Add(member);

                if (charaDataId == leaderDataId)
                {
                    leaderMstCharaId = trnUserChara.chara_info_id;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                DBRecord.MultiMember member = GetMember(i);
                // Empty slots are skipped. Slot 0 is the leader, so an empty slot 0 leaves
                // leaderMstCharaId at 0.
                if (member.chara_info_id != null && (int)member.chara_info_id != 0)
                {
                    DBRecord.mstChara mstChara = WebApiUtility.getMstChara((int)member.chara_info_id);
                    members.Add(new QuestStartEffect.Member()
                    {
                        Identifier = mstChara.identifier,
                        MstJobId = (int)member.job_info_id,
                        MstCharaId = mstChara.id,
                    });

                    if (i == 0)
                    {
                        leaderMstCharaId = mstChara.id;
                    }
                }
            }
        }

        // The scene changes only when the animation calls back: to Quest after the tutorial, and
        // to NewQuestForTutorial before it is finished.
        _questStartEffect.ShowAnimation(members, () =>
        {
            if (GameData.IsTutorialEnd())
            {
                MonoSingleton<SceneManager>.instance.moveScene("Quest");
            }
            else
            {
                MonoSingleton<SceneManager>.instance.moveScene("NewQuestForTutorial");
            }

        });

        _fullScreenEffectView.gameObject.SetActive(true);

		MonoSingleton<AudioManager>.instance.PlayJingle(AudioManager.JINGLE_TYPE.QUEST_START, true);

        PlayCharaVoice(leaderMstCharaId);
    }

    /// <summary>
    /// Reads the room data on each call and maps index 0 to 2 to member_1 to member_3; any other
    /// index falls back to member_1.
    /// </summary>
    DBRecord.MultiMember GetMember(int index)
    {
        switch (index)
        {
            case 0:
                DBRecord.MultiRoomData member1Data = MonoSingleton<RoomData>.instance.GetData();
                return member1Data.member_1;
            case 1:
                DBRecord.MultiRoomData member2Data = MonoSingleton<RoomData>.instance.GetData();
                return member2Data.member_2;
            case 2:
                DBRecord.MultiRoomData member3Data = MonoSingleton<RoomData>.instance.GetData();
                return member3Data.member_3;
        }
        return MonoSingleton<RoomData>.instance.GetData().member_1;
    }

    /// <summary>このクラスのマルチ専用関数</summary>
    public bool[] GetButtonStatus()
    {
        // Callers must read the flags by position: return, EXP up, rare drop.
        return new bool[] { _isReturn, _isExpUp, _isRareDrop };
    }

    public void CallShowQuestStartEffect()
    {
        ShowQuestStartEffect();
    }

    /// <summary>
    /// Replaces the serialized effect references; it must be called before ShowQuestStartEffect for
    /// the new ones to be used.
    /// </summary>
    public void SetEffectObjects(Script_SpriteStudio_DrawManagerView view, QuestStartEffect effect)
    {
        _fullScreenEffectView = view;
        _questStartEffect = effect;
    }

    /// <summary>
    /// The player whose id matches member_1's player_data_id is the leader. For anyone else, the
    /// three buttons get both enabled and interactable set to false, the start button takes the
    /// client sprite, and the other two are tinted grey at 0.78 with half alpha.
    /// </summary>
    private void SetupMultiStatus()
    {
        int thisPlayerDataId = WebApi.GI().trnUserTable.trn_user_player[0].id;
        bool amLeader;
        DBRecord.MultiRoomData members = MonoSingleton<RoomData>.instance.GetData();
        amLeader = thisPlayerDataId == members.member_1.player_data_id ? true : false;

        _startButton.enabled = _startButton.interactable = amLeader;
        _ExpUpButton.enabled = _ExpUpButton.interactable = amLeader;
        _returnButton.enabled = _returnButton.interactable = amLeader;

        if (!amLeader)
        {
            _startButton.GetComponent<Image>().sprite = _multiClientStartButtonImage;
            _ExpUpButton.GetComponent<Image>().color = new Color(0.78f, 0.78f, 0.78f, 0.5f);
            _returnButton.GetComponent<Image>().color = new Color(0.78f, 0.78f, 0.78f, 0.5f);
        }
    }

    /// <summary>
    /// Returns false and opens the alone popup only when both member_2 and member_3 have
    /// player_data_id 0; a single other member is enough to return true.
    /// </summary>
    private bool checkRoomMember()
    {
        DBRecord.MultiRoomData members = MonoSingleton<RoomData>.instance.GetData();
        if (members.member_2.player_data_id == 0)
        {
            if (members.member_3.player_data_id == 0)
            {
                _aloneStartPopup.SetActive(true);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// AloneStartPopupのはい
    /// </summary>
    public void OnPressAloneQuestStartOkButton()
    {
        // Closes the popup, then sends the same request and applies the same success handling as
        // the multiplayer start path, skipping the member check.
        _aloneStartPopup.GetComponent<PopupController>().ClosePopup();

        WebApi.GI().Dungeon_MultiStartDungeon(
            obj =>
            {
                if (obj.ErrorCode == 0 || obj.ErrorCode == 20000)
                {
                    StartMultiQuest(obj);
                    foreach (Transform child in transform)
                    {
                        var button = child.GetComponent<Button>();
                        if (button != null)
                        {
                            button.interactable = false;
                        }
                    }
                }
            }, _isReturn, _isExpUp, _isRareDrop);

    }
    /// <summary>
    /// AloneStartPopupのキャンセル
    /// </summary>
    public void OnPressAloneQuestStartNoButton()
    {
        // Makes the start button interactable again and closes the popup without sending any
        // request.
        _startButton.interactable = true;

        _aloneStartPopup.GetComponent<PopupController>().ClosePopup();
    }


}
