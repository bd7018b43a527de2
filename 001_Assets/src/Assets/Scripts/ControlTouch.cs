/*
 * Runs the touch screen's affection gauge. Each counted touch spends needPoint from a local copy
 * of the user's fureai points and grows a vertical bar by one step; once the bar holds setnum
 * steps, it asks the server to level up and shows a reward popup. SetObjectForUI is the entry
 * point and, only in the "Touch" scene, loads level data, fills the level banners and slides the
 * UI in. Touches stay local as currentTouchNum minus beforeTouchNum until UpdateBeforeTransition
 * or Levelup sends them. ControlParameters drives the slide and fade animations on scene state
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/**
 *	@brief ふれあい
 */
public class ControlTouch : MonoBehaviour
{

    /**
     *  @enum SCENE_STATUS
     *  - シーンの状態遷移用(使用状態にもなる)
     *  - ControlParameters関数で使用
     *  - このシーンの状態を直接操作或いは確認したい場所では独自パブリック関数を用意するべし
     *  - 確認した方が良い点: 操作すると重要データも更新されてしまう、状態のチェックだけであれば専用関数を用意するべし
     */
    private enum SCENE_STATUS
    {
        /// <summary>
        /// ControlParameters receives these as ints (END 0, START 1, TOUCHING 2), so their order is
        /// part of the calling contract.
        /// </summary>
        END,
        START,
        TOUCHING,
    }

    /// <summary>
    /// Full bar height; UpdateGauge checks the same limit as the literal 560, so the two must stay
    /// equal.
    /// </summary>
    private const float GAUGE_MAX = 560.0f;             //!< ゲージの最大値
    private const int centerX = 0;
    /// <summary>
    /// X position the Live2D canvas slides to in FrameInLive2d.
    /// </summary>
    private const int centerBeforeX = 200;

    /// <summary>
    /// Used both as the iTween duration in seconds and as the fade rate in FadeAnimation, where
    /// alpha changes by 2 per second, so a full fade takes about 0.5 s.
    /// </summary>
    private const int animationSpeed = 2;       //!< シーンが開始/終了する際に使用するアニメーションの速度(iTweenで移動する時間)
    private const string NAME_LIVE2D_CANVAS = "Live2D_Canvas(Clone)";
    private const string BANNER_PREFAB_PATH = "Prefabs/Touch/RankBanner";

    private const float sceneEndY = -112.0f;
    private const float touchY = -60.0f;
    

    //UI
    private GameObject live2dCanvas;    //!< Live2DカンバスのGameObject型(Live2DCanvas1(Clone))
    private Live2DManager manager;
    private GameObject mainCamera;      //!< メインカメラのゲームオブジェクト型(Main Camera)
    private GameObject bgCanvas;        //!< 背景キャンバスのゲームオブジェクト型(Canvas_Background)
    private GameObject gauge;           //!< 画面左上のゲージのゲームオブジェクト型(Canvas_Live2D/Panel/Parameters/Gauge)
    private GameObject scrollview;      //!< スクロールビューのゲームオブジェクト型(Canvas_Live2D/Panel/Parameters/SelectMenuGroup)
    private GameObject bannerGroup;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Fifteen pooled banners. CreateBanner uses slot i for level i starting at 1, so slot 0 is
    /// never shown and currentLevel must stay below 15.
    /// </summary>
    private List<GameObject> bannerList = new List<GameObject>();
    private InitLevelupPopup initLvPopup;
    private GameObject levelupPopup;
    private Button okButtonInPopup;     //!< レベルアップした時に表示されるゆうしゃ石とヒーローストーンの報酬ポップアップのボタン
    private GameObject noPointPopup;
    private ControlTouchRank touchRank;

