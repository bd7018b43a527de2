/*
 * Drives a tabbed quest area-selection screen. Start loads three asset bundles one after another
 * (still icon, item icon, equipment icon), and init runs only from the last callback, where it
 * picks the first tab from GameDataManager.QuestTab or from TransitionData. ChangeTabStatus is the
 * central step: it restyles the old and new tab buttons, clears the list, saves the tab back to
 * GameDataManager, then either jumps to the Quest scene when a quest is already running or
 * rebuilds the list from world master data filtered by server time. Each node's click handlers
 * store the chosen world id in GameDataManager before changing scene. The coop tab also shows a
 * friend-search button and moves the scroll view down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using mstWorld = DBRecord.mstWorld;
using trnUserWorld = DBRecord.trnUserWorld;
using mstDungeon = DBRecord.mstDungeon;
using trnUserDungeon = DBRecord.trnUserDungeon;
using trnUserChara = DBRecord.trnUserChara;

/// <summary>
/// エリア選択のタブの状態やそれに合わせた表示を管理する
/// </summary>
public class AreaSelectTabControl : MonoBehaviour
{
    // 取得するWorldのタイプ定数 テーブルのtypeを参照
    public const string WorldTypeNormal = "normal";
    public const string WorldTypeEvent = "event";
    public const string WorldTypeMulti = "multi";

    // タブの名前
    private const string TAB_NAME_NORMAL = "NormalTab";
    private const string TAB_NAME_EVENT = "EventTab";
    private const string TAB_NAME_COOP = "CoopTab";
    private const string TAB_NAME_PAST = "PastTab";

    // タブの画像のパス
    private const string PATH_TAB_INACTIVE_IMG = "new/Friend/tab3";
    private const string PATH_TAB_DEAFULT_IMG = "New/Friend/tab2";
    private const string PATH_TAB_TAPPED_IMG = "New/Friend/tab1";

    private const string MULTI_QUEST_MAIN_TEXT = "フレンドのクエストを検索";
    private const string MULTI_QUEST_SUB_TEXT = "フレンドが募集しているクエストを探します";
    private const string NORMAL_MAIN_TEXT = "協力クエストを表示";
    private const string NORMAL_SUB_TEXT = "通常の協力クエストを表示します";

    private const string STAR_ICON1_PATH = "new/AreaSelect/star_icon1";
    private const string STAR_ICON2_PATH = "new/AreaSelect/star_icon2";
    private const string TRESUREBOX_ICON1_PATH = "new/AreaSelect/strongbox_icon1";
    private const string TRESUREBOX_ICON2_PATH = "new/AreaSelect/strongbox_icon2";
    /// <summary>
    /// Starts as NONE so the first ChangeTabStatus call always counts as a change and builds a
    /// list. getBeforeObject returns null for NONE, so no previous tab is restyled.
    /// </summary>
    private selectTab _currentTab = selectTab.NONE;

    /// <summary>
    /// NONE is what getTappedTab returns for an unknown object name, and GetTabName maps it to
    /// null.
    /// </summary>
    public enum selectTab
    { 
        NORMAL  = 0,
        EVENT   = 1,
        COOP    = 2,
        PAST    = 3,
        NONE    = 4
    }

    /// <summary>
    /// Holds the list nodes; ClearListView destroys all its children. init reads its
    /// ResetContentPosition component, and SetupPastListContents reads its VerticalLayoutGroup.
    /// </summary>
    [SerializeField]
    GameObject parentOfContent = null;

    [SerializeField]
    UnityEngine.Object contentForNormal_pre = null;

    [SerializeField]
    UnityEngine.Object contentForEvene_pre = null;

    [SerializeField]
    UnityEngine.Object contentForCoop_pre = null;

    [SerializeField]
    UnityEngine.Object contentForPastLine_pre = null;

    /// <summary>
    /// SetupPastListContents only ever instantiates element 0.
    /// </summary>
    [SerializeField]
    UnityEngine.Object[] contentForPastList_pre = null;

    [SerializeField]
    Transform scrollviewTransform = null;

    /// <summary>
    /// Spacing is set per tab in SetupAreaListContents, and bottom padding is switched between 100
    /// and 200 by SetScrollViewPosition.
    /// </summary>
    [SerializeField]
    VerticalLayoutGroup layoutGroup = null;

    [SerializeField]
    Button friendSearchButton = null;

    [SerializeField]
    Text friendSearchButtonMainText = null;

    [SerializeField]
    Text friendSearchButtonSubText = null;

    /// <summary>
    /// settingContent uses element 0 for an uncleared dungeon and element 1 for a cleared one.
    /// </summary>
    [SerializeField]
    Sprite[] ResultImage = null;

    /// <summary>
    /// Indexed by unlock_job_info_id - 1, so job id 1 uses element 0.
    /// </summary>
    [SerializeField]
    Sprite[] jobIconSprites = null;

    [SerializeField]
    GameObject UnderProduction = null;

    [SerializeField]
    GameObject NotHolding = null;


    /// <summary>
    /// Both tab sprites are loaded from Resources on first use in updateTab and then reused.
    /// </summary>
    Sprite tabDeafultSprite;

    Sprite tabTappedSprite;

    ResetContentPosition resetContent;
    /// <summary>
    /// Chooses which caption pair SetFriendSearchObject writes onto the friend-search button.
    /// </summary>
    bool multiQuestMode = true;
    /// <summary>
    /// Set in Start. While it is false, ChangeTabStatus still rebuilds the list but skips the
    /// friend-search and scroll-view adjustments at its end.
    /// </summary>
    bool isInitDone = false;
    /// <summary>
    /// Truncated to int in Start; scrollviewModifyY is 100 lower. For example, origin 40 gives -60.
    /// </summary>
    int scrollviewOriginY;
    int scrollviewModifyY;
    bool isCoop = false;
    /// <summary>
    /// While false, selecting PAST shows the UnderProduction placeholder instead of the past-quest
    /// list.
    /// </summary>
    bool isPast = false;
    /// <summary>
    /// Set when the coop world list comes back empty. Nothing in this class sets it back to false,
    /// so the NotHolding view keeps showing on later coop selections.
    /// </summary>
    bool _isCoopClose = false;
    /// <summary>
    /// Keeps the button sound from playing on the first tab selection, which init makes without a
    /// tap.
    /// </summary>
    bool isSecondTime = false;

    // 必須と思われる画像類
    AssetBundle _stillIconAssetBundle;
    /// <summary>
    /// Handed to every normal and coop AreaNode through initAssetBundle.
    /// </summary>
    AssetBundle _itemiconAssetBundle;
    AssetBundle _equipmentAssetBundle;
    
    /// <summary>
    /// Clears the multi-friend-search flag that SetMultiQuestMode sets, records the scroll view's
    /// base height, and starts the bundle chain that ends in init.
    /// </summary>
    void Start()
    {
        isSecondTime = false;

        isCoop = false;
        isPast = false;

        // init is called only from the last loader's callback, so tabs are built only after all
        // three bundle fields are filled.
        InitStillIconAssetBundle();

        isInitDone = true;

        scrollviewOriginY = (int)scrollviewTransform.localPosition.y;
        scrollviewModifyY = scrollviewOriginY - 100;

        MultiRoomController.multiFriendSearch = false;
    }

    /// <summary>
    /// Each loader stores its bundle and then starts the next loader. The callback returns true.
    /// </summary>
    void InitStillIconAssetBundle()
    {
        AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
        {
            _stillIconAssetBundle = ab;
            InitItemiconAssetBundle();
            return true;
        }, AssetBundleManager.ResourceType.STILL_ICON);
    }

    void InitItemiconAssetBundle()
    {
        AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
        {
            _itemiconAssetBundle = ab;
            initEquipmentAssetBundle();
            return true;
        }, AssetBundleManager.ResourceType.ITEM_ICON);
    }

    void initEquipmentAssetBundle()
    {
        AssetBundleManager.instance.loadAssetBundle((AssetBundle ab) =>
        {
            _equipmentAssetBundle = ab;
            init();
            return true;
        }, AssetBundleManager.ResourceType.EQUIP_ICON);
    }

    /// <summary>
    /// Needs resetContent before any list is built, because SetupAreaListContents calls
    /// ResetPosition on it.
    /// </summary>
    void init()
    {
        resetContent = parentOfContent.GetComponent<ResetContentPosition>();

        // Without transition data, the tab last saved by ChangeTabStatus is reopened. The tab
        // buttons must be direct children named exactly NormalTab, EventTab, CoopTab and PastTab.
        if(!TransitionData.IsEnable)
        {
            string tabName = GetTabName(SingletonMono<GameDataManager>.Instance.QuestTab);
            ChangeTabStatus(this.gameObject.transform.FindChild(tabName).gameObject);
        }
        else
        {
            InitTabFromTransitionData();
        }

        if(isCoop == false)
        {
            setTabToGray(TAB_NAME_COOP);
        }
    }

    /// <summary>
    /// Only the normal, multi and event transition types set a tab name; any other type leaves it
    /// empty.
    /// </summary>
    void InitTabFromTransitionData()
    {
        string tabName = string.Empty;

        switch(TransitionData.Type)
        {
            case TransitionData.TD_TYPE.QUEST_NORMAL: tabName = TAB_NAME_NORMAL; break;
            case TransitionData.TD_TYPE.QUEST_MULTI : tabName = TAB_NAME_COOP;   break;
            case TransitionData.TD_TYPE.QUEST_EVENT : tabName = TAB_NAME_EVENT;  break;
        }

        ChangeTabStatus(this.gameObject.transform.FindChild(tabName).gameObject);
        // Runs after the tab change, so the transition type is still readable while the tab is
        // applied.
        TransitionData.InitTransitionType();
    }

    /// <summary>
    /// The tab is identified by obj.name, and updateTab later casts obj to GameObject, so it must
    /// be one of the tab button objects.
    /// </summary>
    public void ChangeTabStatus(UnityEngine.Object obj)
    {
        // 2回目以降の処理のとき、自分SEを鳴らす。
        if(isSecondTime == true){
            MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        }

        // Stays true when the current tab is tapped again. The list is then left as it is and the
        // coop branch below is skipped, but a non-coop tab still hides friend search.
        bool isTappedTabAfter = true;
        selectTab afterTab = getTappedTab(obj.name);

        if (afterTab != _currentTab)
        {
            isTappedTabAfter = false;

            // Must run before _currentTab is overwritten, because getBeforeObject finds the
            // previous button from it.
            updateTab(getBeforeObject(), (GameObject)obj);

            this._currentTab = afterTab;

            ClearListView();

            // Returns before QuestTab is saved and before isSecondTime is set, so the past tab is
            // not remembered and its first tap stays silent.
            if (isPast == false && afterTab == selectTab.PAST)
            {
                setNotHolding(false);
                setUnderProduction(true);
                SetFriendSearchObject(false);
                return ;
            }

            // UnderProduction is hidden here because a PAST selection may have shown it.
            setTabToGray(TAB_NAME_COOP);
            setUnderProduction(false);

            if (_isCoopClose == true && afterTab == selectTab.COOP)
            {
                setNotHolding(true);
                setUnderProduction(false);
            }
            else
            {
                setNotHolding(false);
            }

            // Saved so that the next init without transition data reopens this tab.
            SingletonMono<GameDataManager>.Instance.QuestTab = this._currentTab;

            switch (this._currentTab)
            {
                case selectTab.NORMAL:
                case selectTab.EVENT:
                    {
                        // When a quest is already active, the scene moves to Quest instead of
                        // showing the list. The return also skips the scroll and friend-search
                        // adjustments.
                        if (QuestManager.ActiveQuest != null)
                        {
                            MonoSingleton<SceneManager>.instance.moveScene("Quest");
                            return;
                        }

                        SetupAreaListContents();
                        break;
                    }
                case selectTab.COOP:
                    {
                        // Coop checks the multi quest rather than the active quest, with the same
                        // redirect.
                        if (QuestManager.MultiQuest != null)
                        {
                            MonoSingleton<SceneManager>.instance.moveScene("Quest");
                            return;
                        }

                        SetupAreaListContents();
                        break;
                    }
                case selectTab.PAST:
                    {
                        SetupPastListContents();
                        break;
                    }
            }

            // 一度処理が行きわたったのでフラグを折る
            if (isSecondTime == false) isSecondTime = true;
        }

        if (isInitDone == false)
        {
            return;
        }

        // SetupAreaListContents has already updated _isCoopClose during this call. For example, an
        // empty coop list sets it to true, so this branch shows NotHolding instead of friend
        // search.
        if(afterTab == selectTab.COOP && isTappedTabAfter == false)
        {
            if(_isCoopClose == false)
            {
                SetScrollViewPosition(true);
                SetFriendSearchObject(true);
            }
            else
            {
                setNotHolding(true);
            }
        }
        else if(afterTab != selectTab.COOP)
        {
            SetFriendSearchObject(false);
            SetScrollViewPosition(false);
        }
    }

    /// <summary>
    /// Uses an exact, case-sensitive match against the tab name constants.
    /// </summary>
    selectTab getTappedTab(string name)
    {
        if (TAB_NAME_NORMAL == name)
        {
            return selectTab.NORMAL;
        }
        else if (TAB_NAME_EVENT == name)
        {
            return selectTab.EVENT;
        }
        else if (TAB_NAME_COOP == name)
        {
            return selectTab.COOP;
        }
        else if (TAB_NAME_PAST == name)
        {
            return selectTab.PAST;
        }

        return selectTab.NONE;
    }

    static string GetTabName(selectTab tabType)
    {
        switch (tabType)
        {
            case selectTab.NORMAL: return TAB_NAME_NORMAL;
            case selectTab.EVENT: return TAB_NAME_EVENT;
            case selectTab.COOP: return TAB_NAME_COOP;
            case selectTab.PAST: return TAB_NAME_PAST;
        }

        return null;
    }

    /// <summary>
    /// Returns null for NONE, which updateTab's null check handles on the first selection.
    /// </summary>
    GameObject getBeforeObject()
    {
        switch (_currentTab)
        {
            case selectTab.NORMAL:  return this.gameObject.transform.FindChild(TAB_NAME_NORMAL).gameObject;
            case selectTab.EVENT:   return this.gameObject.transform.FindChild(TAB_NAME_EVENT).gameObject;
            case selectTab.COOP:    return this.gameObject.transform.FindChild(TAB_NAME_COOP).gameObject;
            case selectTab.PAST:    return this.gameObject.transform.FindChild(TAB_NAME_PAST).gameObject;
        }

        return null;
    }

    /// <summary>
    /// The old tab gets the default sprite and a white label, and the new tab gets the tapped
    /// sprite and a dark gray label. The label must be the tab's first child.
    /// </summary>
    void updateTab(GameObject beforeGo, GameObject afterGo)
    {
        if (beforeGo)
        {
            Image beforeImage = beforeGo.GetComponent<Image>();
            if (!tabDeafultSprite)
            {
                tabDeafultSprite = Resources.Load<Sprite>(PATH_TAB_DEAFULT_IMG);
            } 

            beforeImage.sprite = tabDeafultSprite;
            Text beforeText = beforeGo.transform.GetChild(0).GetComponent<Text>();
            beforeText.color = new Color( 1f, 1f, 1f);
        }

        Image afterImage = afterGo.GetComponent<Image>();
        if (!tabTappedSprite)
        {
            tabTappedSprite = Resources.Load<Sprite>(PATH_TAB_TAPPED_IMG);
        } 

        afterImage.sprite = tabTappedSprite;
        Text afterText = afterGo.transform.GetChild(0).GetComponent<Text>();
        afterText.color = new Color(0.2f, 0.2f, 0.2f);
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the old nodes stay under
    /// parentOfContent until then.
    /// </summary>
    void ClearListView()
    {
        foreach (Transform n in parentOfContent.transform)
        {
            Destroy(n.gameObject);
        }
    }

    void SetupAreaListContents()
    {
        ClearListView();

        // Event nodes get 25 units of spacing; normal and coop nodes get 11.
        layoutGroup.spacing = (this._currentTab == selectTab.EVENT) ? 25 : 11;

        List<KeyValuePair<mstWorld, trnUserWorld>> worldList;
        switch (this._currentTab)
        {
            case selectTab.NORMAL:  worldList = FetchNormalWorld(WorldTypeNormal); break;
            case selectTab.EVENT:   worldList = FetchEventWorld(WorldTypeEvent);   break;
            // Coop uses the event fetch with the multi type, so it gets the same time window,
            // weekly filter and id ordering.
            case selectTab.COOP:    worldList = FetchEventWorld(WorldTypeMulti);

                if (worldList.Count == 0)
                {
                    _isCoopClose = true;
                }
                break;
            
            default:
                return;
        }
        
        foreach ( var item in worldList )
        {
            var world = item.Key;
            var userWorld = item.Value;

            // getPrefab picks the prefab from _currentTab, which ChangeTabStatus set before
            // calling here.
            var contents_text = Instantiate(getPrefab()) as GameObject;

            // AreaNodeに書き換え
            switch (this._currentTab)
            {
                case selectTab.NORMAL:  InitializeNormalAreaNode(contents_text.GetSafeComponent<AreaNode>(), world, userWorld); break;
                case selectTab.EVENT:   InitializeEventAreaNode( contents_text.GetSafeComponent<EventAreaNode>(), world, userWorld); break;
                case selectTab.COOP:    InitializeCoopAreaNode(  contents_text.GetSafeComponent<AreaNode>(), world, userWorld); break;
                default: continue;
            }
            
            RectTransform transformPre = contents_text.GetComponent<RectTransform>();
            transformPre.SetParent(parentOfContent.transform, false);
            // Each node is named after its world id.
            contents_text.name = world.id.ToString();
        }

        // Runs once, after every node has been parented.
        resetContent.ResetPosition();
    }

    /// <summary>
    /// Keeps a world only inside its season window, which is half-open: start inclusive, end
    /// exclusive. An unparsable season start or end counts as open-ended, but an unparsable
    /// start_time or end_time drops the world. Worlds stay in the order FetchMstWorlds returns
    /// them. The paired user record is null when the user has none for that world.
    /// </summary>
    static List<KeyValuePair<mstWorld, trnUserWorld>> FetchNormalWorld(string worldType)
    {
        var mstWorlds = WebApiUtility.FetchMstWorlds(worldType);
        var userWorlds = WebApi.GI().trnUserTable.trn_user_world;

        var worldList = new List<KeyValuePair<mstWorld, trnUserWorld>>();

        var now = WebApi.GI().nowSyncTimeServer;

        foreach(var mstWorld in mstWorlds)
        {
            System.DateTime seasonStart, seasonEnd;
            if (!DateTime.TryParse(mstWorld.start_season, out seasonStart)) { seasonStart = DateTime.MinValue; }
            if (!DateTime.TryParse(mstWorld.end_season, out seasonEnd))     { seasonEnd   = DateTime.MaxValue; }

            System.DateTime start, end;    
            if (!DateTime.TryParse(mstWorld.start_time, out start)) continue;    
            if (!DateTime.TryParse(mstWorld.end_time, out end)) continue;

            if(seasonStart <= now && now < seasonEnd)
            {
                var userWorld = userWorlds.FirstOrDefault(v => v.world_info_id == mstWorld.id);
                worldList.Add(new KeyValuePair<mstWorld, trnUserWorld>(mstWorld, userWorld));
            }
        }
        return worldList;
    }

    /// <summary>
    /// Applies the start_time/end_time window, which is inclusive on both ends, unless start equals
    /// end. For example, with 10:00 to 18:00 and now at 18:00, end &lt; now is false, so the world
    /// is kept. Weekly worlds also need DayOfWeek as an int (Sunday is 0) to match weekly. The
    /// season test is the same as in FetchNormalWorld.
    /// </summary>
    static List<KeyValuePair<mstWorld, trnUserWorld>> FetchEventWorld(string worldType)
    {
        var mstWorlds = WebApiUtility.FetchMstWorlds(worldType);
        var userWorlds = WebApi.GI().trnUserTable.trn_user_world;

        var remain = new List<KeyValuePair<mstWorld, trnUserWorld>>();

        var now = WebApi.GI().nowSyncTimeServer;

        foreach (var mstWorld in mstWorlds)
        {
            System.DateTime seasonStart, seasonEnd;
            if (!DateTime.TryParse(mstWorld.start_season, out seasonStart)) { seasonStart = DateTime.MinValue; }
            if (!DateTime.TryParse(mstWorld.end_season, out seasonEnd)) { seasonEnd = DateTime.MaxValue; }

            System.DateTime start, end;
            if (!DateTime.TryParse(mstWorld.start_time, out start)) continue;
            if (!DateTime.TryParse(mstWorld.end_time, out end)) continue;

            if (!start.Equals(end) && (now < start || end < now))
            {
                continue;
            }

            if (mstWorld.repeat_type == (int)QuestInfoData.EventRepeatType.WEEKLY && (int)now.DayOfWeek != mstWorld.weekly ) 
            {
                continue;
            }

            if (seasonStart <= now && now < seasonEnd)
            {
                var userWorld = userWorlds.FirstOrDefault(v => v.world_info_id == mstWorld.id);
                remain.Add(new KeyValuePair<mstWorld, trnUserWorld>(mstWorld, userWorld));
            }
        }

        // Sorts ascending by world id, using a subtraction comparator.
        remain.Sort((a, b) => { return  a.Key.id - b.Key.id; });
        
        return remain;
    }

    /// <summary>
    /// The node is always drawn, but the click listeners are added only when a user record exists.
    /// The story is skipped when the world has no text or challenge_flg is nonzero. worldId and
    /// isTalkSkip are copied into locals, so each listener keeps its own values.
    /// </summary>
    void InitializeNormalAreaNode(AreaNode node, mstWorld mstWorld, trnUserWorld userWorld)
    {
        node.initAssetBundle(_stillIconAssetBundle, _itemiconAssetBundle, _equipmentAssetBundle);
        node.Initialize(mstWorld, userWorld);

        if (userWorld != null)
        {
            // タップ反応を検知させるためのScrollUIButton の確保
            var areaNodeButton = node.GetComponent<ScrollUiButton>();
            var worldId = mstWorld.id;
            var isTalkSkip = string.IsNullOrEmpty(mstWorld.world_text_info) || userWorld.challenge_flg != 0;
            areaNodeButton.onClick.AddListener(() => { this.OnPressAreaList(worldId, isTalkSkip); });

            // TalkButton用のタップ反応を検知させるためのScrollUIButton の確保
            var talkButtonTransform = node.transform.FindChild("Button");
            var talkButton = talkButtonTransform.GetComponent<ScrollUiButton>();
            talkButton.onClick.AddListener(() => { this.OnPressTalkButton(worldId); });
        }
    }

    /// <summary>
    /// isCompleted is true when there is no user record or challenge_flg is 0. The listener is
    /// always added; with no user record isTalkSkip stays false, so a tap opens the Talk scene.
    /// </summary>
    void InitializeEventAreaNode(EventAreaNode node, mstWorld mstWorld, trnUserWorld userWorld)
    {
        var isCompleted = userWorld == null || userWorld.challenge_flg == 0;
        node.Initialize(isCompleted, mstWorld);

        // タップ反応を検知させるためのScrollUIButton の確保
        var areaNodeButton = node.GetComponent<ScrollUiButton>();
        var worldId = mstWorld.id;
        var isTalkSkip = false;
        
        if (userWorld != null)
        {
            isTalkSkip = string.IsNullOrEmpty(mstWorld.world_text_info) || userWorld.challenge_flg != 0;
        }

        areaNodeButton.onClick.AddListener(() => { this.OnPressAreaList(worldId, isTalkSkip); });
    }

    /// <summary>
    /// Takes the challenge value from node.isChalleng instead of userWorld.challenge_flg, and sends
    /// taps to the multi-dungeon flow.
    /// </summary>
    void InitializeCoopAreaNode(AreaNode node, mstWorld mstWorld, trnUserWorld userWorld)
    {
        node.initAssetBundle(_stillIconAssetBundle, _itemiconAssetBundle, _equipmentAssetBundle);
        node.Initialize(mstWorld, userWorld);


        if (userWorld != null)
        {
            // タップ反応を検知させるためのScrollUIButton の確保
            var areaNodeButton = node.GetComponent<ScrollUiButton>();
            var worldId = mstWorld.id;

            var isTalkSkip = false;

            if (userWorld != null)
            {
                int challenge = node.isChalleng(userWorld.world_info_id);
                isTalkSkip = string.IsNullOrEmpty(mstWorld.world_text_info) || challenge != 0;
            }

            areaNodeButton.onClick.AddListener(() => { this.OnPressMultiAreaNode(worldId, isTalkSkip); });

            // TalkButton用のタップ反応を検知させるためのScrollUIButton の確保
            var talkButtonTransform = node.transform.FindChild("Button");
            var talkButton = talkButtonTransform.GetComponent<ScrollUiButton>();
            talkButton.onClick.AddListener(() => { this.OnPressTalkButton(worldId); });
        }
    }

    /// <summary>
    /// Builds one header line with the first label, then one node per entry in NormalPastQuests.
    /// </summary>
    void SetupPastListContents()
    {
        string[] labels = { "通常", "イベント", "協力" };

        (parentOfContent.GetComponent<VerticalLayoutGroup>()).spacing = 10;

        var contents_line_text = Instantiate(contentForPastLine_pre) as GameObject;

        // The cast gives null when the prefab is not a GameObject, and the header is then skipped.
        if (contents_line_text != null)
        {
            Text textAttribute = contents_line_text.GetComponentInChildren<Text>();
            textAttribute.text = labels[0];

            RectTransform transformPre = contents_line_text.GetComponent<RectTransform>();
            transformPre.SetParent(parentOfContent.transform, false);
        }

        foreach (NormalQuestData questData in SingletonMono<GameDataManager>.Instance.NormalPastQuests)
        {
            var contents_text = Instantiate(contentForPastList_pre[0]) as GameObject;

            if (contents_text == null) continue;

                mstDungeon dungeon = WebApiUtility.getMstDungeon(questData.trn_user_dungeon.dungeon_info_id);

                settingContent(contents_text, 0, dungeon, questData.trn_user_dungeon);

                // Each button starts its own past quest and moves to the Quest scene.
                contents_text.GetSafeComponent<Button>().onClick.AddListener(() =>
                {
                    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
                    SingletonMono<QuestManager>.Instance.StartPastQuest(questData);
                    MonoSingleton<SceneManager>.instance.moveScene("Quest");
                });

                RectTransform transformPre = contents_text.GetComponent<RectTransform>();
                transformPre.SetParent(parentOfContent.transform, false);
        }
    }

    /// <summary>
    /// A null user dungeon only swaps the base sprite and returns, so no text or icons are set.
    /// </summary>
    void settingContent(GameObject questNode, int index, mstDungeon mstDungeon, trnUserDungeon trnDungeon)
    {
        if (trnDungeon == null)
        {
            Image img = questNode.GetComponent<Image>();
            img.sprite = Resources.Load<Sprite>("new/AreaSelect/quest_base_win2");
            return;
        }

        Text QuestTitle_text = questNode.transform.FindChild("Title").GetComponent<Text>();
        QuestTitle_text.text = mstDungeon.name;

        Text QuestTimeLimit_text = questNode.transform.FindChild("TimeLimit").GetComponent<Text>();

        // The seconds are added to DateTime(0) and formatted as HH:mm:ss. For example, 3725 gives
        // 01:02:05, but HH is the hour of the day, so 90000 gives 01:00:00.
        DateTime limit_time = new DateTime(0);
        limit_time = limit_time.AddSeconds(mstDungeon.limit_time);

        QuestTimeLimit_text.text = limit_time.ToString("HH:mm:ss");

        Text QuestClearTime_text = questNode.transform.FindChild("ClearTime").GetComponent<Text>();
        // The clear time is shown only when clear_flg is 1; otherwise ClearTime keeps its prefab
        // state.
        if (trnDungeon.clear_flg == 1)
        {
            QuestClearTime_text.gameObject.SetActive(true);

            DateTime clear_time = new DateTime(0);
            clear_time = clear_time.AddSeconds(trnDungeon.clear_time);

            QuestClearTime_text.text = clear_time.ToString("HH:mm:ss");

        }

        GameObject star_base = questNode.transform.FindChild("StarBase").gameObject;

        // All three stars are reset first, then the first clear_rank children of StarBase are
        // filled in child order. For example, rank 2 fills children 0 and 1.
        star_base.transform.FindChild("StarLeft").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);
        star_base.transform.FindChild("StarCenter").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);
        star_base.transform.FindChild("StarRight").GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON2_PATH);

        for (int i = 0; i < trnDungeon.clear_rank; i++)
        {
            star_base.transform.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>(STAR_ICON1_PATH);
        }

        GameObject resultImg = questNode.transform.FindChild("ResultImage").gameObject;
        if(trnDungeon.clear_flg == 1)
        {
            resultImg.GetComponent<Image>().sprite = ResultImage[1];
        }
        else
        {
            resultImg.GetComponent<Image>().sprite = ResultImage[0];
        }

        GameObject treasureBox      =  questNode.transform.FindChild("StillImage/BoxIcon")          .gameObject;
        GameObject treasureBoxLock  =  questNode.transform.FindChild("StillImage/BoxIcon/JobIcon")  .gameObject;

        int arrayId = mstDungeon.unlock_job_info_id - 1;

        // Id 0 means no job unlock: the plain box is shown and the job icon is hidden. Id 3, for
        // example, shows jobIconSprites[2].
        if (mstDungeon.unlock_job_info_id != 0)
        {
            treasureBox.GetComponent<Image>().sprite = Resources.Load<Sprite>(TRESUREBOX_ICON2_PATH);
            treasureBoxLock.SetActive(true);

            treasureBoxLock.GetComponent<Image>().sprite = jobIconSprites[arrayId];
        }
        else
        {
            treasureBox.GetComponent<Image>().sprite = Resources.Load<Sprite>(TRESUREBOX_ICON1_PATH);
            treasureBoxLock.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null for PAST and NONE, because the past list instantiates its own prefabs.
    /// </summary>
    UnityEngine.Object getPrefab()
    {
        switch (_currentTab)
        {
            case selectTab.NORMAL:  return contentForNormal_pre;
            case selectTab.EVENT:   return contentForEvene_pre;
            case selectTab.COOP:    return contentForCoop_pre;
            case selectTab.PAST:    break;
        }

        return null;
    }

    void SetFriendSearchObject(bool isOn)
    {
        if(isOn == true)
        {
            this.friendSearchButton.gameObject.SetActive(true);

            if(multiQuestMode == true)
            {
                friendSearchButtonMainText.text = MULTI_QUEST_MAIN_TEXT;
                friendSearchButtonSubText.text = MULTI_QUEST_SUB_TEXT;
            }
            else
            {
                friendSearchButtonMainText.text = NORMAL_MAIN_TEXT;
                friendSearchButtonSubText.text = NORMAL_SUB_TEXT;
            }
        }
        else
        {
            this.friendSearchButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On: bottom padding 200 and the view moved down to scrollviewModifyY. Off: padding 100 and
    /// the original y.
    /// </summary>
    void SetScrollViewPosition(bool isOn)
    {
        if(isOn == true)
        {
            layoutGroup.padding.bottom = 200;
            
            Vector3 Pos = scrollviewTransform.localPosition;
            Pos.y = scrollviewModifyY;
            scrollviewTransform.localPosition = Pos;
        }
        else
        {
            layoutGroup.padding.bottom = 100;
           
            Vector3 Pos = scrollviewTransform.localPosition;
            Pos.y = scrollviewOriginY;
            scrollviewTransform.localPosition = Pos;
        }
    }

    /// <summary>
    /// Sets the friend-search flag that Start clears and resets the selected dungeon. It opens
    /// MultiEditSetting when no character has multi_quest_flg set, and MultiQuestRoomSelect
    /// otherwise. charaId holds the array index found, or -1.
    /// </summary>
    public void SetMultiQuestMode()
    {
        MultiRoomController.multiFriendSearch = true;
		SingletonMono<GameDataManager>.Instance.SelectedDungeonId = 0;

		int charaId = Array.FindIndex(WebApi.GI().trnUserTable.trn_user_chara,delegate(trnUserChara chara){
			return 0 != chara.multi_quest_flg;
		});
		if(charaId == -1)
		{
			MonoSingleton<SceneManager>.instance.moveScene("MultiEditSetting");
		}
		else
		{
			MonoSingleton<SceneManager>.instance.moveScene("MultiQuestRoomSelect");
		}
    }

    /// <summary>
    /// The world id must be stored before the scene change, since the next scene reads
    /// AreaSelectedWorldId.
    /// </summary>
    public void OnPressAreaList(int worldId, bool isTalkSkip)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId = worldId;
        if (isTalkSkip)
        {
            MonoSingleton<SceneManager>.instance.moveScene("DungeonSelect");
        }
        else
        {
            SingletonMono<GameDataManager>.Instance.StoryType = TalkControl.StoryType.AreaStory;
            MonoSingleton<SceneManager>.instance.moveScene("Talk");
        }
    }

    /// <summary>
    /// Same as OnPressAreaList, except that skipping the story leads to MultiDungeonSelect.
    /// </summary>
    public void OnPressMultiAreaNode(int worldId, bool isTalkSkip)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId = worldId;
        if (isTalkSkip)
        {
            MonoSingleton<SceneManager>.instance.moveScene("MultiDungeonSelect");
        }
        else
        {
            SingletonMono<GameDataManager>.Instance.StoryType = TalkControl.StoryType.AreaStory;
            MonoSingleton<SceneManager>.instance.moveScene("Talk");
        }
    }

    /// <summary>
    /// Always opens the area story, whatever the challenge state.
    /// </summary>
    public void OnPressTalkButton(int worldId)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

        SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId = worldId;
        SingletonMono<GameDataManager>.Instance.StoryType = TalkControl.StoryType.AreaStory;
        MonoSingleton<SceneManager>.instance.moveScene("Talk");
    }

    void setUnderProduction(bool canAppear)
    {
        UnderProduction.SetActive(canAppear);
    }

    void setNotHolding(bool canAppear)
    {
        NotHolding.SetActive(canAppear);
    }

    void setTabToGray(string tabName)
    {
    }

    /// <summary>
    /// Inclusive on both ends, unlike the half-open season test in the fetch methods. An unparsable
    /// date leaves that side open.
    /// </summary>
    bool checkCampaign(string startDate, string endDate)
    {
        System.DateTime now = WebApi.GI().nowSyncTimeServer;

        System.DateTime start, end;
        if (!DateTime.TryParse(startDate, out start)) { start = DateTime.MinValue; }
        if (!DateTime.TryParse(endDate, out end))     { end   = DateTime.MaxValue; }

        if (start <= now && now <= end)
        {
            return true;
        }

        return false;
    }
}
