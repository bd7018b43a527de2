/*
 * Builds the friend screen: Start wires the four tabs and the search button, then fetches the
 * friend list from the server. Each server response goes through ParseJson, which checks the error
 * code and refills the apply, friend, offer and search lists from keys under "FriendDatas".
 * AddFriendNode then destroys the current child nodes under parent and instantiates one prefab per
 * entry of the chosen list. It wires each node's SetFunction to a communication request whose
 * response clears, reparses and redraws the current tab. currentTab and isReject are shared
 * between these callbacks.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// FriendListをInitializeするクラス
/// </summary>
public class InitFriendList : MonoBehaviour
{
    // MARK: - Const
    #region Const 変数
    /// <summary>
    /// フレンドの上限
    /// </summary>
    private const int FRIEND_MAX = 30;

    /// <summary>
    /// エラーなし
    /// </summary>
    private const int NOT_ERROR = 0;

    /// <summary>
    /// リクエストの種類のマッピング
    /// </summary>
    private const int MAPPING_TYPE_APPLY = 1;
    /// <summary>
    /// These values serve both as list selectors in Mapping and ClearList and as tab identifiers
    /// stored in currentTab; ExecuteCommunication compares against the search value 4 as a literal.
    /// </summary>
    private const int MAPPING_TYPE_FRIEND = 2;
    private const int MAPPING_TYPE_OFFER = 3;
    private const int MAPPING_TYPE_SEARCH = 4;

    /// <summary>区切り文字</summary>
    private const string COMMA = "、";
    #endregion  Const定義
    #region --Prefab--
    /// <summary>ApplyNode</summary>
    private const string PATH_NODE_APPLY = "Prefabs/Friend/ContentNode_apply";
    /// <summary>FriendNode</summary>
    private const string PATH_NODE_FRIEND = "Prefabs/Friend/ContentNode_friend";
    /// <summary>OfferNode</summary>
    private const string PATH_NODE_OFFER = "Prefabs/Friend/ContentNode_offer";
    /// <summary>SearchNode</summary>
    private const string PATH_NODE_SEARCH = "Prefabs/Friend/ContentNode_search";
    /// <summary>MessageNode</summary>
    private const string PATH_NODE_MESSAGE = "Prefabs/Friend/MessageNode";
    /// <summary>JobNode</summary>
    private const string PATH_NODE_JOB = "Prefabs/Friend/PicJob";
    #endregion Prefab
    #region data_key
    /// <summary>読み込みエラー発生</summary>
    private const string KEY_ERROR = "ErrorCode";
    /// <summary>フレンドのデータ</summary>
    private const string KEY_FRIEND_DATAS = "FriendDatas";

    /// <summary>申請中</summary>
    private const string KEY_FRIEND_APPLY = "apply";
    /// <summary>フレンド</summary>
    private const string KEY_FRIEND = "friend";
    /// <summary>申請待ち</summary>
    private const string KEY_FRIEND_OFFER = "offer";
    /// <summary>検索結果</summary>
    private const string KEY_FRIEND_SEARCH = "search";
    #endregion data_key
    #region communication_type
    /// <summary>お気に入りに登録</summary>
    private const string COMMUNICATION_TYPE_PREFER = "Prefer";
    /// <summary>申請を取り下げる</summary>
    private const string COMMUNICATION_TYPE_DROP = "Drop";
    /// <summary>申請を受ける</summary>
    private const string COMMUNICATION_TYPE_PERMIT = "Permit";
    /// <summary>申請を拒否する</summary>
    private const string COMMUNICATION_TYPE_DENY = "Deny";
    /// <summary>フレンド解消</summary>
    private const string COMMUNICATION_TYPE_DISSOLVE = "Dissolve";
    #endregion communication_type
    // MARK: - Const
    // MARK: - Hierarchy
    #region Hierarchy 変数
    /// <summary>自分の現在フレンド数</summary>
    [SerializeField]
    private Text friendNum;

    /// <summary>自分のID</summary>
    [SerializeField]
    private Text myUserId;

    /// <summary>フレンド申請タブ</summary>
    [SerializeField]
    private Button[] taps;

    /// <summary>コンテンツの位置制御</summary>
    [SerializeField]
    private ResetContentPosition resetPosition;

    /// <summary>相手を探すボタン</summary>
    [SerializeField]
    private Button searchButton;

    /// <summary>対象者の名前入力フォーム</summary>
    [SerializeField]
    private InputField friendName;

    /// <summary>対象者のID入力フォーム</summary>
    [SerializeField]
    private InputField userId;

    /// <summary>相手を探すウィンドウ</summary>
    [SerializeField]
    private GameObject searchWindow;

    /// <summary>フレンド詳細ウィンドウ</summary>
    [SerializeField]
    private GameObject friendDetailWindow;

    /// <summary>フレンド詳細の情報制御</summary>
    [SerializeField]
    private InitCoachInfo friendDetail;

    /// <summary>表示するポップアップの制御</summary>
    [SerializeField]
    private ControlFriendPopup popupManager;

    /// <summary>見つからなかった時のポップアップ</summary>
    [SerializeField]
    private GameObject noTargetPopup;

    /// <summary>フレンドのNodeの親</summary>
    [SerializeField]
    private Transform parent;

    /// <summary>スクロールバー</summary>
    [SerializeField]
    private GameObject scrollbar;

    /// <summary>ノード1つ分の高さ</summary>
    private const float NODE_H = 190f;

    /// <summary>スクロールビューのRect</summary>
    [SerializeField]
    private RectTransform scrollViewRectTransform;

    #endregion Hierarchy
    #region instance_variable
    /// <summary>申請中のフレンドのリスト</summary>
    private readonly List<YushabuFriendData> applyList = new List<YushabuFriendData>();

    /// <summary>フレンドのリスト</summary>
    private readonly List<YushabuFriendData> friendList = new List<YushabuFriendData>();

    /// <summary>申請待ちのフレンドのリスト</summary>
    private readonly List<YushabuFriendData> offerList = new List<YushabuFriendData>();

    /// <summary>探されたフレンドのリスト</summary>
    private readonly List<YushabuFriendData> searchList = new List<YushabuFriendData>();

    /// <summary>キャラ名のリスト</summary>
    private readonly List<string> charaNameList = new List<string>();

    /// <summary>今開いているタブ</summary>
    private int currentTab = 2;

    /// <summary>拒否タグ</summary>
    private bool isReject;
    #endregion instance_variable
    // MARK: - InstanceVariable

    /// <summary>
    /// 開始時の処理
    /// </summary>
    private void Start()
    {
        // Init must run first so that the tab listeners and charaNameList are ready before the
        // list response arrives and nodes look up character names.
        this.Init();                            // 初期化処理群
        this.ExecuteGetFriendList();            // フレンド一覧を取得
        // Opening this screen resets the home badge friend count to 0.
        HomeBadgeNotificateManager.instance.friendNum = 0;
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Init()
    {
        this.UpdateFriendNum();                 // フレンドの数の初期化

        // Stays empty when there is no player row or the first row is null; only the first row is
        // read.
        this.myUserId.text = string.Empty;            // 自分のIdの初期化
        var tmp = WebApi.GI().trnUserTable.trn_user_player;
        if (tmp != null && 1 <= tmp.Length)
        {
            var player = tmp[0];
            if (player != null)
            {
                this.myUserId.text = player.id.ToString();
            }
        }
        // リストの初期化
        var seiyuuList = WebApi.GI().masterDataTable.mst_chara;
        // Names are stored in mst_chara order, and GetCharaName later uses a character ID as a
        // position in this list.
        for (int i = 0; i < seiyuuList.Length; i++)
        {
            this.charaNameList.Add(seiyuuList[i].name);
        }

        // フレンド一覧タップ
        this.taps[0].onClick.AddListener(() => { this.PlayButtonSE(); this.AddFriendNode(MAPPING_TYPE_FRIEND); });
        // 申請された一覧タップ
        this.taps[1].onClick.AddListener(() => { this.PlayButtonSE(); this.AddFriendNode(MAPPING_TYPE_APPLY); });
        // 申請中一覧タップ
        this.taps[2].onClick.AddListener(() => { this.PlayButtonSE(); this.AddFriendNode(MAPPING_TYPE_OFFER); });
        // 相手を探すタップ
        this.taps[3].onClick.AddListener(() => { this.PlayButtonSE(); this.scrollbar.SetActive(false); });
        // 検索
        this.searchButton.onClick.AddListener(() => { this.PlayButtonSE(); this.ExecuteSearchCaller(); });
    }

    /// <summary>
    /// フレンド一覧数のアップデート
    /// </summary>
    private void UpdateFriendNum()
    {
        // Shows the count against the fixed cap, e.g. 12 friends gives "12/30".
        this.friendNum.text = this.friendList.Count + "/" + FRIEND_MAX;
    }

    /// <summary>
    /// ノードを追加する
    /// </summary>
    /// <param name="type">どのリストのものを追加するか</param>
    private void AddFriendNode(int type)
    {
        var now = WebApi.GI().nowSyncTimeServer;   // 現在時刻を取得

        // Unity defers Destroy to the end of the frame, so destroying children while iterating
        // parent's transform does not disturb the loop in RemoveChild.
        this.RemoveChild();                     // 子オブジェクトを削除
        switch (type)
        {
            case MAPPING_TYPE_APPLY:
                this.AddFriendNode_Apply(now);
                this.SetScrollBar(applyList.Count);
                break;
            case MAPPING_TYPE_FRIEND:
                this.AddFriendNode_Friend(now);
                this.SetScrollBar(friendList.Count);
                break;
            case MAPPING_TYPE_OFFER:
                this.AddFriendNode_Offer(now);
                this.SetScrollBar(offerList.Count);
                break;
            case MAPPING_TYPE_SEARCH:
                // Only the search case hides the search window, so showing results closes the
                // input form.
                this.searchWindow.SetActive(false);
                this.AddFriendNode_Search(now);
                this.SetScrollBar(searchList.Count);
                break;
        }
        // Stored after drawing so that a later communication response clears and redraws this same
        // tab.
        this.currentTab = type;
    }

    /// <summary>
    /// サウンドを鳴らす
    /// </summary>
    private void PlayButtonSE()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
    }

    /// <summary>
    /// ScrollBarを表示するかの判断
    /// </summary>
    /// <param name="listsize"></param>
    private void SetScrollBar(int listsize)
    {
        // Compares total node height with the viewport height, e.g. 3 nodes give 570, which shows
        // the bar in a 500-high view, while 2 nodes (380) hide it; the empty-message node is not
        // counted.
        if (NODE_H * listsize > scrollViewRectTransform.rect.height)
        {
            scrollbar.SetActive(true);
        }
        else
        {
            scrollbar.SetActive(false);
        }
    }

    /// <summary>
    /// フレンド一覧を取得
    /// </summary>
    private void ExecuteGetFriendList()
    {
        WebApi.GI().friend_getFriendList(json =>
        {
            this.ParseJson(json);               // ::情報取得
            this.UpdateFriendNum();             // ::フレンド数の更新
            // The first load always opens the friend tab, whatever currentTab held before.
            this.AddFriendNode(MAPPING_TYPE_FRIEND);      // ::初めの一覧を表示
        });
    }

    /// <summary>
    /// 申請,拒否の処理を実行する
    /// </summary>
    /// <param name="node"></param>
    /// <param name="type"></param>
    private void ExecuteCommunication(FriendNode node, string type)
    {
        WebApi.GI().friend_communication((JsonData obj) =>
        {
            // 4 is MAPPING_TYPE_SEARCH, so search results are kept; other tabs are cleared, so a
            // response without that tab's key leaves it empty rather than stale.
            if (currentTab != 4) // 検索はClearしない
            {
                this.ClearList(this.currentTab);    // リストをClear
            }
            this.ParseJson(obj);                // 情報の取得
            // Closes the popup before the list is redrawn.
            this.popupManager.TappedCancelBtn();
            // Redraws the tab stored in currentTab, then refreshes the count with the newly parsed
            // friend list.
            this.AddFriendNode(this.currentTab);    // ::リストの表示
            this.UpdateFriendNum();             // フレンドの数を更新
        }, node.playerDataId, type);
    }

    /// <summary>
    /// 検索
    /// </summary>
    /// <param name="playerName"></param>
    /// <param name="id"></param>
    private void ExecuteSearch(string playerName, string id)
    {
        WebApi.GI().friend_search(json =>
        {
            this.ParseJson(json);
            // A non-empty search result was already drawn by Mapping; this opens the not-found
            // popup when the list is still empty after parsing.
            if (this.searchList.Count == 0)
            {
                this.noTargetPopup.SetActive(true);
            }
        }, playerName, id);
    }

    private void ExecuteSearchCaller()
    {
        //何も入力されていなければ何もしない

        if (friendName.text == string.Empty && userId.text == string.Empty)
            return;

        // Either field alone is enough to search, and both values are sent, so an empty name or ID
        // goes out as an empty string.
        var id = userId.text;
        ExecuteSearch(friendName.text, id);
    }

    /// <summary>
    /// Jsonを読み取る
    /// </summary>
    /// <param name="json"></param>
    private void ParseJson(JsonData json)
    {
        // On an error the dialog is shown and all four lists keep their previous contents.
        if (this.IsError(json)) { return; } // エラーが発生していたら中断

        if (json[KEY_FRIEND_DATAS] == null) {
            return;
        }

        // Only the four known keys are read; any other key is ignored, and a list whose key is
        // absent keeps its contents.
        var fds = json[KEY_FRIEND_DATAS];
        // Dictionaryの中身回す
        foreach (string key in (fds as IDictionary).Keys)
        {
            if (KEY_FRIEND_APPLY == key)
            {
                this.Mapping(fds[KEY_FRIEND_APPLY], MAPPING_TYPE_APPLY);

            } else if (KEY_FRIEND == key)
            {
                this.Mapping(fds[KEY_FRIEND], MAPPING_TYPE_FRIEND);

            } else if (KEY_FRIEND_OFFER == key) {
                this.Mapping(fds[KEY_FRIEND_OFFER], MAPPING_TYPE_OFFER);

            } else if (KEY_FRIEND_SEARCH == key) {
                this.Mapping(fds[KEY_FRIEND_SEARCH], MAPPING_TYPE_SEARCH);
            }
        }
    }

    /// <summary>
    /// データをマッピングする
    /// </summary>
    /// <param name="json"></param>
    /// <param name="type">どのリストのものか</param>
    private void Mapping(JsonData json, int type)
    {
        // A key that is present but null still empties its list.
        if (json == null)
        {
            this.ClearList(type);
            return;
        }

        // リストを初期化
        this.ClearList(type);

        // Each element is serialised back to JSON and mapped into YushabuFriendData by LitJson.
        for (int i = 0, max = json.Count; i < max; i++)
        {
            var data = JsonMapper.ToObject <YushabuFriendData>(json[i].ToJson());
            switch (type)
            {
                case MAPPING_TYPE_APPLY:
                    this.applyList.Add(data);
                    TestLog(data);
                    break;
                case MAPPING_TYPE_FRIEND:
                    this.friendList.Add(data);
                    TestLog(data);
                    break;
                case MAPPING_TYPE_OFFER:
                    this.offerList.Add(data);
                    TestLog(data);
                    break;
                case MAPPING_TYPE_SEARCH:
                    this.searchList.Add(data);
                    TestLog(data);
                    break;
            }
        }
        // Search results are drawn as soon as they are parsed, which switches the view to the
        // search list.
        if (type == MAPPING_TYPE_SEARCH &&
            this.searchList.Count != 0)
            {
                this.AddFriendNode(MAPPING_TYPE_SEARCH);
            }
    }

    /// <summary>
    /// リストをクリア
    /// </summary>
    /// <param name="type">どのリストをクリアするか</param>
    private void ClearList(int type)
    {
        switch (type)
        {
            case MAPPING_TYPE_APPLY: this.applyList.Clear(); break;
            case MAPPING_TYPE_FRIEND: this.friendList.Clear(); break;
            case MAPPING_TYPE_OFFER: this.offerList.Clear(); break;
            case MAPPING_TYPE_SEARCH: this.searchList.Clear(); break;
        }
    }

    /// <summary>
    /// エラー判定
    /// </summary>
    /// <param name="json"></param>
    /// <returns>真ならエラー</returns>
    private bool IsError(JsonData json)
    {
        // A code of 0 means success; any other code opens the error dialog with an empty callback
        // and returns true.
        var isError = (int)json[KEY_ERROR];
        if (isError == NOT_ERROR) { return false; }
        WebApiUtility.ShowErrorDialog((int)json[KEY_ERROR], () =>
        {
        }, null);
        return true;
    }

    /// <summary>
    /// 取得したデータを確認する
    /// </summary>
    /// <param name="data"></param>
    private static void TestLog(YushabuFriendData data)
    {
        if (data.mst_still_id == null)
        {

        }
    }

    /// <summary>
    /// フレンド一覧のノードを生成
    /// </summary>
    /// <param name="now">現在時刻</param>
    private void AddFriendNode_Friend(DateTime now)
    {
        // The node is declared inside the loop, so each lambda captures its own node and every
        // button acts on its own row.
        var prefab = Resources.Load(PATH_NODE_FRIEND);
        for (int i = 0; i < this.friendList.Count; i++)
        {
            var node = this.InitFriendNode(prefab, this.friendList[i], now);
            node.buttonInFriendNode.onClick.AddListener(() => { PlayButtonSE(); popupManager.SetFriendData(node); });
            // Sends a Dissolve request for this friend when the node's SetFunction runs.
            node.SetFunction += () => { this.ExecuteCommunication(node, COMMUNICATION_TYPE_DISSOLVE); };
        }
        // An empty list gets a message node instead, which SetScrollBar does not count.
        if (this.friendList.Count == 0)
        {
            this.SetEmptyMessageNode(FriendMessageNode.TAB_TYPE.FRIEND);
        }
        this.resetPosition.ResetPosition();
    }

    /// <summary>
    /// 申請中一覧のノードを生成
    /// </summary>
    /// <param name="now">現在時刻</param>
    private void AddFriendNode_Offer(DateTime now)
    {
        var prefab = Resources.Load(PATH_NODE_OFFER);
        for (int i = 0; i < this.offerList.Count; i++)
        {
            var node = this.InitFriendNode(prefab, this.offerList[i], now);
            node.buttonInOfferNode.onClick.AddListener(() => { PlayButtonSE(); popupManager.SetFriendData(node); });
            // Offer rows send Drop for their entry when SetFunction runs.
            node.SetFunction += () => { this.ExecuteCommunication(node, COMMUNICATION_TYPE_DROP); };
        }
        if (this.offerList.Count == 0)
        {
            this.SetEmptyMessageNode(FriendMessageNode.TAB_TYPE.OFFER);
        }
        this.resetPosition.ResetPosition();
    }

    /// <summary>
    /// 申請の一覧のノードを生成
    /// </summary>
    /// <param name="now">現在時刻</param>
    private void AddFriendNode_Apply(DateTime now)
    {
        var prefab = Resources.Load(PATH_NODE_APPLY);
        for (int i = 0; i < this.applyList.Count; i++)
        {
            var node = this.InitFriendNode(prefab, this.applyList[i], now);
            // Button 0 marks a rejection and button 1 an acceptance; isReject is one field shared
            // by all apply nodes, so the most recent press decides whether SetFunction sends Deny
            // or Permit.
            node.buttonInApplyNode[0].onClick.AddListener(() => { PlayButtonSE(); this.isReject = true; popupManager.SetFriendData(node); });
            node.buttonInApplyNode[1].onClick.AddListener(() => { PlayButtonSE(); this.isReject = false; popupManager.SetFriendData(node); });
            node.SetFunction += () =>
            {
                if (this.isReject)
                {
                    this.ExecuteCommunication(node, COMMUNICATION_TYPE_DENY);
                }
                else
                {
                    this.ExecuteCommunication(node, COMMUNICATION_TYPE_PERMIT);
                }

            };
        }
        if (this.applyList.Count == 0)
        {
            this.SetEmptyMessageNode(FriendMessageNode.TAB_TYPE.APPLY);
        }
        this.resetPosition.ResetPosition();
    }

    /// <summary>
    /// フレンドを探すノードを生成
    /// </summary>
    /// <param name="now">現在時刻</param>
    private void AddFriendNode_Search(DateTime now)
    {
        var prefab = Resources.Load(PATH_NODE_SEARCH);
        for (int i = 0; i < this.searchList.Count; i++)
        {
            var node = this.InitFriendNode(prefab, this.searchList[i], now);
            node.buttonInSearchNode.onClick.AddListener(() => { PlayButtonSE(); popupManager.SetFriendData(node); });
            // Search rows send Prefer; unlike the other lists, there is no empty-message node
            // here, because an empty result opens noTargetPopup instead.
            node.SetFunction += () => { this.ExecuteCommunication(node, COMMUNICATION_TYPE_PREFER); };
        }
        this.resetPosition.ResetPosition();
    }

    /// <summary>
    /// 子オブジェクトを削除する
    /// </summary>
    private void RemoveChild()
    {
        foreach (Transform child in this.parent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// MessageNode
    /// </summary>
    /// <param name="type"></param>
    private void SetEmptyMessageNode(FriendMessageNode.TAB_TYPE type)
    {
        var mobj = (GameObject)Instantiate(Resources.Load(PATH_NODE_MESSAGE));
        mobj.transform.SetParent(parent, false);
        var messageScript = mobj.GetComponent<FriendMessageNode>();
        messageScript.SetMessage(type);
    }

    #region protected 変数
    /// <summary>
    /// FriendNodeのためのInitFunction
    /// </summary>
    /// <param name="prefab">ベースになるprefab</param>
    /// <param name="data">埋め込むデータ</param>
    /// <param name="now">現在時刻</param>
    /// <returns>imgを含めたFriendNodeの情報</returns>
    private FriendNode InitFriendNode(UnityEngine.Object prefab, YushabuFriendData data, DateTime now)
    {
        var obj = (GameObject)Instantiate(prefab);
        // Nodes are added as children of parent in list order; worldPositionStays false keeps the
        // prefab's local layout under the scroll content.
        obj.transform.SetParent(parent, false);
        var node = obj.GetComponent<FriendNode>();
        node.userName.text = data.name.ToString();                                                                      // name
        node.comment = data.comment;                                                                                  // comment
        // Ranks below 1 are raised to 1, e.g. 0 becomes 1, before the grade icon and rank name are
        // chosen.
        var rank = Mathf.Max(1, data.player_rank);                                                                       // Parameter: rank
        node.rank = rank;
        node.gradeIcon.sprite = GetSprite(GameData.GetGradePath(rank));                                                         // gradeIcon
        node.gradeName.text = GetRank(WebApiUtility.getMstRankName(rank), data.fame);                              // gradeName
        // Every node in one redraw uses the same server time, which AddFriendNode takes once.
        node.lastLoginTime.text = WebApiUtility.GetTimeSpan(data.last_login_date, now);                                   // lastLoginTime
        node.playerDataId = data.player_data_id;                                                                        // playerId
        SetLeaderImage(node.leaderImage, data.leader_chara_info_id, data.leader_job_info_id);                           // leaderImage
        // The leader's job ID goes into the icon name unchanged, e.g. job 3 gives job_icon_3_b,
        // whereas SetTargetJob adds one to its IDs.
        string path = string.Format("new/Icon/Job_pvr/job_icon_{0}_b", data.leader_job_info_id);                        // jobImage
        node.jobIcon.texture = GetTexture(path);
        node.charaLevel.text = data.leader_chara_level.ToString();                                                      // charaLevel
        node.jobLevel.text = data.leader_job_level.ToString();                                                          // jobLevel
        node.leaderName = data.leader_name;                                                                             // leaderName
        node.leaderJobInfoId = data.leader_job_info_id;                                                                 // leaderJobInfoId
        // A null still ID shows the None and NotSet messages and leaves the skill name and still
        // ID unset on the node.
        if (data.mst_still_id != null)
        {
            // Character names from the still's character list, joined by GetTargetChara.
            node.targetMember.text = this.GetTargetChara(WebApiUtility.getMstStillCharaList((int)data.mst_still_id));  // targetMember
            SetTargetJob(node, WebApiUtility.getMstStillJobList((int)data.mst_still_id));                        // targetJob
            var status = WebApiUtility.getMstStill((int)data.mst_still_id);
            var skill = WebApiUtility.getMstSkill(status.skill_info_id);
            if (skill != null)
            {
                node.skillName = skill.name;
                // Skill text is built from the friend's still limit level together with the
                // still's maximum and text from master data.
                node.stillDesc.text = TrnUserDataUtility.ConvertSkillText(skill, data.still_limit_num, status.limit_max, status.text);
            }
            node.mst_still_id = data.mst_still_id;
        }
        else
        {
            node.targetMember.text = ConstantMessage.None;                                                              // targetMember
            node.stillDesc.text = ConstantMessage.NotSet;                                                               // stillDesc
        }
        // Each stat list holds three parts in the same order: character/job, equipment, then
        // still.
        node.attackValues.Add(data.chara_job_attack);                                                                   // 攻撃力割振用
        node.attackValues.Add(data.equip_attack);
        node.attackValues.Add(data.still_attack);
        node.defenseValues.Add(data.chara_job_defense);                                                                 // 防御力割振用
        node.defenseValues.Add(data.equip_defense);
        node.defenseValues.Add(data.still_defense);
        node.speedValues.Add(data.chara_job_speed);                                                                     // 素早さ割振用
        node.speedValues.Add(data.equip_speed);
        node.speedValues.Add(data.still_speed);
        node.searchValues.Add(data.chara_job_search);                                                                   // 器用さ割振用
        node.searchValues.Add(data.equip_search);
        node.searchValues.Add(data.still_search);
        // OpenDetailPopUpボタン
        node.nodeButton.onClick.AddListener(() => { PlayButtonSE(); this.friendDetail.SetFriendNode(node); });
        return node;
    }

    /// <summary>
    /// レイアウトに入れ込むランク情報
    /// </summary>
    /// <param name="rankName">【】の中</param>
    /// <param name="fame">名声値</param>
    /// <returns>埋め込み用ランク情報</returns>
    private static string GetRank(string rankName, int fame)
    {
        // For example, rank name "X" with fame 120 gives "【X】（名声値:120）".
        return "【" + rankName + "】（名声値:" + fame + "）";
    }

    /// <summary>
    /// leaderImageを生成する
    /// </summary>
    /// <param name="img">対象</param>
    /// <param name="charaInfoId"></param>
    /// <param name="jobInfoId"></param>
    private static void SetLeaderImage(Image img, int charaInfoId, int jobInfoId)
    {
        // Stays hidden until the character bundle has loaded, so no empty sprite is shown.
        img.gameObject.SetActive(false);
        AssetBundleManager.instance.loadAssetBundle(this_ => 
        {
            // Unity's null check is also true for a destroyed Image, which happens when
            // RemoveChild clears the list before the bundle finishes loading.
            if (img == null)
            {
                return false;
            }

            var chara = WebApiUtility.getMstChara(charaInfoId);
            string path = TrnUserDataUtility.generateFriendImagePath(chara, jobInfoId);
            img.sprite = this_.Load(path, typeof(Sprite)) as Sprite;
            img.gameObject.SetActive(true);
            return false;
        }, AssetBundleManager.ResourceType.CHARACTER, charaInfoId);
    }

    /// <summary>
    /// 対象キャラ名を連結して取得する
    /// </summary>
    /// <param name="charaIdList"></param>
    /// <returns></returns>
    private string GetTargetChara(List<int> charaIdList)
    {
        // Names are joined with "、" and no trailing separator, e.g. IDs [0, 2] give name0、name2;
        // an empty list gives an empty string.
        string te = string.Empty;
        for (int i = 0; i < charaIdList.Count; i++)
        {
            te += this.GetCharaName(charaIdList[i]);
            if (i != charaIdList.Count - 1)
            {
                te += "、";
            }
        }
        return te;
    }

    /// <summary>
    /// キャラ名を取得する
    /// </summary>
    /// <param name="charaId"></param>
    /// <returns></returns>
    private string GetCharaName(int charaId)
    {
        // The ID is used as a position in charaNameList, which holds names in mst_chara order.
        return charaNameList[charaId];
    }

    /// <summary>
    /// 職業のImageを生成する
    /// </summary>
    /// <param name="node"></param>
    /// <param name="jobIdList"></param>
    private static void SetTargetJob(FriendNode node, List<int> jobIdList)
    {
        for (int i = 0; i < jobIdList.Count; i++)
        {
            // One icon is created per job ID and parented under the node's target job icon
            // container.
            var picNode = (GameObject)Instantiate(Resources.Load(PATH_NODE_JOB));
            picNode.transform.SetParent(node.targetJobIconParent.transform, false);
            var script = picNode.GetComponent<RawImage>();
            // IDs from this list are offset by one to form the icon name, e.g. 0 gives
            // job_icon_1_b.
            var path = string.Format("new/Icon/Job_pvr/job_icon_{0}_b", (jobIdList[i]+1));
            script.texture = GetTexture(path);
        }
    }

    /// <summary>
    /// Spriteを取得する
    /// </summary>
    /// <param name="path">ResourceのpathまでのParameter</param>
    /// <returns>Sprite</returns>
    private static Sprite GetSprite(string path)
    {
        // Resources.Load returns null when no asset exists at the path, so a missing grade icon
        // clears the sprite.
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Textureを取得する
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static Texture GetTexture(string path)
    {
        // Returns null for a missing path in the same way, leaving the job icon texture empty.
        return Resources.Load<Texture>(path);
    }
    #endregion protected 変数

}