    //flag
    private SCENE_STATUS currentState = SCENE_STATUS.START;     //!< シーンの状態定数(初期ではSTART)
    private bool isAlphaZero = false;                           //!< フェードアウトが始まった時に消えたかどうかを返す処理
    /// <summary>
    /// Set when a touch is counted locally and cleared after the server accepts it; true means
    /// there are touches still to send.
    /// </summary>
    private bool isUpdatedMoreThanOnce = false;                 //!< 一度でも通信を行ったかどうか

    //オリジナルメンバ変数
    private RectTransform gaugeTf;      //!< 左のゲージのバーのPositionを変更するためのトランスフォーム
    private float destinationX;         //!< Live2Dを移動させる際に使用する変数

    //データベース格納用
    private int needPoint;              
    private int currentLevel;
    private int currentCostumeId;       
    private int currentTouchNum;
    /// <summary>
    /// Touch count the server already holds; currentTouchNum - beforeTouchNum is the unsent count,
    /// and that count times needPoint is the point total sent with it.
    /// </summary>
    private int beforeTouchNum;
    private int currentSetNum;
    private float nextLevelUpExp;
    private int currentExp;
    /// <summary>
    /// Touches needed per level, truncated: next_level_exp 100 and need_point 30 give 3; 0 when the
    /// level is at maximum.
    /// </summary>
    private int setnum;
    /// <summary>
    /// Bar height added per touch, GAUGE_MAX / setnum; setnum 4 gives 140.
    /// </summary>
    private float increaseValue;
    /// <summary>
    /// Set in CallUpdateGauge when the bar reaches setnum steps; blocks further bar growth until
    /// the level-up response clears it.
    /// </summary>
    private bool isMax = false;
    private bool isGaugeUpdating = false;
    private bool isLevelupNow = false;
    /// <summary>
    /// Set when currentTouchNum reaches setnum; the next UpdateCurrentTouchNum call then starts the
    /// level-up instead of counting.
    /// </summary>
    private bool isMaxCount = false;
    private bool isLevelMax = false;

    private GameObjectPool<GameObject> bannerPool;
    /// <summary>
    /// Target bar height of the last UpdateGauge run; StopUpdateGauge and UpdateGaugeNoAnimation
    /// snap to it so the next step starts from an exact boundary.
    /// </summary>
    private float destinationY;
    private bool isGaugeInitialized = false;
    

    /// <summary>
    /// Found on the first counted touch in UpdateCurrentTouchNum; that call also sets
    /// isUpdatedMoreThanOnce, so UpdateBeforeTransition only reaches its callback after this is
    /// set.
    /// </summary>
    private ControlHeaderData controlHeader;
    /// <summary>
    /// Once true, IsNoPoint returns 2 and UpdateCurrentTouchNum stops counting.
    /// </summary>
    private bool isAlreadyNotify = false;

    /// <summary>
    /// Widths cached on the first FrameInAllUIForSceneStart (0 means not measured yet);
    /// ExcuteFrameOutUI reuses them.
    /// </summary>
    private float publicCanvasWidth;
    private float gaugeWidth;
    private float charaSelectWidth;

    /// <summary>
    /// Local copy of the server's fureai_point. Each counted touch lowers it by needPoint, and
    /// InitFureaiPoint reloads it after each server response.
    /// </summary>
    private int tempFureaiPoint;

    void Start()
    {
        isAlphaZero = true;
    }

