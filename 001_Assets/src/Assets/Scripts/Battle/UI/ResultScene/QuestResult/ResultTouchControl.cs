/*
 * Drives the quest result screen as a tap-driven state machine whose current phase is held in
 * _state. Each tap, skip or bonus-popup close calls resultStateUpdate, which acts on the current
 * phase and then picks the next one. The path runs from the summary canvas to the treasure canvas,
 * then through up to two first-clear bonus popups and a friend popup, and ends on the Review
 * scene. Before the tutorial ends, canned result data and a fixed reward are used instead, and the
 * path ends on the Home scene. Game objects are found by the names this code gives them, so those
 * names link the steps together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ResultTouchControl : MonoBehaviour {
  public const string ItemIconPath = "new/Icon/Item/";
  public const string CoinIconPath = "new/Icon/Item/item_icon_02";
  public const string GemIconPath = "new/Icon/Item/item_icon_01";
  private const string JobIconDir = "new/Icon/Job/";
  private const string FrameSpritePath = "new/AreaSelect/strongbox_base";
  private const string TresureboxIcon2Path = "new/AreaSelect/strongbox_icon2";

  /// <summary>
  /// Phases in the order resultStateUpdate normally moves through them; PHASE_2_2 is the second
  /// bonus popup, used only when a dungeon bonus and a world bonus are both earned.
  /// </summary>
  private enum resultState {
    PHASE_1,
    PHASE_2,
    PHASE_2_2,
    PHASE_3,
    PHASE_SKIP,
    PHASE_END,
    NONE
  }



  [SerializeField]
  GameObject CanvasForResult;
  [SerializeField]
  GameObject CanvasForResultTreasure;
  [SerializeField]
  GameObject ResultPopUp;
  [SerializeField]
  FriendPreferList _friendPreferListPrefab;

  /// <summary>
  /// True only when endType is 1; when false, every tap on the result screen jumps straight to
  /// PHASE_END.
  /// </summary>
  bool _isResult;
  QuestResultData _resultData;
  /// <summary>
  /// Never assigned before the first tap, so it starts at the enum's first value, PHASE_1.
  /// </summary>
  resultState _state;
  /// <summary>
  /// While this is non-null, OnPressResultBg ignores taps; it comes from a by-name lookup in Awake
  /// or from setGuidanceObject.
  /// </summary>
  GameObject guidance;

  /// <summary>
  /// Reward description shared by the bonus popup (icon and name text) and by the static reward
  /// lookups below.
  /// </summary>
  public class Reward {
    public string Type { get; set; }
    public string Name { get; set; }
    public int Num { get; set; }
    public int DataId { get; set; }
    public string PictureId { get; set; }
  }

  private void Awake() {
    guidance = GameObject.Find("Guidance(Clone)");
  }

  /// <summary>
  /// Reads the real quest result only after the tutorial has ended; otherwise it builds a fixed
  /// tutorial result, whose endType of 1 keeps _isResult true.
  /// </summary>
  void Start() {
    if (GameData.IsTutorialEnd()) {
      _resultData = SingletonMono<GameDataManager>.Instance.QuestResultData;
    }
    else {
      _resultData = GetTutorialData();
    }

    _isResult = _resultData.endType == 1;
  }

  /// <summary>
  /// Forces the end phase for a non-result run, so the next resultStateUpdate closes the friend
  /// popups and moves to Review.
  /// </summary>
  void checkIsResult() {
    if (!_isResult && _state != resultState.PHASE_END) {
      _state = resultState.PHASE_END;
    }
  }

  public void OnPressResultScreen() {
    checkIsResult();
    resultStateUpdate();
  }

  /// <summary>
  /// Handler for the treasure and monster lists that PHASE_1 wires up; it is blocked while a
  /// guidance object is present.
  /// </summary>
  public void OnPressResultBg()
  {
    if (guidance != null) {
      return;
    }
    checkIsResult();
    resultStateUpdate();
  }

  /// <summary>
  /// Skip jumps past the bonus popups to the friend popup, but never moves back out of PHASE_END.
  /// </summary>
  public void OnPressSkip() {
    if (_state != resultState.PHASE_END) {
      _state = resultState.PHASE_3;
    }
    resultStateUpdate();
  }

  /// <summary>
  /// Each call runs one phase's action and stores the next phase; it is re-entered from button
  /// listeners, from CloseBonusPopup and, in one branch, from itself.
  /// </summary>
  public void resultStateUpdate() {

    GameObject bonusPopup = null;

    // The treasure canvas exists only once PHASE_1 (or the skip branch of PHASE_3) has created it,
    // so bonusPopup stays null on the very first call.
    if (GameObject.Find("Canvas_ResultTreasure")) {
      bonusPopup = GameObject.Find("Canvas_ResultTreasure").gameObject;
    }

    switch (_state) {
    case resultState.PHASE_1:
      // Swaps the summary canvas for the treasure canvas; the name set below is what later phases
      // and createFriendPopup use to find it.
      Destroy(CanvasForResult);

      GameObject canvasForResultTreasure = (GameObject)Instantiate(CanvasForResultTreasure);
      canvasForResultTreasure.name = "Canvas_ResultTreasure";
      Canvas canvas = canvasForResultTreasure.GetComponent<Canvas>();
      canvas.worldCamera = Camera.main;

      Button buttonTreasure = canvasForResultTreasure.transform.FindChild("TreasureList").GetComponent<Button>();
      buttonTreasure.onClick.AddListener(() => {
        OnPressResultBg();
      });

      Button buttonMonster = canvasForResultTreasure.transform.FindChild("MonsterList").GetComponent<Button>();
      buttonMonster.onClick.AddListener(() => {
        OnPressResultBg();
      });

      // Only players who have finished the tutorial get a working skip button.
      if (GameData.IsTutorialEnd()) {
        Button skip = canvasForResultTreasure.transform.FindChild("SkipButton").GetComponent<Button>();
        skip.onClick.AddListener(() => {
          OnPressSkip();
        });
      }
      else {
        // During the tutorial the canvas takes no input until ShowTutorial's callback turns its
        // raycaster back on, one second or more later.
        canvasForResultTreasure.GetComponent<GraphicRaycaster>().enabled = false;
        Button skip = canvasForResultTreasure.transform.FindChild("SkipButton").GetComponent<Button>();
        skip.interactable = false;
        Invoke("ShowTutorial", 1f);
      }
      _state = resultState.PHASE_2;
      break;

    // Assumes the treasure canvas from PHASE_1 exists, since it reaches into bonusPopup without a
    // null check.
    case resultState.PHASE_2:
      bonusPopup.transform.FindChild("TreasureList").gameObject.SetActive(false);
      bonusPopup.transform.FindChild("MonsterList").gameObject.SetActive(false);

      // The tutorial always shows the fixed gem reward from GetDungeonReward, then moves to
      // PHASE_3, which sends the player Home.
      if (!GameData.IsTutorialEnd()) {
        CreateBonusPopup(bonusPopup, GetDungeonReward(_resultData.DungeonId));
        _state = resultState.PHASE_3;
        break;
      }

      // With no bonus and no players met, there is nothing more to show, so the scene moves on to
      // Review without setting a new phase.
      if (!IsGetDungeonClearBonus() && !IsGetWorldClearBonus() && !IsMeetPlayers() && GameData.IsTutorialEnd()) {
        EndResultScene();
        break;
      }
      // The dungeon bonus is shown first; a world bonus, if also earned, waits for PHASE_2_2 on
      // the next tap. For example, first clear plus world bonus plus met players runs PHASE_2,
      // then PHASE_2_2, then PHASE_3.
      if (IsGetDungeonClearBonus()) {
        CreateBonusPopup(bonusPopup, GetDungeonReward(_resultData.DungeonId));
        if (IsGetWorldClearBonus()) {
          _state = resultState.PHASE_2_2;
        }
        else if (IsMeetPlayers()) {
          _state = resultState.PHASE_3;
        }
        else {
          _state = resultState.PHASE_END;
        }
      }
      else if (IsGetWorldClearBonus()) {
        CreateBonusPopup(bonusPopup, GetWorldReward(_resultData.DungeonId));
        if (IsMeetPlayers()) {
          _state = resultState.PHASE_3;
        }
        else {
          _state = resultState.PHASE_END;
        }
      }
      else {
        // Only met players remain, so the method runs PHASE_3 at once rather than needing an extra
        // tap.
        _state = resultState.PHASE_3;
        resultStateUpdate();
      }
      break;

    case resultState.PHASE_2_2:
      CreateBonusPopup(bonusPopup, GetWorldReward(_resultData.DungeonId));
      if (IsMeetPlayers()) {
        _state = resultState.PHASE_3;
      }
      else {
        _state = resultState.PHASE_END;
      }
      break;

    // In the tutorial, this phase is reached by closing the gem popup; it reports progress and
    // loads Home in the callback.
    case resultState.PHASE_3:
      if (!GameData.IsTutorialEnd()) {
        WebApi.GI().UpdateTutorialProgress(() => {
          MonoSingleton<SceneManager>.instance.moveScene("Home");
        }, 0);
        break;
      }

      // The else branch covers a skip pressed before PHASE_1 ran. That canvas gets the name and
      // hidden lists but no camera or button listeners.
      if (bonusPopup != null) {
        bonusPopup.transform.FindChild("TreasureList").gameObject.SetActive(false);
        bonusPopup.transform.FindChild("MonsterList").gameObject.SetActive(false);
      }
      else {
        Destroy(CanvasForResult);
        GameObject canvas_ResultTreasure = (GameObject)Instantiate(CanvasForResultTreasure);
        canvas_ResultTreasure.name = "Canvas_ResultTreasure";
        canvas_ResultTreasure.transform.FindChild("TreasureList").gameObject.SetActive(false);
        canvas_ResultTreasure.transform.FindChild("MonsterList").gameObject.SetActive(false);

      }
      // A bonus popup still open is closed first, and the friend popup is delayed 0.4 s so the two
      // do not overlap.
      if (GameObject.Find("Canvas_Popup") != null) {
        GameObject.Find("Canvas_Popup").GetComponent<PopupController>().ClosePopup();
        Invoke("createFriendPopup", 0.4f);
      }
      else {
        createFriendPopup();
      }

      // Set before the delayed createFriendPopup runs, so a tap in the meantime already goes to
      // CloseFriendPopup.
      _state = resultState.PHASE_END;

      break;

    // Reached by a tap, by skip after the end, or whenever _isResult is false.
    case resultState.PHASE_END:
      CloseFriendPopup();
      break;
    }

  }

  /// <summary>
  /// Builds one bonus popup under the treasure canvas's Popup_Bonus, fills its icon and name, and
  /// makes either tap target advance the state machine through CloseBonusPopup.
  /// </summary>
  void CreateBonusPopup(GameObject parent, Reward reward) {

    //　スクロールを参考にボーナス詳細ポップアップをつくろう
    GameObject popupTarget = parent.transform.Find("Popup_Bonus").gameObject;

    GameObject popupObject = (GameObject) Instantiate(ResultPopUp);
    popupObject.transform.SetParent(popupTarget.transform, false);
    popupObject.transform.localScale = popupTarget.transform.localScale;
    popupObject.transform.localPosition = new Vector2(-318, 110);
    // PHASE_3 looks up this name to close the popup before showing the friend popup.
    popupObject.name = "Canvas_Popup";

    var itembase = popupObject.transform.Find("PopupBase/ItemBase/Item").GetComponent<Image>();
    var itemicon = popupObject.transform.Find("PopupBase/ItemBase/Item/Icon").GetComponent<Image>();
    var jobicon = popupObject.transform.Find("PopupBase/ItemBase/Item/Icon/JobIcon")
              .GetComponent<Image>();
    var itemNameText = popupObject.transform.Find("PopupBase/ItemBase/ItemName")
                     .GetComponent<Text>();

    SetRewardIcon(reward.Type, reward.DataId, reward.PictureId, itemicon,
                itembase, jobicon);

    // A count is shown only when positive: a Num of 3 gives "Name x3", while a job reward (Num
    // left at 0) shows just its name.
    if (0 < reward.Num) {
      itemNameText.text = string.Format("{0} x{1}", reward.Name, reward.Num);
    }
    else {
      itemNameText.text = reward.Name;
    }

    // ボタン押下時の処理
    Button button = popupObject.transform.FindChild("PopupBase").GetComponent<Button>();
    Button tapArea = popupObject.transform.FindChild("TapArea").GetComponent<Button>();
    tapArea.gameObject.SetActive(true);
    // Both the background tap area and the popup body advance the phase, so the popup closes the
    // same way from either spot.
    tapArea.onClick.AddListener(CloseBonusPopup);
    button.onClick.AddListener(CloseBonusPopup);
  }

  /// <summary>
  /// ダンジョンの初回報酬が取得できるか
  /// <para>尚、初回報酬は通常救出(ゆうしゃ石3個)を除いている</para>
  /// </summary>
  /// <returns><c>true</c>, if dungeon clear bonus was ited, <c>false</c> otherwise.</returns>
  bool IsGetDungeonClearBonus() {
    if (!_resultData.FirstClear) {
      return false;
    }

    // A first clear earns a dungeon bonus only if the dungeon master record names a reward type.
    var dungeon = WebApiUtility.getMstDungeon(_resultData.DungeonId);
    // 通常救出は除く
    if (dungeon != null && !string.IsNullOrEmpty(dungeon.reward_data_type)) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// ワールドの初回報酬が取得できるか
  /// <para>職業救出は救出したなのでダンジョンをクリアした扱いとする。</para>
  /// <para>救出で「最後のダンジョンをクリアしたら」を1つのダンジョンで判定する。</para>
  /// </summary>
  /// <returns><c>true</c>, if dungeon clear bonus was ited, <c>false</c> otherwise.</returns>
  bool IsGetWorldClearBonus() {
    if (!_resultData.FirstClear) {
      return false;
    }

    // 職業救出の報酬を判定
    var dungeon = WebApiUtility.getMstDungeon(_resultData.DungeonId);
    // もし、次の職業に移行する場合、職業報酬
    if (dungeon != null && dungeon.unlock_job_info_id != 0) {
      // 職業救出は初回報酬
      return true;
    }

    // 今回のダンジョンが最後であるかを判定
    var dungeonList = WebApi.GI().masterDataTable.mst_dungeon.Where(dungeon2 => dungeon2.world_info_id.Equals(_resultData.AreaId));
    // Every dungeon whose world_info_id matches the result's AreaId must have a user record with a
    // nonzero clear_flg; an empty match set passes this check.
    foreach (DBRecord.mstDungeon dungeon2 in dungeonList) {
      DBRecord.trnUserDungeon record = WebApiUtility.getTrnUserDungeon(dungeon2.id);
      if (record == null || record.clear_flg == 0) {
        return false;
      }
    }

    // ダンジョンのワールド報酬。救出と被る場合はワールド報酬を渡さないので初回のみの取得は避けられる。
    var world = (from v in WebApi.GI().masterDataTable.mst_world
                 where v.id == _resultData.AreaId
                 select v).FirstOrDefault();

    // Even with every dungeon cleared, the world must have a reward type for the bonus to count.
    if (world == null || string.IsNullOrEmpty(world.reward_data_type)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// 今回のダンジョンの報酬情報を取得する
  /// </summary>
  /// <returns>報酬を取得する</returns>
  /// <param name="mstDungeonId">Mst dungeon identifier.</param>
  public static Reward GetDungeonReward(int mstDungeonId) {
    Reward reward = new Reward();
    var isTutorialEnd = GameData.IsTutorialEnd();
    if (isTutorialEnd) {
      var mstDungeon = (from v in WebApi.GI().masterDataTable.mst_dungeon where v.id == mstDungeonId select v).FirstOrDefault();
      // When no master record is found, the returned Reward keeps its defaults: a null Type and a
      // Num of 0.
      if (mstDungeon != null) {
        reward.Type = mstDungeon.reward_data_type;
        reward.DataId = mstDungeon.reward_data_id;
        reward.PictureId = mstDungeon.reward_picture_id;

        reward.Name = GetRewardName(mstDungeon.reward_data_type, mstDungeon.reward_data_id);
        reward.Num = mstDungeon.reward_data_num;
      }
    }
    else {
      // The tutorial reward is fixed at 3 free gems and does not read master data.
      reward.Type = "free_gem";
      reward.DataId = 0;
      reward.PictureId = string.Empty;
      reward.Name = "ゆうしゃ石";
      reward.Num = 3;
    }

    return reward;
  }

  /// <summary>
  /// ワールド報酬を取得する
  /// <para>WorldクリアまたはJobShipクリアを判定する</para>
  /// </summary>
  /// <returns>報酬、獲得していない場合はnull</returns>
  /// <param name="dungeonId">Dungeon identifier.</param>
  public static Reward GetWorldReward(int dungeonId) {
    Reward reward = new Reward();

    DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(dungeonId);
    if (dungeon != null) {
      // A job unlock takes priority over the world reward, leaving PictureId null and Num at 0.
      if (dungeon.unlock_job_info_id != 0) {
        reward.Type = "job";
        reward.DataId = dungeon.unlock_job_info_id;
        reward.Name = GetRewardName(reward.Type, reward.DataId);
        return reward;
      }

      // The world is found from the dungeon's own world_info_id, not from the result's AreaId used
      // in IsGetWorldClearBonus.
      DBRecord.mstWorld world = (from v in WebApi.GI().masterDataTable.mst_world
                        where v.id == dungeon.world_info_id
                        select v).FirstOrDefault();

      if (world != null && !string.IsNullOrEmpty(world.reward_data_type)) {
        reward.Type = world.reward_data_type;
        reward.DataId = world.reward_data_id;
        reward.PictureId = world.reward_picture_id;

        reward.Name = GetRewardName(world.reward_data_type, world.reward_data_id);
        reward.Num = world.reward_data_num;

        return reward;
      }
    }

    // Null when the dungeon is unknown, unlocks no job and its world has no reward type.
    return null;
  }

  /// <summary>
  /// 報酬アイコンを設定する
  /// </summary>
  /// <param name="rewardType">Reward type.</param>
  /// <param name="rewardId">Reward identifier.</param>
  /// <param name="pictureId">Picture identifier.</param>
  /// <param name="itemIcon">Item icon.</param>
  /// <param name="itemBase">Item base.</param>
  /// <param name="jobIcon">Job icon.</param>
  public static void SetRewardIcon(string rewardType, int rewardId, string pictureId, Image itemIcon, Image itemBase,
                                  Image jobIcon) {
    // Base and job icon are hidden first, so only the job case shows them again.
    if (itemBase != null) {
      itemBase.enabled = false;
    }
    if (jobIcon != null) {
      jobIcon.enabled = false;
    }

    // Stays null for asset-bundle and job icons; only the Resources-based cases set it, and it is
    // applied after the switch.
    string path = null;
    switch (rewardType) {
    case "still":
      DBRecord.mstStill still = WebApiUtility.getMstStill(rewardId);
      AssetBundleUtility.setStillIconImage(itemIcon, "ic_" + still.image_id);
      break;
    case "item":
      DBRecord.mstItem item = WebApiUtility.getMstItem(rewardId);
      AssetBundleUtility.setItemIconImage(itemIcon, item.image_id);
      break;
    case "equip":
      DBRecord.mstEquip equip = WebApiUtility.getMstEquip(rewardId);
      AssetBundleUtility.setEquipmentIconImage(itemIcon, equip.image_id);
      break;
    case "coin":
      path = CoinIconPath;
      break;
    case "free_gem":
    case "charge_gem":
      path = GemIconPath;
      break;
    // A job reward is shown as the strongbox icon on the frame sprite, with the job's own icon
    // layered on top.
    case "job":
      if (itemBase != null) {
        Sprite itembg = Resources.Load<Sprite>(FrameSpritePath);
        itemBase.sprite = itembg;
        itemBase.enabled = true;
      }
      Sprite icon = Resources.Load<Sprite>(TresureboxIcon2Path);
      itemIcon.sprite = icon;
      if (jobIcon != null) {
        // For example, rewardId 5 loads "new/Icon/Job/job_icon_5_b".
        string jobIconName = string.Format("job_icon_{0}_b", rewardId);
        Sprite job = Resources.Load<Sprite>(JobIconDir + jobIconName);
        jobIcon.sprite = job;
        jobIcon.enabled = true;
      }
      break;
    // Unknown types, including null, fall back to the item_0001 icon.
    default:
      path = ItemIconPath + "item_0001";
      break;
    }

    if (path != null) {
      itemIcon.sprite = Resources.Load<Sprite>(path);
    }
  }
  /// <summary>
  /// 報酬の名前を取得する
  /// </summary>
  /// <returns>The reward name.</returns>
  /// <param name="rewardType">Reward type.</param>
  /// <param name="rewardId">Reward identifier.</param>
  static string GetRewardName(string rewardType, int rewardId) {
    // Uses the same type keys as SetRewardIcon; still, item, equip and job names come from master
    // lookups, and coin and gem names are fixed text.
    switch (rewardType) {
    case "still":
      DBRecord.mstStill still = WebApiUtility.getMstStill(rewardId);
      return still.name;
    case "item":
      DBRecord.mstItem item = WebApiUtility.getMstItem(rewardId);
      return item.name;
    case "equip":
      DBRecord.mstEquip equip = WebApiUtility.getMstEquip(rewardId);
      return equip.name;
    case "coin":
      return "コイン";
    case "free_gem":
    case "charge_gem":
      return "ゆうしゃ石";
    case "job":
      DBRecord.mstJob job = WebApiUtility.getMstJob(rewardId);
      return job.name;
    // Unrecognised types get a fixed placeholder name rather than an error.
    default:
      return "不明な報酬";
    }
  }

  bool IsMeetPlayers() {
    // False when MeetUsers is null or empty; the tutorial data's empty list therefore never shows
    // the friend popup.
    return _resultData.MeetUsers != null && 0 < _resultData.MeetUsers.Count;
  }

  void createFriendPopup() {
    // Needs the treasure canvas to exist by name, which PHASE_1 or PHASE_3 ensures before this
    // runs.
    GameObject popupTarget = GameObject.Find("Canvas_ResultTreasure").transform.FindChild("Popup_Friend").gameObject;

    var popupObject = (FriendPreferList)Instantiate(_friendPreferListPrefab);
    RectTransform trans = popupObject.GetComponent<RectTransform>();
    trans.SetParent(popupTarget.transform, false);
    // Once the friend preference step finishes, the scene moves on to Review.
    popupObject.OnPreferEndCallback = EndResultScene;
  }

  public void CloseFriendPopup() {
    var popup0 = GameObject.Find("Canvas_Friend0/PopupBase");
    var popup1 = GameObject.Find("Canvas_Friend1/PopupBase");
    // Shrinks whichever friend popups exist; the scene change below is requested right away,
    // without waiting for the animation.
    if (popup0) popup0.GetComponent<PopupEffect>().DecreaseScale(GameObject.Find("Canvas_Friend0").GetComponent<PopupController>());
    if (popup1) popup1.GetComponent<PopupEffect>().DecreaseScale(GameObject.Find("Canvas_Friend1").GetComponent<PopupController>());
    EndResultScene();
  }

  public void CloseBonusPopup() {
    MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
    resultStateUpdate();
  }

  void EndResultScene() {
    MonoSingleton<SceneManager>.instance.moveScene("Review");
  }

  private void ShowTutorial() {
    // Swaps the running tutorial canvas for a fresh one, and assumes the old one is present.
    var tutorial = GameObject.Find("Canvas_Tutorial(Clone)");
    tutorial.SetActive(false);
    Destroy(tutorial);
    
    GameObject tutorialobj = (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Canvas_Tutorial"));
    ControlTutorial ct = tutorialobj.transform.GetComponent<ControlTutorial>();
    tutorialobj.transform.GetComponent<Canvas>().worldCamera = Camera.main;
    // When the tutorial step finishes, it restores input on the treasure canvas that PHASE_1
    // disabled.
    ct.Init(28, () => {
      GameObject.Find("Canvas_ResultTreasure").GetComponent<GraphicRaycaster>().enabled = true;
    });
    ct.gameObject.SetActive(true);
  }

  /// <summary>
  /// Builds a fixed result for the tutorial run: events every 3 s up to an End at 40 s, matching
  /// clearTime.
  /// </summary>
  QuestResultData GetTutorialData() {
    List<QuestEventStatus> teststatus = new List<QuestEventStatus>();
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 0), 5556, ActionType.Start));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 3), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 6), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 9), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 12), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 15), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 18), 5556, ActionType.Battle));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 21), 5556, ActionType.Battle));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 24), 5556, ActionType.TreasureBox));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 27), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 30), 5556, ActionType.Explore));
    teststatus.Add(new QuestEventStatus(new TimeSpan(0, 0, 40), 5556, ActionType.End));

    // Needs at least one user party; the empty MeetUsers list keeps IsMeetPlayers false.
    QuestResultData data = new QuestResultData() {
      endType = 1,
      clearTime = 40,
      clearRank = 2,
      exp = 90,
      fureaiPoint = 50,
      coin = 45,
      Party = WebApi.GI().trnUserTable.trn_user_party[0],
      Characters = WebApi.GI().trnUserTable.trn_user_chara,
      FinishedActionCount = 3,
      EventStatuses = teststatus,
      MeetUsers = new List<YushabuFriendData>()
    };
    return data;
  }

  /// <summary>
  /// Lets other code block background taps the same way the Guidance object found in Awake does.
  /// </summary>
  public void setGuidanceObject(GameObject setObject) {
    guidance = setObject;
  }
}
