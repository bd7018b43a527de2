/*
 * Runs the in-quest screen for the quest that QuestManager is displaying. Awake records the
 * quest's dungeon in GameDataManager and loads the background. Start builds the log, life bars and
 * panels, preloads voice bundles and subscribes to the quest's log, battle, effect and skip
 * events. Battle events go to QuestEffectController, and a once-per-second coroutine refreshes
 * progress, timers and stars until the quest is Finished. Finishing shows the win or loss
 * presentation with continue or give-up choices. Button handlers then call the server when a
 * ConnectionManager object is found, or act locally, and move to the result, quest-start or
 * area-select scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestMenuManager : MonoBehaviour
{
	/// <summary>
	/// Scene names passed to SceneManager.moveScene; SceneQuest is the target after a resume from
	/// pause or a skip finish event.
	/// </summary>
	public const string SceneQuestStart = "QuestStart";
	public const string SceneResult = "Result";
	public const string SceneQuest = "Quest";
	public const string SceneAreaSelect = "AreaSelect";

	[SerializeField]
	private ScrollController _scrollController;

	[SerializeField]
	private QuestEffectController _effectController;

	[SerializeField]
	private	BackGround _backGround;

	[SerializeField]
	private DetailPanel _detailPanel;

	[SerializeField]
	private InformationPanel _informationPanel;

	/// <summary>
	/// Parent whose child images act as rating stars; UpdateInformation turns on the first
	/// ClearRank children and turns off the rest.
	/// </summary>
	[SerializeField]
	private	GameObject	_ratingGameObject	= null;

	[SerializeField]
	private	Sprite		_starSprite_on		= null;

	[SerializeField]
	private	Sprite		_starSprite_off		= null;

	/// <summary>
	/// The next event mark gets the red sprite when the current action is Battle or BossBattle, and
	/// the blue sprite for any other action.
	/// </summary>
	[SerializeField]
	private Sprite		_eventMark_Red			= null;

	[SerializeField]
	private	Sprite		_eventMark_Blue			= null;

	[SerializeField]
	private	Image		_playerLifeBarImage	= null;

	[SerializeField]
	private	GameObject	_enemyLifeGameObject	= null;

	[SerializeField]
	private Image		_enemyLifeBarImage	= null;

	/// <summary>
	/// Result panels: OnQuestFinish activates the success one, and OnCancelContinue activates the
	/// failure one.
	/// </summary>
	[SerializeField]
	private	Button		QuestSuccessPanel = null;

	[SerializeField]
	private Button		QuestFailurePanel = null;

	[SerializeField]
	private QuestStatusPopupController _statusPopup;

	/// <summary>
	/// Receives the event-mark clones created in InitDetailPanel, so their anchors are relative to
	/// this transform.
	/// </summary>
	[SerializeField]
	private Transform EvenMarkParent = null;

	[SerializeField]
	private	OneShotAnimeEffect	_gameOverEffect = null;

	[SerializeField]
	private OneShotAnimeEffect _questResultEffect;

	[SerializeField]
	private	FlipText	_statusFlipButtonText	= null;

	[SerializeField]
	private FlipText		_detailFlipText	= null;

	[SerializeField]
	private	GameObject	_detailGameObject	= null;

	[SerializeField]
	private	AudioSource	_charaMsgAudioSource	= null;

	/// <summary>
	/// QuestResultSetting shows this popup when the end-dungeon result fails its final checks.
	/// </summary>
	[SerializeField, Tooltip("ダンジョン終了エラーダイアログ参照")]
	private StartErrorPopupControl _errorPopupControl = null;

	/// <summary>
	/// One mark per dungeon action, created inactive; UpdateDetailPanel reveals the mark at index
	/// FinishedActionCount, and revealed marks keep the anchor they were given.
	/// </summary>
	private List<GameObject> evenMarkObjs = new List<GameObject>();

	/// <summary>
	/// Set by OnQuestFinish so Update does not run the timeout finish again on every frame; cleared
	/// after a continue so a later timeout can finish the quest again.
	/// </summary>
	private bool _isQuestFinished;
	/// <summary>
	/// Guards BossAppear so the warning plays once per stretch of BossBattle action; reset whenever
	/// the refresh sees a different action.
	/// </summary>
	private bool _isBossBattle;

	/// <summary>
	/// Resolved in Awake from the enemy life object's EnemyInfo/EnemyLabel child;
	/// InitBattleStatuses writes the enemy name into it.
	/// </summary>
	private Text _enemyNameLabelText;

	private Quest _quest;

	/// <summary>
	/// Keyed by character info id and filled asynchronously by loadAssetBundle callbacks in Start,
	/// so readers must test ContainsKey; message bundles serve PlayMessageVoice and are unloaded in
	/// OnDestroy.
	/// </summary>
	private readonly Dictionary<int, AssetBundle> _charaMsgVoiceAssetBundles = new Dictionary<int, AssetBundle>();
	/// <summary>
	/// Character voice bundles read by PlayCharaVoice(situation, mstCharaId); a missing key makes
	/// that call silent.
	/// </summary>
	private readonly Dictionary<int, AssetBundle> _charaVoiceAssetBundles = new Dictionary<int, AssetBundle>();

	/// <summary>
	/// Runs before Start; when QuestManager has no display quest, both Awake and Start return early
	/// and the scene stays uninitialised.
	/// </summary>
	void Awake()
	{
		_quest = QuestManager.GetDisplayQuest();
		if (_quest == null) return;

		SingletonMono<GameDataManager>.Instance.SelectedDungeonId = _quest.MstDungeon.id;
		SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId = _quest.MstDungeon.world_info_id;

		// Transform.Find returns null when the path is absent, so this lookup requires that child
		// layout under the enemy life object.
		_enemyNameLabelText = _enemyLifeGameObject.transform.Find("EnemyInfo/EnemyLabel").GetComponent<Text>();
		InitializeDungeonBg(_quest.MstDungeon);
	}

	void Start()
	{
		if (_quest == null) return;

		// ログの初期化
		InitializeQuestLog();

		// The enemy bar is hidden here, and InitByQustState shows it again if the quest is
		// currently in a battle.
		UpdatePartyLifeBar();
		_enemyLifeGameObject.SetActive(false);
		UpdateInformation();

		// Voice volume comes from player settings and defaults to 1 when the key has never been
		// saved.
		_charaMsgAudioSource.volume = PlayerPrefs.GetFloat(PlayerPrefsUtility.PLAYER_PREFS_SETTING_VOICE_VOLUME, 1);

		// InitDetailPanel must come first because it creates the event marks that
		// UpdateDetailPanel indexes; the coroutine below refreshes both panels again straight
		// away.
		InitDetailPanel();
		UpdateDetailPanel();
		StartCoroutine(QuestInformationUpdateCoroutine());

		// Runs after the panels are built because it may call OnQuestFinish, which touches the
		// popup, effects and log.
		InitByQustState();

		// Voice bundles are preloaded only when the quest has not been ended early and has not
		// finished with success. For example, a timed-out quest still loads them, but a successful
		// one does not.
		bool isLogEmpty = true;
		if (_quest.IsNowEnd)
		{
			isLogEmpty = false;
		}
		else if (_quest.Finished && _quest.Result == QuestResult.Success)
		{
			isLogEmpty = false;
		}

		if (isLogEmpty)
		{
			// Deduplicates the party's character ids so each bundle is requested once; party ids
			// 5, 5, 7 become [5, 7].
			List<int> mstCharaIdList = new List<int>();
			foreach (var character in _quest.PartyMembers)
			{
				if (!mstCharaIdList.Contains(character.CharaInfoId))
				{
					mstCharaIdList.Add(character.CharaInfoId);
				}
			}

			foreach (var mstCharaId in mstCharaIdList)
			{
				// A per-iteration copy is captured so each completion callback stores its bundle
				// under its own character id.
				int charaId = mstCharaId;
				AssetBundleManager.instance.loadAssetBundle(ab =>
				{
					_charaMsgVoiceAssetBundles[charaId] = ab;
					return true;
				}, AssetBundleManager.ResourceType.VOICE_MESSAGE, 0, mstCharaId);
			}

			// キャラクターボイスを読み込んでおく
			foreach (var mstCharaId in mstCharaIdList)
			{
				int charaId = mstCharaId;
				AssetBundleManager.instance.loadAssetBundle(ab =>
				{
					_charaVoiceAssetBundles[charaId] = ab;
					return true;
				}, AssetBundleManager.ResourceType.VOICE_CHARA, 0, mstCharaId);
			}
		}

		_quest.LogIncrementEvent += new EventHandler<LogInclEventArgs>(OnLogIncrement);
		_quest.BattleEvent += new EventHandler<BattleEventArgs>(activeQuest_BattleEvent);
		_quest.QuestEffectEvent += new EventHandler<QuestEffectArgs>(QuestOnQuestEffectEvent);
		// A skip finish reloads the quest scene, which rebuilds this view from the quest's current
		// state.
		_quest.SkipFinishEvent += new EventHandler((_, args) =>
		{
			MonoSingleton<SceneManager>.instance.moveScene(SceneQuest);
		});

		// 持ちキャラのボイスから始まっているかもしれないので、チェック
		if (isLogEmpty)
		{
			// The newest log may already carry a character message, so its voice is played once
			// its bundle arrives.
			StartCoroutine(PlayStartMessageVoice());
		}
	}

	/// <summary>
	/// Waits frame by frame until the message-voice bundle for the last log's character is stored,
	/// then plays that log's voice; it does nothing when the last log has no character message.
	/// </summary>
	private IEnumerator PlayStartMessageVoice()
	{
		var questLog = _quest.QuestLogs.LastOrDefault();
		if (questLog != null && questLog.MstCharaMessage != null)
		{
			var mstCharaId = questLog.MstCharaMessage.chara_info_id;
			var voiceId = questLog.MstCharaMessage.voice_id;
			while (!_charaMsgVoiceAssetBundles.ContainsKey(mstCharaId))
			{
				yield return null;
			}

			PlayMessageVoice(mstCharaId, voiceId);
		}
	}

	/// <summary>
	/// Unity pause callback: pausing is forwarded to the quest at once, while resuming is deferred
	/// to a coroutine.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			_quest.OnApplicationPause(true);
		}
		else
		{
			StartCoroutine(OnApplicationResumeTask());
		}
	}

	/// <summary>
	/// After a one-second delay, stops without resuming if a web error dialog is open. Otherwise it
	/// resumes the quest and reloads the quest scene so the screen is rebuilt from the quest's
	/// state.
	/// </summary>
	private IEnumerator OnApplicationResumeTask()
	{
		yield return new WaitForSeconds(1);

		if (SceneDirectionManager.isConnectDirectionActive())
		{
			yield return null;
		}

		if (WebApiUtility.IsOpenErrorDialog()) { yield break; }

		_quest.OnApplicationPause(false);

		MonoSingleton<SceneManager>.instance.moveScene(SceneQuest);
	}

	private void QuestOnQuestEffectEvent(object sender, QuestEffectArgs questEffectArgs)
	{
		_effectController.OnQuestEffect(questEffectArgs);
	}

	/// <summary>
	/// A quest that is already Finished goes straight to OnQuestFinish(true). A quest in Battle or
	/// BossBattle shows the enemy bar without the engage animation and picks the matching search
	/// BGM. Any other action plays the normal search BGM.
	/// </summary>
	private void InitByQustState()
	{
		if (_quest.Finished)
		{
			OnQuestFinish(true);
			return;
		}

		ActionType action = _quest.NowAction;

		bool isInit = false;
		switch (action)
		{
		case ActionType.BossBattle:
		case ActionType.Battle:
			InitBattleStatuses(false);
			if (action == ActionType.Battle)
			{
				MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.SEARCHING_NORMAL);
			}
			else
			{
				MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.SEARCHING_BOSS);
			}
			isInit = true;
			break;
		}
		if(!isInit)
			MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.SEARCHING_NORMAL);
	}

	// クエストのバトルイベントを受け取る
	void activeQuest_BattleEvent(object sender, BattleEventArgs e)
	{
		// Effects not listed here are ignored; every handled case forwards event data to
		// QuestEffectController or the helpers below.
		switch (e.Effect)
		{
			// バトル開始
			case BattleEffect.Start:
				OnBattleStart();
				break;
			// モンスターから味方への攻撃
			case BattleEffect.PartyDamage:
			OnPartyDamage(e.TargetParty, e.HitEffectType, e.Damage, e.Damages, e.IsAll, e.IsLose, e.DamageVisible);
				break;
			// 味方からモンスターへの攻撃
			case BattleEffect.EnemyDamage:
				OnEnemyDamage(e.TargetParty, e.HitEffectType, e.Damage, e.Damages, e.ExtraDamage, e.IsWin, e.HealHp);
				break;
			// スキル回復
			case BattleEffect.SkillHeal:
				// SkillHeal uses the HealParty overload with the target party passed twice, while
				// PartyHeal below uses the two-argument overload.
				_effectController.HealParty(e.TargetParty, e.TargetParty, e.HealHp);
				break;
			case BattleEffect.SkillAction:
				_effectController.SkillActionParty(e.TargetParty);
				break;
			// パーティ回復
			case BattleEffect.PartyHeal:
				_effectController.HealParty(e.TargetParty, e.HealHp);
				break;
			// 敵スキル
			case BattleEffect.EnemySkillAction:
				_effectController.SkillActionEnemy();
				break;
			// 戦闘再開
			case BattleEffect.Continue:
				EffectContinue();
				break;
		}
	}

	/// <summary>
	/// Starts the encounter with the engage flag set, then appends the battle-start log entry.
	/// </summary>
	private void OnBattleStart()
	{
		InitBattleStatuses(true);
		UpdateQuestLog();
	}

	/// <summary>
	/// The bar shows current HP over the enemy's master HP as floats; 300 of 1200 gives 0.25.
	/// isEngage is passed through to EncountEnemy, true for a fresh encounter and false when
	/// restoring.
	/// </summary>
	private void InitBattleStatuses(bool isEngage)
	{
		QuaviRex.DataModel.Master.Enemy enemy = _quest.BattleEnemy;
		float battleEnemyHp = _quest.BattleEnemyHp;

		_enemyLifeBarImage.fillAmount = battleEnemyHp / enemy.Hp;
		_enemyNameLabelText.text = enemy.Name;
		_enemyLifeGameObject.SetActive(true);

		_effectController.EncountEnemy(enemy, isEngage);
	}

	/// <summary>
	/// Only a win hides the enemy bar; a loss leaves it visible.
	/// </summary>
	public void OnBattleEnd(bool isWin)
	{
		if (isWin)
		{
			_enemyLifeGameObject.SetActive(false);
		}
	}

	private void OnPartyDamage(int targetParty, int hitEffectType, int damage, int[] damages, bool isAll, bool isLose, bool damageVisible)
	{
		_effectController.AttackMonsterToParty(targetParty, hitEffectType, damage, damages, isAll, isLose, damageVisible);
	}

	/// <summary>
	/// Both values are floats so the ratio does not truncate; 450 of 600 gives a fill of 0.75.
	/// </summary>
	public void UpdatePartyLifeBar()
	{
		float partyHp = _quest.PartyHp;
		float partyTotalHp = _quest.PartyTotalHp;

		_playerLifeBarImage.fillAmount = partyHp / partyTotalHp;
	}

	private void OnEnemyDamage(int atacker, int hitEffectType, int damage, int[] damages, int damageExtra, bool isWin, int healHp)
	{				
		_effectController.AttackPartyToMonster(atacker, hitEffectType, damage, damages, damageExtra, isWin, healHp);
	}

	/// <summary>
	/// Same ratio as InitBattleStatuses, current enemy HP over the enemy's master HP.
	/// </summary>
	public void UpdateEnemyLifeBar()
	{
		float battleEnemyHp = _quest.BattleEnemyHp;
		float battleEnemyMaxHp = _quest.BattleEnemy.Hp;

		_enemyLifeBarImage.fillAmount = battleEnemyHp / battleEnemyMaxHp;
	}

	/// <summary>
	/// The continue motion plays only while the enemy still has HP. The method then appends a log
	/// node and starts another refresh coroutine, which runs until the quest is Finished.
	/// </summary>
	private void EffectContinue()
	{			
		if (0 < _quest.BattleEnemyHp)
		{
			_effectController.ContinueMotion();
		}

		UpdateQuestLog();

		StartCoroutine( this.QuestInformationUpdateCoroutine() );
	}

	/// <summary>
	/// Builds asset names from the dungeon's image_id: for a base name X it loads textures X and
	/// Xs, and sprites Xs_yuka for the floor and Xs_obj for the background object. A sprite that is
	/// missing leaves the current sprite unchanged.
	/// </summary>
	private void InitializeDungeonBg(DBRecord.mstDungeon mstDungeon)
	{
		string baseName = mstDungeon.image_id;

		Image stageFloorCloneImage = null;
		// The first child of each stage image is looked up before the asynchronous load so the
		// callback can give it the same sprite as its parent.
		if(1 <= this._backGround.StageFloorImage.transform.childCount)
		{
			var targetTransform = this._backGround.StageFloorImage.transform.GetChild(0);
			stageFloorCloneImage = targetTransform.GetComponent<Image>();
		}

		Image stageBgCloneImage = null;
		if (1 <= this._backGround.StageBgObjImage.transform.childCount)
		{
			var targetTransform = this._backGround.StageBgObjImage.transform.GetChild(0);
			stageBgCloneImage = targetTransform.GetComponent<Image>();
		}

		AssetBundleManager.instance.loadAssetBundle(ab =>
		{
			_backGround.RawImage.texture = ab.Load(baseName, typeof (Texture)) as Texture;
			_backGround.StageRawImage.texture = ab.Load(baseName + "s", typeof (Texture)) as Texture;

			string floorName = baseName + "s_yuka";
			Sprite floorSprite = ab.Load(floorName, typeof(Sprite)) as Sprite;
			if(floorSprite)
			{
				_backGround.StageFloorImage.sprite = floorSprite;

				if(null != stageFloorCloneImage)
				{
					stageFloorCloneImage.sprite = floorSprite;
				}
			}

			string objName = baseName + "s_obj";
			Sprite objSprite = ab.Load(objName, typeof(Sprite)) as Sprite;

			if(objSprite)
			{
				_backGround.StageBgObjImage.sprite = objSprite;

				if (null != stageBgCloneImage)
				{
					stageBgCloneImage.sprite = objSprite;
				}
			}

			return false;
		}, AssetBundleManager.ResourceType.BACKGROUND, AssetBundleUtility.getBackgroundId(baseName), 0);
	}

	/// <summary>
	/// Loads the party leader's small portrait into the progress icon, named sd_cha_{leader
	/// id}_{job id plus one}; leader 12 with job 0 loads sd_cha_12_1. It then creates the event
	/// marks and sets the exp-up and return-button states.
	/// </summary>
	private void InitDetailPanel()
	{
		var quest = this._quest;
		if (quest == null) return;

		int leaderCharaId = quest.PartyLeaderCharacter.CharaInfoId;
		int leaderCharaJobId = quest.PartyLeaderCharacter.JobId;
		leaderCharaJobId += 1; // jobテーブルは0スタート、モデルは1スタートなので1足す
		AssetBundleManager.instance.loadAssetBundle(ab =>
		{
			Texture tex = ab.Load(string.Format("sd_cha_{0}_{1}", leaderCharaId, leaderCharaJobId), typeof(Texture)) as Texture;
			_detailPanel.ProgressCharacterImage.texture = tex;

			return false;
		}, AssetBundleManager.ResourceType.CHARACTER, leaderCharaId, -3, 0);

		// One hidden mark is made per dungeon action, so action_count 10 gives 10 marks placed in
		// evenMarkObjs in order.
		var maxActionCount = this._quest.MstDungeon.action_count;
		for (int i = 0; i < maxActionCount; ++i)
		{
			GameObject evenMarkObj = Instantiate(_detailPanel.EventMarkObj) as GameObject;
			evenMarkObj.transform.SetParent(EvenMarkParent, false);
			evenMarkObj.transform.localPosition = new Vector3(0, 25, 0);
			evenMarkObj.SetActive(false);

			evenMarkObjs.Add(evenMarkObj);
		}

		if (quest.IsExpUp)
		{
			_detailPanel.ExpUpObj.SetActive(true);
		}
		else
		{
			_detailPanel.ExpUpObj.SetActive(false);
		}

		// 撤退ボタンを制御する
		_detailPanel.ReturnButton.interactable = ( 0 == this._quest.MstDungeon.not_now_end_flg);
	}
	/// <summary>
	/// The progress fraction drives the bar, the percentage text and the leader icon. The icon is
	/// anchored at x = 1 - fill, so it moves from the right edge toward the left; 3 of 10 actions
	/// gives fill 0.3 and anchor x 0.7.
	/// </summary>
	private void UpdateDetailPanel()
	{
		var quest = this._quest;
		if (quest == null) return;

		float fillAmount = this.FillRateCalculator();

		_detailPanel.ProgressBarImage.fillAmount = fillAmount;
		_detailFlipText.setPercentage(fillAmount);

		RectTransform detailProgressCharacterImageRect = _detailPanel.ProgressCharacterImage.GetComponent<RectTransform>();
		Vector2 detailProgressCharacterImagePos = new Vector2(1 - fillAmount, 0.5f);
		detailProgressCharacterImageRect.anchorMin = detailProgressCharacterImagePos;
		detailProgressCharacterImageRect.anchorMax = detailProgressCharacterImagePos;

		int finishedActionCount = quest.FinishedActionCount;
		// Reveals only the mark for the action now in progress and anchors it at the icon's
		// position. Earlier marks keep their anchors, and once FinishedActionCount reaches the
		// mark count no mark is changed.
		if (finishedActionCount < this.evenMarkObjs.Count)
		{
			this.evenMarkObjs[finishedActionCount].SetActive(true);

			RectTransform nextEvenMarkObjRect = this.evenMarkObjs[finishedActionCount].GetComponent<RectTransform>();
			Image nextEventMarkObjImage = this.evenMarkObjs[finishedActionCount].GetComponent<Image>();

			nextEvenMarkObjRect.anchorMin = detailProgressCharacterImagePos;
			nextEvenMarkObjRect.anchorMax = detailProgressCharacterImagePos;

			switch (quest.NowAction)
			{
				// ボス戦も含める
				case ActionType.Battle:
				case ActionType.BossBattle:
					nextEventMarkObjImage.sprite = this._eventMark_Red;
					break;

				default:
					nextEventMarkObjImage.sprite = this._eventMark_Blue;
					break;
			}

		}

		if (quest.Finished)
		{
			// A time span added to an empty DateTime is formatted as HH:mm:ss, so spans of a day
			// or more wrap; 25 hours shows 01:00:00.
			_detailPanel.ProgressTimeText.text = new DateTime().Add(quest.FinishTimeSpan).ToString("HH:mm:ss");
		}
		else
		{
			// While running, elapsed time is the server-synchronised now minus the quest's start
			// time.
			DateTime now = WebApi.GI().nowSyncTimeServer;
			_detailPanel.ProgressTimeText.text = new DateTime().Add(now - quest.StartTime).ToString("HH:mm:ss");
		}

		// The end time uses hh, a 12-hour clock, so 15:30 shows as 03 and 30.
		_detailPanel.TimeUpText.text = quest.EndTime.ToString("hh時mm分");

		// Values are zero-padded to five digits, so 42 coins shows x00042; larger values print in
		// full.
		_detailPanel.CoinText.text = string.Format("x{0:00000}", quest.TotalCoin);
		_detailPanel.ExpText.text = string.Format("{0:00000}", quest.TotalExp);

		// Drop items are counted by treasureColor 0, 1, 2 and 3 into the N, R, Sr and Ur texts,
		// each padded to two digits.
		int normalBoxNum = quest.DropItems.Count(item => item.treasureColor == 0);
		_detailPanel.TreasureNText.text = string.Format("x{0:00}", normalBoxNum);

		int silverBoxNum = quest.DropItems.Count(item => item.treasureColor == 1);
		_detailPanel.TreasureRText.text = string.Format("x{0:00}", silverBoxNum);

		int goldenBoxNum = quest.DropItems.Count(item => item.treasureColor == 2);
		_detailPanel.TreasureSrText.text = string.Format("x{0:00}", goldenBoxNum);

		int platinumBoxNum = quest.DropItems.Count(item => item.treasureColor == 3);
		_detailPanel.TreasureUrText.text = string.Format("x{0:00}", platinumBoxNum);
	}

	/// <summary>
	/// Picks the time-limit text in one of three ways. Past EndTime shows 00:00:00. An early end
	/// shows limit_time minus the seconds in NowEndTime, so 3600 − 600 = 3000 shows 00:50:00.
	/// Otherwise it shows EndTime minus server now.
	/// </summary>
	private void UpdateInformation()
	{
		Quest quest = this._quest;

		if (quest.EndTime <= WebApi.GI().nowSyncTimeServer)
		{
			_informationPanel.TimeLimitText.text = "00:00:00";
		}
		else if (quest.IsNowEnd)
		{
			int timeLimit = quest.MstDungeon.limit_time - (int)quest.NowEndTime.TotalSeconds;
			System.TimeSpan timeSpan = new System.TimeSpan(0, 0, timeLimit);
			string timeLimitText = timeSpan.ToString();
			_informationPanel.TimeLimitText.text = timeLimitText;
		}
		else
		{
			DateTime time = new DateTime(0).Add(quest.EndTime - WebApi.GI().nowSyncTimeServer);
			_informationPanel.TimeLimitText.text = time.ToString("HH:mm:ss");
		}

		// Star i is on when i is below ClearRank; rank 2 with three stars gives on, on, off.
		for (int i = 0; i < this._ratingGameObject.transform.childCount; i++)
		{
			Image image = this._ratingGameObject.transform.GetChild(i).GetComponent<Image>();
			if (i < quest.ClearRank)
			{
				image.sprite = _starSprite_on;
			}
			else
			{
				image.sprite = _starSprite_off;
			}
		}

		// Because this runs every second, the boss warning is started only on the first refresh
		// that sees BossBattle.
		if (quest.NowAction == ActionType.BossBattle)
		{
			if (!_isBossBattle)
			{
				StartCoroutine(BossAppear());
			}
		}
		else
		{
			_isBossBattle = false;
		}

		float fillAmount = this.FillRateCalculator();
		_informationPanel.ProgressBar.fillAmount = fillAmount;
		_statusFlipButtonText.setPercentage(fillAmount);
	}

	/// <summary>
	/// The flag is set before the first yield so refreshes during the two-second display do not
	/// start a second warning.
	/// </summary>
	private IEnumerator BossAppear()
	{
		_isBossBattle = true;

		_informationPanel.BossAppear.SetActive(true);
		MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.WARNING_BOSS);
		yield return new WaitForSeconds(2);
		_informationPanel.BossAppear.SetActive(false);
	}

	/// <summary>
	/// Refreshes once immediately and then every second. The iteration that first sees Finished
	/// still updates, so the panels show final values before the loop ends.
	/// </summary>
	private IEnumerator QuestInformationUpdateCoroutine()
	{
		Quest activeQuest = this._quest;

		while (true)
		{
			UpdateDetailPanel();
			UpdateInformation();

			if (activeQuest.Finished) { break; }

			yield return new WaitForSeconds(1);
		}
	}

	public void Update()
	{
		// Detects a timeout once per frame. It only fires for a quest that is not IsPast, is
		// Finished with result Timeup, and has not yet been handled by OnQuestFinish.
		if (_quest != null && !_quest.IsPast && !_isQuestFinished && _quest.Finished && _quest.Result == QuestResult.Timeup)
		{
			OnQuestFinish(false);
		}
	}

	// クエスト終了
	public void OnQuestFinish(bool isStart = false)
	{
		// A dungeon whose not_continue_flg is 1 skips the continue popup and goes straight to
		// giving up once the loss animation ends.
		DBRecord.mstDungeon yMstDungeon = this._quest.MstDungeon;
		bool preconditionNoContinue = (null != yMstDungeon && 1 == yMstDungeon.not_continue_flg);

		// 終了理由ごとに条件を作る
		var result = this._quest.Result;
		// Success switches to victory BGM, closes any status popup, shows the success panel and
		// plays the win animation.
		if (result == QuestResult.Success)
		{
			MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.RESULT_VICTORY);
			_statusPopup.ClosePopup();
			QuestSuccessPanel.gameObject.SetActive(true);
			_questResultEffect.ShowAnimation("win", null);

			_effectController.ChangeCharactersMotionWait(false);
		}
		else
		{
			MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.TIME_OVER);

			// バトル中にクエストが終了したら戦闘終了処理をする
			if (0 < _quest.BattleEnemyHp && isStart)
			{
				// isStart is true only from InitByQustState on scene load. A quest that ended
				// while the enemy still had HP gets its enemy bar restored, so the loss is shown
				// against that enemy.
				InitBattleStatuses(false);
			}

			if (result == QuestResult.Timeup)
			{
				var yOneShotAnime = this._gameOverEffect;
				// When the Time_UP animation completes, it is hidden. Then either the player gives
				// up at once, or the annihilate popup offers continue or give up.
				yOneShotAnime.ShowAnimation("Time_UP", () =>
				{
					yOneShotAnime.HideAnimation();
					if (preconditionNoContinue)
					{
						this.OnCancelContinue();
					}
					else
					{
						this._statusPopup.showAnnihilatePopup(this.OnContinueDungeon, this.OnCancelContinue);
					}
					return true;
				});
			}
			else
			{
				// Any non-success result other than Timeup plays the death jingle and the
				// Game_Over animation, then follows the same popup rule.
				MonoSingleton<AudioManager>.instance.PlayJingle(AudioManager.JINGLE_TYPE.QUEST_DEATH);
				var yOneShotAnime = this._gameOverEffect;
				yOneShotAnime.ShowAnimation("Game_Over", () =>
				{
					yOneShotAnime.HideAnimation();
					if (preconditionNoContinue)
					{
						this.OnCancelContinue();
					}
					else
					{
						this._statusPopup.showAnnihilatePopup(this.OnContinueDungeon, this.OnCancelContinue);
					}
					return true;
				});
			}
		}
		// Runs for every result: stops the stage floor, marks the finish as handled for Update,
		// and appends the final log node.
		_effectController.PauseStageFloor();

		_isQuestFinished = true;

		UpdateQuestLog();
	}

	/// <summary>
	/// Handlers are removed only while the QuestManager instance still exists. Removing a freshly
	/// created delegate works because delegates compare equal by target and method.
	/// </summary>
	public void OnDestroy()
	{
		if (SingletonMono<QuestManager>.Instance != null && _quest != null)
		{
			_quest.LogIncrementEvent -= new EventHandler<LogInclEventArgs>(OnLogIncrement);
			_quest.BattleEvent -= new EventHandler<BattleEventArgs>(activeQuest_BattleEvent);
			_quest.QuestEffectEvent -= new EventHandler<QuestEffectArgs>(QuestOnQuestEffectEvent);
		}

		foreach(var abInfo in _charaMsgVoiceAssetBundles)
		{
			if(abInfo.Value != null)
			{
				AssetBundleManager.instance.unloadAssetBundle(abInfo.Value, false);
			}
		}
	}

	// クエストログの初期化
	private void InitializeQuestLog()
	{
		// Seeds the scroll view with the quest's existing log entries.
		_scrollController.Initialize(_quest.QuestLogs);
	}

	// QuestLogがインクリメントされた
	private void OnLogIncrement(object sender, LogInclEventArgs logInclEventArgs)
	{
	}

	/// <summary>
	/// A node is added and the view scrolled to the bottom. The voice plays only if the node count
	/// actually grew, using the newest log's character message; if that bundle has not loaded,
	/// nothing plays.
	/// </summary>
	public void UpdateQuestLog()
	{
		var beforeNodeCount = _scrollController.NodeCount;
		_scrollController.AddNode();
		_scrollController.ScrollToBottom();

		if (beforeNodeCount < _scrollController.NodeCount)
		{
			var lastLog = _quest.QuestLogs.LastOrDefault();
			if (lastLog != null && lastLog.MstCharaMessage != null)
			{
				var mstCharaId = lastLog.MstCharaMessage.chara_info_id;
				var voiceId = lastLog.MstCharaMessage.voice_id;
				PlayMessageVoice(mstCharaId, voiceId);
			}
		}
	}

	/// <summary>
	/// Returns true only when the character's message bundle is loaded and contains a clip named
	/// voiceId; otherwise it stays silent and returns false.
	/// </summary>
	private bool PlayMessageVoice(int mstCharaId, string voiceId)
	{
		if (!_charaMsgVoiceAssetBundles.ContainsKey(mstCharaId))
		{
			return false;
		}

		var targetAssetBundle = _charaMsgVoiceAssetBundles[mstCharaId];
		var targetAudioClip = targetAssetBundle.Load(voiceId, typeof(AudioClip)) as AudioClip;
		if (targetAudioClip != null)
		{
			PlayVoice(targetAudioClip);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the party leader's character. The callers here pass situation 2 on continue, 4 on a
	/// successful result and 5 on a failed result.
	/// </summary>
	public void PlayCharaVoice(int situation)
	{
		var mstCharaId = _quest.PartyLeaderCharacter.CharaInfoId;
		PlayCharaVoice(situation, mstCharaId);
	}

	/// <summary>
	/// Does not use the cached bundles. It loads the character voice bundle on each call and plays
	/// the clip from the first mst_chara_voice row that matches both character and situation.
	/// </summary>
	public void PlayCharaVoiceDynamic(int situation, int mstCharaId)
	{
		AssetBundleManager.instance.loadAssetBundle(ab =>
		{
			var targetVoice = WebApi.GI().masterDataTable.mst_chara_voice.FirstOrDefault(voice => voice.mst_chara_id == mstCharaId && voice.situation == situation);
			if (targetVoice != null)
			{
				var targetAudioClip = ab.Load(targetVoice.voice_id, typeof(AudioClip)) as AudioClip;
				if (targetAudioClip != null)
				{
					PlayVoice(targetAudioClip);
				}
			}

			return false;
		}, AssetBundleManager.ResourceType.VOICE_CHARA, 0, mstCharaId);
	}

	/// <summary>
	/// Returns silently when the cached bundle, the matching mst_chara_voice row, its voice_id or
	/// the clip is missing.
	/// </summary>
	public void PlayCharaVoice(int situation, int mstCharaId)
	{
		if (!_charaVoiceAssetBundles.ContainsKey(mstCharaId))
		{
			return;
		}

		var targetAssetBundle = _charaVoiceAssetBundles[mstCharaId];

		string voiceId = null;
		var targetVoice = WebApi.GI().masterDataTable.mst_chara_voice.FirstOrDefault(voice => voice.mst_chara_id == mstCharaId && voice.situation == situation);
		if (targetVoice == null)
		{
			return;
		}

		voiceId = targetVoice.voice_id;

		if (string.IsNullOrEmpty(voiceId))
		{
			return;
		}

		var targetAudioClip = targetAssetBundle.Load(voiceId, typeof(AudioClip)) as AudioClip;
		if (targetAudioClip != null)
		{
			PlayVoice(targetAudioClip);
		}
	}

	/// <summary>
	/// Every voice shares one AudioSource, so a new clip cuts off any voice still playing.
	/// </summary>
	private void PlayVoice(AudioClip audioClip)
	{
		if (_charaMsgAudioSource.isPlaying)
		{
			_charaMsgAudioSource.Stop();
		}
		_charaMsgAudioSource.clip = audioClip;
		_charaMsgAudioSource.Play();
	}

	/// <summary>
	/// Toggles the detail panel with a button sound, and does nothing when no detail object is
	/// assigned.
	/// </summary>
	public void OnClickStatusFlip()
	{
		if(_detailGameObject != null)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
			_detailGameObject.SetActive(!_detailGameObject.activeSelf);
		}
	}

	/// <summary>
	/// Online mode is decided by whether an object named ConnectionManager exists with an AppObject
	/// component. GameObject.Find returns only active objects, so an inactive one counts as
	/// offline.
	/// </summary>
	private static bool ConnectionActive()
	{
		GameObject connectionObj = GameObject.Find("ConnectionManager");
		if (connectionObj != null)
		{
			AppObject appObject = connectionObj.GetComponent<AppObject>();
			if (appObject != null) return true;
		}
		return false;
	}

	// 発見安心コンティニューボタンを押したときの動作
	private void OnContinueDungeon()
	{
		// Called from the annihilate popup's continue button. Online continues through the server;
		// offline continues locally from a latest-dungeon record whose only field set is
		// quest_seed.
		PlayCharaVoice(2);
		// 接続中はダンジョンの続きをAPIに叩く、
		if (ConnectionActive())
		{
			ConnectContinueDungeon(this._quest.IsMulti);
		}
		// オフラインの時
		else
		{
			DBRecord.trnUserLatestDungeon latestDungeon = new DBRecord.trnUserLatestDungeon
			{
				quest_seed = 2428510,
			};
			_quest.ExecuteContinue(latestDungeon);
			// クエスト終了処理のフラグを元に戻しておかないとenemyがいない時に処理が終わらない
			_isQuestFinished = false;
		}
	}

	// ダンジョンの続きをプレイするAPIを使用 ResponseCallback
	private void ConnectContinueDungeon(bool isMulti)
	{
		// useStone is true when the user has no record of item 1003, or holds zero of it; the
		// response handler then reports the gem spend.
		DBRecord.trnUserItem item = WebApiUtility.getTrnUserItem_InfoId(1003);
		bool useStone = item == null || 0 == item.num;// 時の宝珠をもっていなければ、フラグ変えておく
		List<DBRecord.trnUserLatestDungeon> continueDungeonList = null;
		// Earlier latest-dungeon records are read from the single or multi save file, or an empty
		// list is started when no file exists.
		string fileName = isMulti ? SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON : SaveFileManager.FILENAME_LATEST_DUNGEON;
		string savePath = SaveFileManager.getSavePath(fileName);
		if (SaveFileManager.FileExists(savePath))
		{
			string json = SaveFileManager.load(savePath);
			continueDungeonList = LitJson.JsonMapper.ToObject<List<DBRecord.trnUserLatestDungeon>>(json);
		}
		else
		{
			continueDungeonList = new List<DBRecord.trnUserLatestDungeon>();
		}
		DBRecord.trnUserLatestDungeon oldLatestDungeon = null;
		DBRecord.trnUserDungeon userDungeon = null;
		// The pre-continue latest-dungeon record is captured before the request so it can be
		// appended to the save list afterwards.
		DBRecord.trnUserDungeon trn_user_dungeon = WebApiUtility.getTrnUserDungeon(SingletonMono<GameDataManager>.Instance.SelectedDungeonId);
		if (trn_user_dungeon != null)
		{
			userDungeon = trn_user_dungeon;
			DBRecord.trnUserLatestDungeon[] dungeons = WebApi.GI().trnUserTable.trn_user_latest_dungeon;
			oldLatestDungeon = Array.Find(dungeons, dungeon => userDungeon.id == dungeon.dungeon_data_id);
		}

		// Popup buttons are disabled while the request is in flight; ExecuteContinue re-enables
		// them only on an error.
		this._statusPopup.buttonStateChange(false);
		if (isMulti)
		{
			WebApi.GI().Dungeon_MultiExecuteContinue(data =>
				{
					this.ExecuteContinue(isMulti, data, useStone, continueDungeonList, oldLatestDungeon);
				});
		}
		else
		{
			WebApi.GI().Dungeon_ExecuteContinue(data =>
				{
					this.ExecuteContinue(isMulti, data, useStone, continueDungeonList, oldLatestDungeon);
				});
		}
	}

	// 発見安心コンティニューAPI Response
	private void ExecuteContinue(bool isMulti, LitJson.JsonData data, bool useStone, 
		List<DBRecord.trnUserLatestDungeon> continueDungeonList, DBRecord.trnUserLatestDungeon oldLatestDungeon)
	{
		// Any error has already been shown by CheckApiError, so the method only re-enables the
		// popup and stops. On success it resumes the quest from the latest-dungeon record looked
		// up now, after the response. It then saves the captured old record and restores the
		// search BGM.
		int errorCode = (int)data["ErrorCode"];
		bool isSuccess = CheckApiError(errorCode);
		if (!isSuccess)
		{
			_statusPopup.buttonStateChange(true);
			return;
		}

		if(useStone)
		{
			int gemSpend = _statusPopup.ContinueNeedGemCount;
			MetapsAnalyticsHelper.TrackSpendDungeon(MetapsAnalyticsHelper.DUNGEON_SUBCATEGORY_CONTINUE, gemSpend);
		}

		_statusPopup.ClosePopup();

		DBRecord.trnUserDungeon userDungeon = null;
		DBRecord.trnUserDungeon trn_user_dungeon = WebApiUtility.getTrnUserDungeon(SingletonMono<GameDataManager>.Instance.SelectedDungeonId);
		if (trn_user_dungeon != null)
		{
			userDungeon = trn_user_dungeon;
		}

		DBRecord.trnUserLatestDungeon[] dungeons2 = WebApi.GI().trnUserTable.trn_user_latest_dungeon;
		DBRecord.trnUserLatestDungeon latestDungeon1 = Array.Find(dungeons2, dungeon => userDungeon.id == dungeon.dungeon_data_id);

		_quest.ExecuteContinue(latestDungeon1);
		UpdatePartyLifeBar();

		// The saved file grows by one record per successful continue, because the old record is
		// appended to the list that was read.
		continueDungeonList.Add(oldLatestDungeon);
		string json = LitJson.JsonMapper.ToJson(continueDungeonList);
		string fileName = isMulti ? SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON : SaveFileManager.FILENAME_LATEST_DUNGEON;
		SaveFileManager.save(json, SaveFileManager.getSavePath(fileName));

		UpdateQuestLog();

		MonoSingleton<AudioManager>.instance.PlayBGMForQuest(_quest.NowAction == ActionType.BossBattle ? (AudioManager.QUEST_BGM_TYPE.SEARCHING_BOSS) : (AudioManager.QUEST_BGM_TYPE.SEARCHING_NORMAL));

		MonoSingleton<AudioManager>.instance.PlayQuestSE(AudioManager.SE_TYPE_QUEST.CONTINUE);

		// クエスト終了処理のフラグを元に戻しておかないとenemyがいない時に処理が終わらない
		_isQuestFinished = false;
	}

	// あきらめるボタンを押したときの動作
	private void OnCancelContinue()
	{
		// Give-up path, reached from the popup's cancel button or directly when continuing is not
		// allowed: defeat BGM, failure panel and lose animation.
		_statusPopup.ClosePopup();

		MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.RESULT_DEFEAT);

		QuestFailurePanel.gameObject.SetActive(true);
		_questResultEffect.ShowAnimation("lose", null);
	}

	// クリア演出後の結果画面へ行くボタンを押したときの動作
	public void OnClickQuestResult()
	{
		// Plays a result voice, then ends the dungeon through the server when online. Offline, it
		// builds the result locally, destroys the quest and opens the result scene.
		var result = this._quest.Result;
		if(result == QuestResult.Success)
		{
			PlayCharaVoice(4);
		}
		else
		{
			PlayCharaVoice(5);
		}

		// 接続中はダンジョン終了をAPIに叩く、
		if (ConnectionActive())
		{
			ConnectEndDungeon();
		}
		// オフラインの時
		else
		{
			Quest quest = _quest;
			quest.BattleLogDebugPrint();
			quest.RandomDebugPrint();

			// endType is 1 for success and 0 otherwise, and drops are kept only on success. The
			// party is the first trn_user_party entry.
			QuestResultData questResultData = new QuestResultData
			{
				endType             = (quest.Result == QuestResult.Success) ? (1) : (0),
				clearTime           = (int)quest.FinishTimeSpan.TotalSeconds,
				clearRank           = quest.ClearRank,
				exp                 = quest.TotalExp,
				fureaiPoint         = quest.TotalFureaiPoint,
				coin                = quest.TotalCoin,
				dropItemList        = (quest.Result == QuestResult.Success) ? (quest.DropItems) : (new List<DropItem>()),
				killEnemyNumList    = quest.KillEnemyNumList,
				trapNumList         = quest.TrapNumList,
				AreaId              = quest.MstDungeon.world_info_id,
				DungeonId           = quest.MstDungeon.id,
				Party               = WebApi.GI().trnUserTable.trn_user_party[0],
				Characters          = WebApi.GI().trnUserTable.trn_user_chara,
				FinishedActionCount = quest.FinishedActionCount,
				EventStatuses       = quest.EventStatuses,
				MeetUsers			= quest.MeetUsers,
			};

			// The result is stored before the quest is destroyed, because the result scene reads
			// it from GameDataManager.
			SingletonMono<GameDataManager>.Instance.QuestResultData = questResultData;
			if(_quest.IsMulti)
			{
				SingletonMono<QuestManager>.Instance.DestroyMultiQuest();
			}
			else
			{
				SingletonMono<QuestManager>.Instance.DestroyQuest();
			}
			MonoSingleton<SceneManager>.instance.moveScene(SceneResult);
		}
	}

	// ダンジョン終了をAPIに叩く、
	private void ConnectEndDungeon()
	{
		// Collects the user dungeon, latest-dungeon record, characters and leader id from either
		// the multi or the normal quest data. QuestResultSetting needs these after the end-dungeon
		// response.
		Quest quest = this._quest;

		DBRecord.trnUserDungeon userDungeon = null;
		DBRecord.trnUserLatestDungeon latestDungeon = null;
		DBRecord.trnUserDungeonChara[] charas = null;
		int leaderCharaDataId = 0;

		ExpBarControl.IsMulti = quest.IsMulti;
		if (quest.IsMulti)
		{
			// Each multi character is copied field by field into the single-player character type.
			// The leader is a character owned by the room leader; if that player has several, the
			// last one wins.
			MultiQuest mulitiQuest = (MultiQuest)quest;
			MultiQuestData multiQuestData = mulitiQuest.MultiQuestData;
			userDungeon = multiQuestData.trn_user_dungeon;
			latestDungeon = multiQuestData.trn_user_latest_dungeon;
			List<DBRecord.trnUserDungeonChara> work = new List<DBRecord.trnUserDungeonChara>();
			foreach (DBRecord.trnUserMultiDungeonChara chara in multiQuestData.charas)
			{
				DBRecord.trnUserDungeonChara dungeonChara = new DBRecord.trnUserDungeonChara
				{
					chara_data_id = chara.chara_data_id,
					player_data_id = chara.player_data_id,
					chara_info_id = chara.chara_info_id,
					job_info_id = chara.job_info_id,
					chara_level = chara.chara_level,
					job_level = chara.job_level,
					chara_exp = chara.chara_exp,
					hp = chara.hp,
					attack = chara.attack,
					defense = chara.defense,
					speed = chara.speed,
					search = chara.search,
				};
				work.Add(dungeonChara);
				if (chara.player_data_id == WebApi.GI().trnUserTable.trn_user_player[0].room_leader_player_data_id)
				{
					leaderCharaDataId = chara.chara_data_id;
				}
				if (chara.player_data_id == WebApi.GI().trnUserTable.trn_user_player[0].id)
				{
					ExpBarControl.MultiUserPlayerId = chara.player_data_id;
				}
			}
			charas = work.ToArray();
		}
		else
		{
			NormalQuestData normalQuestData = quest.NormalQuestData;
			userDungeon = normalQuestData.trn_user_dungeon;
			latestDungeon = normalQuestData.trn_user_latest_dungeon;
			leaderCharaDataId = latestDungeon.leader_chara_data_id;
			charas = normalQuestData.charas;
		}
		DateTime startTime = DateTime.Parse(latestDungeon.start_time);
		DateTime endTime = DateTime.Parse(latestDungeon.end_time);
		TimeSpan timeSpan = endTime - startTime;
		int clearTime = (int)timeSpan.TotalSeconds;
		int clearRank = quest.CalcClearRank(timeSpan);

		// Twelve values in order: end type, finish seconds, clear rank, exp, fureai points, coin,
		// drops, kill counts, trap counts, max damage, max overkill and total overkill. Rank,
		// drops and both max values become 0 or empty unless the result is success.
		EndDungeonParam<int, int, int, int, int, int, List<DropItem>, List<Dictionary<string, int>>, List<Dictionary<string, int>>, int, int, int> rStatus
			= new EndDungeonParam<int, int, int, int, int, int, List<DropItem>, List<Dictionary<string, int>>, List<Dictionary<string, int>>, int, int, int>
			(
			(quest.Result == QuestResult.Success) ? (1) : (0),
			(int)quest.FinishTimeSpan.TotalSeconds,
			(quest.Result == QuestResult.Success) ? (quest.ClearRank) : (0),
			quest.TotalExp,
			quest.TotalFureaiPoint,
			quest.TotalCoin,
			(quest.Result == QuestResult.Success) ? (quest.DropItems) : (new List<DropItem>()),
			quest.KillEnemyNumList,
			quest.TrapNumList,
			(quest.Result == QuestResult.Success) ? (quest.MaxDamage) : (0),
			(quest.Result == QuestResult.Success) ? (quest.MaxOverkillDamage) : (0),
			quest.TotalOverkillDamage
			);

		quest.BattleLogDebugPrint();
		quest.RandomDebugPrint();
		// isDebug is false only for the RELEASE and REVIEW server types. It goes to the
		// single-player end call and decides which checks QuestResultSetting applies.
		bool isDebug = true;
		AppInit.ServerType serverType = Singleton<Config>.GI().getServerType();
		if (serverType == AppInit.ServerType.RELEASE || serverType == AppInit.ServerType.REVIEW)
		{
			isDebug = false;
		}
		if (quest.IsMulti)
		{
			WebApi.GI().Dungeon_MultiEndDungeon
			(
				questResultData =>
				{
					QuestResultSetting(quest, userDungeon, latestDungeon, charas, leaderCharaDataId, questResultData, isDebug);
				}, rStatus
			);
		}
		else
		{
			WebApi.GI().Dungeon_EndDungeon
			(
				questResultData =>
				{
					QuestResultSetting(quest, userDungeon, latestDungeon, charas, leaderCharaDataId, questResultData, isDebug);
				}, rStatus, isDebug
			);
		}
	}

	/// <summary>
	/// Stops if the response carries an error, which CheckApiError has already shown. Otherwise it
	/// completes the result data and stores it in GameDataManager. Unless a final check fails, it
	/// then unlocks on first clear, destroys the quest, removes its save files and opens the result
	/// scene.
	/// </summary>
	private void QuestResultSetting(Quest quest, DBRecord.trnUserDungeon userDungeon, DBRecord.trnUserLatestDungeon latestDungeon,
		DBRecord.trnUserDungeonChara[] charas, int leaderCharaDataId, QuestResultData questResultData, bool isDebug)
	{		
		int errorCode = questResultData.ErrorCode;
		bool isSuccess = CheckApiError(errorCode);
		if (!isSuccess) return;

		bool isFirstClear = false;
		// First clear is judged from the user dungeon captured before the request, so clear_flg 0
		// means this run is the first clear.
		isFirstClear = userDungeon.clear_flg == 0;


		DBRecord.trnUserChara[] characters;
		DBRecord.trnUserParty party;
		GetResultCharaAndParty(charas, leaderCharaDataId, out characters, out party);

		questResultData.AreaId = quest.MstDungeon.world_info_id;
		questResultData.DungeonId = quest.MstDungeon.id;

		questResultData.Party = party;
		questResultData.Characters = characters;
		questResultData.PartyTotalHp = quest.PartyTotalHp;
		questResultData.FinishedActionCount = quest.FinishedActionCount;
		questResultData.EventStatuses = quest.EventStatuses;
		questResultData.MeetUsers = quest.MeetUsers;
		questResultData.ReviewStatus = quest.QuestReviewStatus;

		questResultData.FirstClear = isFirstClear;

		// ダンジャンの終了時（API呼び出し時）に発見している場合は、プレゼントを送る対象になる
		if(questResultData.friendApplyList != null && questResultData.friendApplyList.Length > 0)
		{
			if(questResultData.MeetUsers != null)
			{
				questResultData.MeetUsers.AddRange(questResultData.friendApplyList);
			}
			else
			{
				questResultData.MeetUsers = new List<YushabuFriendData>(questResultData.friendApplyList);
			}
		}

		SingletonMono<GameDataManager>.Instance.QuestResultData = questResultData;

		if (isDebug)
		{
			// On debug server types, a result with clearTime 0 shows the quest error popup and
			// stops before the quest is destroyed or the scene changes.
			if (questResultData.clearTime == 0)
			{
				this._errorPopupControl.ShowQuestError();
				return;
			}
		}
		else
		{
			if (errorCode != 0 && errorCode != 20000)
			{
				this._errorPopupControl.ShowQuestError();
				return;
			}
		}

		// 初クエストクリアでかつ終了タイプがクリアならアンロック時間を更新
		if(isFirstClear && questResultData.endType == 1)
		{
			GameDataManager.SetupUnlockedDungeon(userDungeon.dungeon_info_id);
		}

		// Multi quests remove both the latest-dungeon and room-data save files; single quests
		// remove only the latest-dungeon file.
		if (quest.IsMulti)
		{
			SingletonMono<QuestManager>.Instance.DestroyMultiQuest();
			SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON));
			SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA));
		}
		else
		{
			SingletonMono<QuestManager>.Instance.DestroyQuest();
			SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_LATEST_DUNGEON));
		}

		MonoSingleton<SceneManager>.instance.moveScene(SceneResult);
	}

	/// <summary>
	/// With null input it returns an empty array and a null party. Otherwise characters are sorted
	/// by id and converted, and the first three fill the party slots; ids 9, 4, 7, 2 give slots 2,
	/// 4, 7 with 9 kept only in characters.
	/// </summary>
	private static void GetResultCharaAndParty(DBRecord.trnUserDungeonChara[] dungeonCharas, int leaderCharaDataId, 
		out DBRecord.trnUserChara[] characters, out DBRecord.trnUserParty party)
	{
		if (dungeonCharas == null)
		{
			characters = new DBRecord.trnUserChara[0];
			party = null;
			return;
		}

		DBRecord.trnUserDungeonChara[] orderSetCharacters = dungeonCharas.OrderBy(chara => chara.id).ToArray();
		characters = Array.ConvertAll(orderSetCharacters, input => StatusUtility.ToTrnUserChara(input));
		party = new DBRecord.trnUserParty();

		if (0 < characters.Length) party.chara_data_id_0 = characters[0].id;
		if (1 < characters.Length) party.chara_data_id_1 = characters[1].id;
		if (2 < characters.Length) party.chara_data_id_2 = characters[2].id;

		party.leader_chara_data_id = leaderCharaDataId;
	}

	// 帰宅ボタンを押した時の動作
	public void OnClickEscapeQuest()
	{
		// A finished quest only plays the negative button sound; otherwise the evacuate popup
		// shows the current exp, coin and box counts.
		if(this._quest.Finished)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
			return;
		}
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// 引数の調整、
		Quest quest = this._quest;

		// Boxes are counted by treasureColor, but are passed to the popup in order from color 3
		// down to color 0.
		int normalBoxNum = quest.DropItems.Count(item => item.treasureColor == 0);
		int silverBoxNum = quest.DropItems.Count(item => item.treasureColor == 1);
		int goldenBoxNum = quest.DropItems.Count(item => item.treasureColor == 2);
		int platinumBoxNum = quest.DropItems.Count(item => item.treasureColor == 3);

		this._statusPopup.showEvacuatePopup
		(
			() =>
			{
				// Finished is checked again at confirm time because the quest can end while the
				// popup is open.
				if (this._quest.Finished) { return; }

				// ダンジョン中断処理
				// 接続中はダンジョンの中断をAPIに叩く、
				if (ConnectionActive())
				{
					ConnectAbortDungeon();
				}
				// 未接続
				else
				{
					// Offline abort destroys the quest locally and returns to the quest-start
					// scene.
					if (this._quest.IsMulti)
					{
						SingletonMono<QuestManager>.Instance.DestroyMultiQuest();
					}
					else
					{
						SingletonMono<QuestManager>.Instance.DestroyQuest();
					}
					MonoSingleton<SceneManager>.instance.moveScene(SceneQuestStart);
				}
			}
			, quest.TotalExp, quest.TotalCoin, platinumBoxNum, goldenBoxNum, silverBoxNum, normalBoxNum
		);
	}

	// ダンジョン中断をAPIに叩く、
	private void ConnectAbortDungeon()
	{
		if (this._quest.IsMulti)
		{
			WebApi.GI().Dungeon_MultiAbortDungeon(data =>
				{
					this.ExecuteAbortDungeon(data);
				});
		}
		else
		{
			WebApi.GI().Dungeon_AbortDungeon(data =>
				{
					this.ExecuteAbortDungeon(data);
				});
		}
	}

	// ダンジョン中断API Response
	private void ExecuteAbortDungeon(LitJson.JsonData data)
	{
		// On success a multi quest is destroyed, both multi save files are removed and the
		// area-select scene opens. A single quest removes its one file and opens quest start. On
		// error nothing happens beyond the dialog.
		int errorCode = (int)data["ErrorCode"];
		if (CheckApiError(errorCode))
		{
			if (this._quest.IsMulti)
			{
				SingletonMono<QuestManager>.Instance.DestroyMultiQuest();
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON));
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA));
				MonoSingleton<SceneManager>.instance.moveScene(SceneAreaSelect);
			}
			else
			{
				SingletonMono<QuestManager>.Instance.DestroyQuest();
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_LATEST_DUNGEON));
				MonoSingleton<SceneManager>.instance.moveScene(SceneQuestStart);
			}
		}
	}

	// 即終ボタンを押した時の動作
	public void OnClickNowEndQuest()
	{
		// useStone is passed by ref and captured by the confirm callback, so the callback sees
		// whatever showTimeShortenPopup writes into it.
		if(this._quest.Finished)
		{
			MonoSingleton<AudioManager>.instance.PlayButtonSE(false);
			return;
		}
		MonoSingleton<AudioManager>.instance.PlayButtonSE(true);

		// 引数の調整、
		bool useStone = false;
		this._statusPopup.showTimeShortenPopup
		(() =>
			{
				if (this._quest.Finished) { return; }

				// 接続中はダンジョン即終をAPIに叩く、
				if (ConnectionActive())
				{
					ConnectNowEndDungeon(useStone);
				}
				// 未接続
				else
				{
					// Offline, the quest is ended immediately on the client.
					this._quest.NowEnd();
				}
			}
			, ref useStone
		);
	}

	// ダンジョン即終をAPIに叩く、
	private void ConnectNowEndDungeon(bool useStone)
	{
		if (this._quest.IsMulti)
		{
			WebApi.GI().Dungeon_MultiNowEndDungeon(data =>
				{
					this.ExecuteNowEndDungeon(data, useStone);
				});
		}
		else
		{
			WebApi.GI().Dungeon_NowEndDungeon(data =>
				{
					this.ExecuteNowEndDungeon(data, useStone);
				});
		}
	}

	// ダンジョン即終API Response
	private void ExecuteNowEndDungeon(LitJson.JsonData data, bool useStone)
	{
		// On success it reports the gem spend when stones were used, deletes the save files, and
		// ends the quest through NowEnd. The scene and quest stay, so the normal finish flow
		// follows.
		int errorCode = (int)data["ErrorCode"];
		if (CheckApiError(errorCode))
		{
			if(useStone)
			{
				int gemSpend = this._statusPopup.NowEndNeedGemCount;
				MetapsAnalyticsHelper.TrackSpendDungeon(MetapsAnalyticsHelper.DUNGEON_SUBCATEGORY_NOWEND, gemSpend);
			}

			if (this._quest.IsMulti)
			{
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_LATEST_DUNGEON));
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_MULTI_ROOM_DATA));
			}
			else
			{
				SaveFileManager.removeFile(SaveFileManager.getSavePath(SaveFileManager.FILENAME_LATEST_DUNGEON));
			}
			this._quest.NowEnd();
		}
	}

	// エラー時の処理
	private static bool CheckApiError(int errorCode)
	{
		// Returns true only for 0 and 20000. Every other code first shows UI: 20004 shows a dialog
		// that clears user data and returns to title, 20005 opens the item-shortage popup, and the
		// rest show a plain dialog. Callers therefore just stop on false.
		switch (errorCode)
		{
			case 20000:		// One of parameters is wrong.
			case 0:		// Success
				return true;

			case 20004:		// A user is already dead.
			{
				ShowErrorDialog(errorCode, () =>
				{
					WebApi.GI().removeUserData();
					WebApi.BackToTitle();
				});
			}
			break;

			case 20005:		// Request Item isn't enough
				// ItemErrorPopupを表示してやる。
				showItemIsNotEnoughDialog();
				break;

			default:
				ShowErrorDialog(errorCode, () => { });
				break;
		}
		return false;
	}

	private static void showItemIsNotEnoughDialog()
	{
		// ItemErrorPopupを表示する
		Transform yCanvas = GameObject.Find("QuestCanvas").transform;
		// Finds the popup by name under QuestCanvas; Transform.Find also finds an inactive child,
		// which is then activated.
		GameObject yItemErrorPopup = yCanvas.Find("ItemErrorPopup").gameObject;
		yItemErrorPopup.SetActive(true);
	}

	private static void ShowErrorDialog(int errorCode, ConnectionErrorPopup.ButtonCallback action)
	{
		// Uses the master error table's title and text for known codes; unknown codes get a
		// generic dialog with the numeric code appended.
		DBRecord.mstErrorCode mstError = WebApiUtility.getMstErrorCode(errorCode);
		if (mstError == null)
		{
			WebApiUtility.ShowErrorDialog("クエストエラー", "通信エラー：不明なエラーコード:" + errorCode, action);
		}
		else
		{
			WebApiUtility.ShowErrorDialog(mstError.title, mstError.text, action);
		}
	}

	// デバック
	public void OnClickDebugNowEnd()
	{
		// Ends the quest locally with no server call, whatever the connection state.
		this._quest.NowEnd();
	}

	// FillAmountを計算する
	public float FillRateCalculator()
	{
		var quest = this._quest;

		// Finished actions over the dungeon's action_count, clamped to 0..1; 3 of 10 gives 0.3,
		// and 12 of 10 gives 1.2, clamped to 1.
		float fillRate = (float)quest.FinishedActionCount / (float)quest.MstDungeon.action_count;
		fillRate = Mathf.Clamp(fillRate, 0, 1);
		return fillRate;
	}

	/// <summary>
	/// Serializable group of background images that shows as one nested block in the Inspector;
	/// InitializeDungeonBg fills its images.
	/// </summary>
	[Serializable]
	class BackGround
	{
		[SerializeField]
		internal	RawImage			RawImage;

		[SerializeField]
		internal	RawImage			StageRawImage;

		[SerializeField]
		internal	RawImage			StageObjRawImage;

		[SerializeField]
		internal	Image		StageFloorImage;

		[SerializeField]
		internal	Image		StageBgObjImage;
	}

	/// <summary>
	/// Serializable group of detail-panel widgets written by InitDetailPanel and UpdateDetailPanel.
	/// </summary>
	[Serializable]
	class DetailPanel
	{
		[SerializeField]
		internal	RawImage ProgressCharacterImage;

		[SerializeField]
		internal	Image	ProgressBarImage;

		[SerializeField]
		internal	Text	ProgressTimeText;

		[SerializeField]
		internal	Text	TimeUpText;

		[SerializeField]
		internal Text	CoinText;

		[SerializeField]
		internal	Text	ExpText;

		[SerializeField]
		internal	Text	TreasureUrText;

		[SerializeField]
		internal	Text	TreasureSrText;

		[SerializeField]
		internal	Text	TreasureRText;

		[SerializeField]
		internal Text	TreasureNText;

		[SerializeField]
		internal	GameObject	EventMarkObj;

		[SerializeField]
		internal	GameObject	ExpUpObj;

		[SerializeField]
		internal	Button ReturnButton;
	}

	/// <summary>
	/// Serializable group of the always-visible information widgets refreshed by UpdateInformation
	/// and BossAppear.
	/// </summary>
	[Serializable]
	class InformationPanel
	{
		[SerializeField]
		internal	Text	TimeLimitText;

		[SerializeField]
		internal	Image	ProgressBar;

		[SerializeField]
		internal	RawImage	BgObjRawImage;

		[SerializeField]
		internal	GameObject	BossAppear;
	}
}