    public void SetObjectForUI()
    {
        live2dCanvas = GameObject.Find(NAME_LIVE2D_CANVAS);
        mainCamera = Camera.main.gameObject;
        bgCanvas = GameObject.Find("Canvas_Background");
        gauge = GameObject.Find("Canvas_Touch/Panel/Parameters/Gauge");

        // Outside the "Touch" scene nothing is initialised. canvasGroup is set to null so any
        // running FadeAnimation exits.
        if("Touch" == SceneManager.instance.GetCurrentScene())
        {
            manager = live2dCanvas.GetComponent<Live2DManager>();
            manager.InitSerifData(PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER));
            // The gauge's first child is the bar whose height shows progress; it must be found
            // before InitGauge writes its sizeDelta.
            gaugeTf = gauge.transform.GetChild(0).GetComponent<RectTransform>();
            scrollview = GameObject.Find("Canvas_Touch/Panel/Parameters/SelectMenuGroup");
            bannerGroup = GameObject.Find("Canvas_Touch/Panel/Parameters/BannerGroup");
            canvasGroup = bannerGroup.GetComponent<CanvasGroup>();
            GameObject obj = GameObject.Find("Canvas_Touch/Panel/Popup_Lvup");
            levelupPopup = obj.transform.GetChild(0).gameObject;
            okButtonInPopup = levelupPopup.transform.Find("PopupBase/Button").GetComponent<Button>();
            // Confirming the level-up popup reloads data for the new level, which also clears
            // isLevelupNow.
            okButtonInPopup.onClick.AddListener(() => {
                InitForCharaChange();
            });
            isUpdatedMoreThanOnce = false;
            initLvPopup = obj.GetComponent<InitLevelupPopup>();
            noPointPopup = GameObject.Find("Canvas_Touch/Panel/Popup_NoPoint").transform.GetChild(0).gameObject;
            touchRank = bannerGroup.transform.GetChild(0).GetComponent<ControlTouchRank>();
            // Order matters: InitGauge sets currentLevel and currentCostumeId that CreateBanner
            // reads, InitBannerPool must fill bannerList first, and the frame-in uses scrollview
            // and canvasGroup found above.
            InitGauge();
            InitBannerPool();
            CreateBanner();
            FrameInAllUIForSceneStart();
            FrameInLive2d();
            InitFureaiPoint();
            manager.SetGaugePos(gauge);
            isGaugeInitialized = true;
        }
        else {
            isGaugeInitialized = false;
            canvasGroup = null;
        }
    }

    public void ShowNoPointPopup() {
        noPointPopup.SetActive(true);
        isAlreadyNotify = true;
    }

    //0:通知を出す必要あり通信をしていなかった, 1:通知を出す必要なし, 2:通知を出す必要あるが通信途中
    public int IsNoPoint() {
        // Example: tempFureaiPoint 20 with needPoint 30 returns 0; once the popup has been shown,
        // 2 is returned whatever the points are.
        if (isAlreadyNotify == false) {
            int currentPoint = tempFureaiPoint;
            if (currentPoint < needPoint) {
                const int RET_VALUE = 0;
                if (GameData.IsTutorialEnd() == false)
                {
                    return RET_VALUE;
                }
                // Before the caller reacts to the shortage, unsent touches are pushed to the
                // server, except during the tutorial.
                UpdateBeforeTransition(() => { });
                return RET_VALUE;
            }
        }
        else {
            const int RET_VALUE = 2;
            return RET_VALUE;
        }
        const int ELSE_RETURN = 1;
        return ELSE_RETURN;
    }

    private void InitBannerPool() {
        bannerList.Clear();
        const int bannerListCnt = 15;
        for (int i = 0; i < bannerListCnt; i++) {
            GameObject obj = (GameObject)Instantiate(Resources.Load(BANNER_PREFAB_PATH), Vector3.zero, Quaternion.identity);
            // Each banner is parented under, and takes the scale of, the first child of
            // bannerGroup, the same object that holds ControlTouchRank.
            obj.transform.SetParent(bannerGroup.transform.GetChild(0).transform);
            obj.transform.localScale = (bannerGroup.transform.GetChild(0).transform.localScale);
            obj.SetActive(false);
            bannerList.Add(obj);
        }
    }

    private void CreateBanner() {
        int maxLevel = currentLevel;
        // Only rows for the current costume are kept. Every level from 1 to currentLevel needs a
        // row, since the result of Find is dereferenced directly.
        List<DBRecord.mstFureaiLevel> fureaiLevelList = new List<DBRecord.mstFureaiLevel>(Array.FindAll(WebApi.GI().masterDataTable.mst_fureai_level, (DBRecord.mstFureaiLevel level) => currentCostumeId == level.mst_costume_id));
        fureaiLevelList.Sort((x, y) => x.id - y.id);

        for (int i = 1; i <= maxLevel; i++) {
            DBRecord.mstFureaiLevel fureaiLevel = fureaiLevelList.Find((DBRecord.mstFureaiLevel x) => x.level == i);
            bannerList[i].GetComponent<FureaiBanner>().InitFureaiBanner(i, fureaiLevel.name);
            bannerList[i].GetComponent<FureaiBanner>().setHeartIcon(i);
            bannerList[i].SetActive(true);
        }
        // With a single unlocked level both arguments are false; otherwise the second is true.
        if (maxLevel == 1) {
            touchRank.SetActiveArrowButton(false, false);
        }
        else {
            touchRank.SetActiveArrowButton(false, true);
        }
    }

    private void SetInactiveAllBanner() {
        for (int i = 0; i < bannerList.Count; i++) {
            bannerList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Reloads the shown member's fureai record and costume from the server tables into the gauge
    /// fields; currentCostumeId becomes 0 when the costume is missing.
    /// </summary>
    private void InitGauge(int id = 0)
    {
        //ユーザプレイヤーデータ
        int showMemberId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER);
        DBRecord.trnUserFureai fureai = WebApiUtility.getTrnUserFureai(showMemberId);
        DBRecord.mstCostume costume = WebApiUtility.getMstCostume(fureai.mst_costume_id);
        currentCostumeId = (null != costume) ? costume.costume_id : 0;

        //ふれあいレベルテーブル
        if (id == 1)
        {
            //レベルアップしたら
            currentLevel = fureai.fureai_level;
        }
        else
        {
            currentLevel = fureai.fureai_level;
            // Only the default call turns a stored level 0 into 1; passing id 1 keeps the value as
            // stored.
            if (currentLevel == 0) {
                currentLevel = 1;
            }
        }
        DBRecord.mstFureaiLevel _mstFureaiLevel = WebApiUtility.getMstFureaiLevel(currentLevel, currentCostumeId);
        DBRecord.mstFureaiLevel mstFureaiLevelNext = WebApiUtility.getMstFureaiLevel(currentLevel + 1, currentCostumeId);
        needPoint = _mstFureaiLevel.need_point;
        nextLevelUpExp = _mstFureaiLevel.next_level_exp;

        currentExp = fureai.fureai_exp;

        setnum = (int)(nextLevelUpExp / needPoint);

        currentTouchNum = fureai.fureai_touch_num;  
        beforeTouchNum = currentTouchNum;

        currentSetNum = 0;
        isLevelMax = false;
        // Maximum level means no next-level row exists, or the next row's next_level_exp is -1 and
        // the current exp already meets this level's threshold. The bar is then shown full as one
        // step of GAUGE_MAX.
        if (mstFureaiLevelNext == null || (mstFureaiLevelNext.next_level_exp == -1 && _mstFureaiLevel.next_level_exp <= fureai.fureai_exp)) {
            setnum = 0;
            currentSetNum = 1;
            isLevelMax = true;
        }
        else {
            // Otherwise the bar resumes from the stored touch count.
            if (currentTouchNum != 0) {
                currentSetNum = currentTouchNum;
            }
        }

        if (setnum == 0)
        {
            increaseValue = GAUGE_MAX;
        }
        else {
            increaseValue = GAUGE_MAX / setnum;
        }

        // Example: setnum 4 and 2 stored touches give 2 × 140 = 280.
        gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, currentSetNum * increaseValue);
    }

    public int GetCurrentTouchNum() {
        // Example: 7 touches returns 2.
        return currentTouchNum % 5;
    }

    public void CallUpdateGauge()
    {
        if (isLevelupNow) {
            return;
        }
        // This check reads the server-side fureai_point, not tempFureaiPoint.
        if (needPoint > WebApi.GI().trnUserTable.trn_user_player[0].fureai_point) {
            return;
        }
        if (isMax) {
            return;
        }
        // A running animation is cut short and snapped to its target so the new step adds exactly
        // increaseValue from a step boundary.
        if (isGaugeUpdating)
        {
            StopCoroutine("UpdateGauge");
            UpdateGaugeNoAnimation();
        }
        currentSetNum++;
        // The touch that fills the last step sends the level-up before the final animation starts.
        if (setnum == currentSetNum)
        {
            isMax = true;
            Levelup();
        }
        // Started by name because StopCoroutine with a string only stops coroutines started the
        // same way.
        StartCoroutine("UpdateGauge");
    }

    /// <summary>
    /// Called from the level-up popup's OK button. isMax is not touched here because the level-up
    /// response clears it.
    /// </summary>
    public void InitForCharaChange() {
        StopUpdateGauge();
        InitGauge();
        SetInactiveAllBanner();
        CreateBanner();
        touchRank.UpdateBanner();
        
        isLevelupNow = false;
        isMaxCount = false;
    }

    private void StopUpdateGauge() {
        if (isGaugeUpdating == true) {
            StopCoroutine("UpdateGauge");
            gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, destinationY);
            isGaugeUpdating = false;
        }
    }

    private const float INCREASE_GAUGE_SPEED = 10.0f;

    private IEnumerator UpdateGauge()
    {
        // Example: height 280 plus 140 gives 420. A target above 560 returns without animating or
        // setting isGaugeUpdating.
        destinationY = gaugeTf.sizeDelta.y + increaseValue;
        if (destinationY > 560) {
            yield break;
        }
        isGaugeUpdating = true;
        // Pixels per frame drop as the level rises: level 3 gives 7, and level 9 or above gives 1.
        int speed = (int)Math.Max(INCREASE_GAUGE_SPEED - currentLevel, 1);
        while (gaugeTf.sizeDelta.y < destinationY)
        {
            gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, gaugeTf.sizeDelta.y + speed);
            yield return null;
        }
        // The last frame can overshoot by up to speed - 1, so the height is set to the exact
        // target.
        gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, destinationY);
        isGaugeUpdating = false;
    }

    private void Levelup()
    {
        // Blocks CallUpdateGauge until InitForCharaChange resets it.
        isLevelupNow = true;
        int showMemberId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER);
        DBRecord.trnUserFureai fureai = WebApiUtility.getTrnUserFureai(showMemberId);
        int costumeId = fureai.mst_costume_id;
        WebApi.GI().fureai_update_levelup((JsonData obj) =>
        {
            MonoSingleton<AudioManager>.instance.PlayInterfaceSE(AudioManager.SE_TYPE_IF.TOUCH_LV_UP, false);
            List<int> presentList = new List<int>();
            IDictionary dict = (IDictionary)obj;
            // Each key of "takes" is paired with the value at the same position through the
            // integer indexer, so this relies on Keys enumerating in that order. Keys whose value
            // serialises to "true" are parsed as present ids.
            if (dict.Contains("takes") == true)
            {
                if (obj["takes"] != null)
                {
                    JsonData takesJson = obj["takes"];
                    IDictionary takesDict = (IDictionary)takesJson;
                    ICollection ks = takesDict.Keys;
                    int cnt = 0;
                    foreach (string takesElement in ks)
                    {
                        if ("true" == takesJson[cnt].ToJson())
                        {
                            presentList.Add(int.Parse(takesElement));
                        }
                        cnt++;
                    }
                }
            }
            int levelForPopup = 0;
            // Pending touches count as sent. beforeTouchNum is not moved here; InitGauge, run from
            // the OK button, reloads it from the server record.
            isUpdatedMoreThanOnce = false;
            string[] levelUpPopupTexts = new string[2];
            // currentLevel still holds the old level here, so currentLevel + 1 names the new one.
            DBRecord.mstFureaiLevel _fureaiLevelBefore = WebApiUtility.getMstFureaiLevel(currentLevel, currentCostumeId);
            DBRecord.mstFureaiLevel _fureaiLevelNow = WebApiUtility.getMstFureaiLevel(currentLevel + 1, currentCostumeId);
            levelUpPopupTexts[0] = _fureaiLevelBefore.name;
            levelUpPopupTexts[1] = _fureaiLevelNow.name;
            levelForPopup = _fureaiLevelNow.level;
            
            if (presentList.Count != 0)
            {
                string[] presentTexts = new string[presentList.Count];
                for (int i = 0; i < presentList.Count; i++)
                {
                    DBRecord.trnUserPresent userPresent = WebApiUtility.getTrnUserPresent_DataId(presentList[i]);
                    // A data type outside these cases leaves that popup line null.
                    switch (userPresent.data_type)
                    {
                        case "free_gem":
                        case "charge_gem":
                            presentTexts[i] = String.Format("{0} × {1} ", "ゆうしゃ石", userPresent.data_num);
                            break;
                        case "item":
                            DBRecord.mstItem mst_item = WebApiUtility.getMstItem(userPresent.data_id);
                            presentTexts[i] = String.Format("{0} × {1} ", mst_item.name, userPresent.data_num);
                            break;
                        case "equip":
                            DBRecord.mstEquip mst_equip = WebApiUtility.getMstEquip(userPresent.data_id);
                            presentTexts[i] = String.Format("{0} × {1} ", mst_equip.name, userPresent.data_num);
                            break;
                        default:
                            break;
                    }
                }
                initLvPopup.InitLvUpPopup(presentTexts
                                            , levelUpPopupTexts);
            }
            else
            {
                // With no present ids, the popup shows these two fixed reward lines.
                initLvPopup.InitLvUpPopup(new string[]{
                                        "ゆうしゃ石　×　２０",
                                        "ヒーローストーン　×　２０"
                                        }, levelUpPopupTexts);
            }

            if (!initLvPopup.gameObject.activeSelf)
            {
                initLvPopup.gameObject.SetActive(true);
            }

            levelupPopup.SetActive(true);
            InitFureaiPoint();
            controlHeader.UpdateHeaderDatas();
            isMax = false;
        }, showMemberId, costumeId, (currentTouchNum - beforeTouchNum), (currentTouchNum - beforeTouchNum) * needPoint);
    }

    /// <summary>
    /// Sends the unsent touches, then runs callback from the server response; with nothing pending
    /// the callback runs at once.
    /// </summary>
    public void UpdateBeforeTransition(Action callback) {
        if (IsNeedConnecting() == true) { 
            int showMemberId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREF_HOME_MEMBER);
            DBRecord.mstCostume _mstCostume = WebApiUtility.getMstCostume(showMemberId, currentCostumeId);
            int costumeId = (_mstCostume != null) ? _mstCostume.id : 0;
            // Snapshot of the count being sent, so beforeTouchNum matches what the server received
            // even if more touches are counted before the reply.
            int sentTouchNum = currentTouchNum;
            WebApi.GI().fureai_update(() => {
                isUpdatedMoreThanOnce = false;
                beforeTouchNum = sentTouchNum;
                InitFureaiPoint();
                controlHeader.UpdateHeaderDatas();
                callback();
            }, showMemberId, costumeId, (currentTouchNum - beforeTouchNum), (currentTouchNum - beforeTouchNum) * needPoint);
        }
        else {
            callback();
        }
    }

    private bool IsNeedConnecting() {
        if (isUpdatedMoreThanOnce)
        {
            return true;
        }
        return false;
    }

    private void UpdateGaugeNoAnimation()
    {
        // Snaps to the target of the animation just stopped, without the frame-by-frame growth.
        gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, destinationY);
        isGaugeUpdating = false;
    }

    private void FrameInLive2d()
    {
        // A missing or destroyed object tests false here, so the move is skipped.
        if (live2dCanvas)
        {
            Vector3 temp = live2dCanvas.transform.position;
            temp.x = centerBeforeX;
            temp.y = temp.y - 50;
            iTween.MoveTo(live2dCanvas, temp, animationSpeed);
            // The move and the scale both run for animationSpeed seconds; the canvas ends 50 units
            // lower than it started.
            iTween.ScaleTo(live2dCanvas, new Vector3(35.0f, 35.0f, 35.0f), animationSpeed);
        }
    }

    public void UpdateCurrentTouchNum()
    {
        // At maximum level, or once the level-up request has started, the bar is only held full
        // and nothing is counted.
        if (isLevelMax || (isMaxCount && isLevelupNow)) {
            gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, GAUGE_MAX);
            return;
        }
        // The touch after the count reached setnum triggers the level-up request.
        if (isMaxCount) {
            gaugeTf.sizeDelta = new Vector2(gaugeTf.sizeDelta.x, GAUGE_MAX);
            Levelup();
            return;
        }
        // IsNoPoint may also send pending touches as a side effect; only the already-notified
        // result stops counting here.
        if (IsNoPoint() == 2) {
            return;
        }
        if (setnum == currentSetNum) {
            return;
        }
        if (!controlHeader) {
            controlHeader = GameObject.Find("Canvas_GlobalNavi/Panel/Header").GetComponent<ControlHeaderData>();
        }
        // Example: setnum 3 and currentTouchNum 2 becomes 3 and sets isMaxCount, so the next call
        // levels up.
        isUpdatedMoreThanOnce = true;
        currentTouchNum++;
        tempFureaiPoint -= needPoint;
        controlHeader.UpdateTemporaryFureaiPoint(tempFureaiPoint);
        if (setnum == currentTouchNum) {
            isMaxCount = true;
        }
    }

    public void FrameOutLive2d()
    {
        if (live2dCanvas)
        {
            Vector3 temp = live2dCanvas.transform.position;
            // Only x changes, so the vertical offset from FrameInLive2d remains.
            temp.x = 100;
            iTween.MoveTo(live2dCanvas, temp, animationSpeed);
        }
    }

    /**
     * @fn void ControlParameters(int status, int sec)
     * @brief シーン遷移時に制御する値の更新
     */
    public void ControlParameters(int status, int sec)
    {
        // Repeating the current state does nothing, so animations are not restarted.
        if ((int)currentState == status) {
            return;
        }
        currentState = (SCENE_STATUS)status;
        destinationX = 0.0f;
        switch (currentState)
        {
            case SCENE_STATUS.END:
                destinationX = sceneEndY;
                FrameOutAllUI(sec);
                break;
            case SCENE_STATUS.START:
                CancelInvoke("FrameInAllUIForSceneStart");
                // Any earlier scheduled frame-in is cancelled so only one is pending; Invoke and
                // CancelInvoke find the method by its name string.
                Invoke("FrameInAllUIForSceneStart", sec);
                break;
            case SCENE_STATUS.TOUCHING:
                destinationX = 0.0f;
                // Leaving START before its delay passes cancels the pending frame-in.
                CancelInvoke("FrameInAllUIForSceneStart");
                FrameOutAllUI(sec);
                break;
            default:
                break;
        }
    }

    public bool ISGaugeInitialized() {
        return isGaugeInitialized;
    }

    /**
     * @fn void FrameInAllUIForSceneStart()
     * @brief シーン開始時にピッタリになるように各UIを移動させる
     * - シーン開始時のみ使用する
     * - ゲージの位置とバーの位置をセットするだけ
     * @sa FrameOutAllUI()
     * @return なし
     */
    private void FrameInAllUIForSceneStart()
    {
        // Also reached through Invoke, so the scene is checked again.
        if("Touch" != SceneManager.instance.GetCurrentScene())
        {
            return;
        }
        if (publicCanvasWidth == 0)
        {
            publicCanvasWidth = GameObject.Find("Canvas_Touch").GetComponent<RectTransform>().sizeDelta.x;
        }
        if (gaugeWidth == 0)
        {
            gaugeWidth = gauge.GetComponent<RectTransform>().rect.width;
        }
        // Example: canvas 1280 and gauge 100 put the gauge at x = -540; a 300-wide scroll view
        // goes to 640 - 150 = 490.
        float frameInVal= (publicCanvasWidth / 2) - gaugeWidth;
        iTween.MoveTo(gauge, iTween.Hash("islocal", true, "time", animationSpeed, "x", -frameInVal));
        if (charaSelectWidth == 0)
        {
            charaSelectWidth = scrollview.GetComponent<RectTransform>().rect.width;
        }
        frameInVal = (publicCanvasWidth / 2) - (charaSelectWidth / 2);
        iTween.MoveTo(scrollview, iTween.Hash("islocal", true, "time", animationSpeed, "x", frameInVal));
        // In START state this fades the banner group in.
        StartCoroutine("FadeAnimation");
    }

    /**
     * @fn void FrameOutAllUI(int sec)
     * @brief パブリックシーンに遷移する際にUIを画面外に移動させる
     * - パブリックシーンに遷移したときにUIが最後に遷移した位置で止まるため
     * @param int sec UIを画面外に移動させ始めるまでの時間
     */
    private void FrameOutAllUI(int sec)
    {
        destinationX = 0.0f;
        switch (currentState)
        {
            case SCENE_STATUS.END:
                destinationX = sceneEndY;
                break;
            case SCENE_STATUS.TOUCHING:
                destinationX = 0.0f;
                break;
            default:
                break;
        }

        // Runs the move after sec seconds; the target was already chosen from currentState above.
        Invoke("ExcuteFrameOutUI", sec);
    }

    private void ExcuteFrameOutUI()
    {
        Vector3 gaugeTemp = gauge.transform.position;
        // Both panels move just past the canvas edges: with canvas 1280 and a 300-wide scroll
        // view, x = -640 and 790.
        iTween.MoveTo(gauge, iTween.Hash("islocal", true, "time", animationSpeed, "x", -(publicCanvasWidth / 2)));
        Vector3 scrollTemp = scrollview.transform.position;

        iTween.MoveTo(scrollview, iTween.Hash("islocal", true, "time", animationSpeed, "x", (publicCanvasWidth / 2) + (charaSelectWidth / 2)));
        // Only in TOUCHING does this fade the banners out; in END, FadeAnimation leaves alpha as
        // it is.
        StartCoroutine("FadeAnimation");
    }

    private IEnumerator FadeAnimation()
    {
        // The branch is chosen from the state when the coroutine starts. canvasGroup is checked
        // every frame because SetObjectForUI can set it to null.
        if (currentState == SCENE_STATUS.START) {
            if (null == canvasGroup)
            {
                yield break;
            }
            while (null != canvasGroup && canvasGroup.alpha < 1.0f)
            {
                canvasGroup.alpha += Time.deltaTime * animationSpeed;
                yield return null;
            }
            if (null == canvasGroup)
            {
                yield break;
            }
            // The last frame overshoots 1, so alpha is set exactly.
            canvasGroup.alpha = 1.0f;
        }
        else if (currentState == SCENE_STATUS.TOUCHING)
        {
            if (null == canvasGroup)
            {
                yield break;
            }
            while (null != canvasGroup && canvasGroup.alpha > 0.0f)
            {
                canvasGroup.alpha -= Time.deltaTime * animationSpeed;
                yield return null;
            }
            if (null == canvasGroup)
            {
                yield break;
            }
            canvasGroup.alpha = 0.0f;
        }
    }

    private void InitFureaiPoint() {
        // Reads the first player row of the server table, overwriting any local deductions.
        tempFureaiPoint = WebApi.GI().trnUserTable.trn_user_player[0].fureai_point;
    }
}
