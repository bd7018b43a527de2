/*
 * Runs one dungeon exploration as a time-driven state machine. The constructors load the dungeon
 * master record, build the party characters and the weighted lottery tables, then start the run.
 * After that, Update, NowEnd and OnApplicationPause drive InternalUpdate, which dispatches on
 * _nowAction. Each event moves _activeActionEndTime and _elapseTime forward, and the next step
 * runs only once the synced server time reaches that end time, unless NowEnd is fast-forwarding.
 * Lotteries, hit checks and damage rolls all draw from one Xorshift seeded with quest_seed, so
 * results depend on the seed and on the order of draws. Rewards, logs, event snapshots and
 * statistics build up as the run goes and are reported through the three EventHandler events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBRecord;
using UnityEngine;
using QuaviRex.DataModel.Master;

public class Quest
{
    /// <summary>
    /// Behaviour a party member runs on its battle turn. Instances are the keys of the
    /// per-character lottery built by SetupActionLots(CharacterStatus).
    /// </summary>
    public delegate void CharacterAttackAction(Character character);
    /// <summary>
    /// Behaviour the enemy runs on its turn. Instances are the keys of the weighted table built by
    /// SetupEnemyAttackActionLots.
    /// </summary>
    public delegate void EnemyAttackAction(QuaviRex.DataModel.Master.Enemy enemy);

    /// <summary>
    /// Raised with the whole QuestLogs list each time a log entry is appended. Unlike the other two
    /// events, it is not muted by _stopEventNotification.
    /// </summary>
    public event EventHandler<LogInclEventArgs> LogIncrementEvent;
    public event EventHandler<BattleEventArgs> BattleEvent;
    public event EventHandler<QuestEffectArgs> QuestEffectEvent;
    /// <summary>
    /// Starts with an empty handler, so NowEnd can call Invoke without a null check.
    /// </summary>
    public event EventHandler SkipFinishEvent = delegate {};

    /// <summary>
    /// Every non-battle event start adds this to both _activeActionEndTime and _elapseTime.
    /// </summary>
    public static readonly TimeSpan DefaultEventElapseTime = TimeSpan.FromSeconds(10); // 探索イベントの発生をお知らせする時間
    /// <summary>
    /// Gap between battle ticks. It is also passed as whole seconds (2) to UpdateBuff, so buff
    /// timers drop by 2 per tick.
    /// </summary>
    public static readonly TimeSpan DefaultAttackElapseTime = TimeSpan.FromSeconds(2); // 戦闘で攻撃をお知らせする時間

    /// <summary>自動進行中</summary>
    bool _nowEndActive = false;
    /// <summary>
    /// Becomes true on the first NowEnd call and nothing sets it back to false, so from then on
    /// Update returns at once.
    /// </summary>
    public bool IsNowEnd
    {
        get
        {
            return _nowEndActive;
        }
    }

	/// <summary>探索情報</summary>
	public NormalQuestData NormalQuestData
	{
		get;
		private set;
	}

	/// <summary>探索 DB マスタ</summary>
	readonly mstDungeon _dungeonMst;
	/// <summary>
	/// _dungeonMst holds the result of WebApiUtility.Clone. Init and the past-quest constructor
	/// scale its meet_weight and treasure_weight, so this property returns the scaled weights.
	/// </summary>
	public mstDungeon MstDungeon
	{
		get
		{
			return _dungeonMst;
		}
	}

	/// <summary>現在のアクション</summary>
	public ActionType NowAction
	{
		get
		{
			return _nowAction;
		}
	}

	/// <summary>探索が完全に終了したか</summary>
	public virtual bool Finished
	{
		get
		{
			// Reaching End is not enough: while latestDungeons holds two or more records, a
			// continue is still waiting, and UpdateEndEvent will apply it.
			return _nowAction == ActionType.End && this.NormalQuestData.latestDungeons.Count <= 1;
		}
	}

	/// <summary>探索開始時刻</summary>
	protected DateTime _startTime;

	// 抽選用
	/// <summary>シード</summary>
	int _seed;
	/// <summary>
	/// The single generator behind every lottery, hit check, damage spread and hardiness roll.
	/// ExecuteContinue reseeds it from the continue record's quest_seed.
	/// </summary>
	Xorshift _random;

	/// <summary>
	/// 探索が最後までにかかる秒数（開始時間は除く）
	/// 探索 DB マスタ exploreTime
	/// </summary>
	readonly TimeSpan _questElapseTime;

	/// <summary>次のイベント(開始, 探索, 戦闘など)が始動する時間 = 前のイベント終了時間</summary>
	DateTime _activeActionEndTime = new DateTime();

	/// <summary>探索開始時から現在までの経過時間</summary>
	TimeSpan _elapseTime = TimeSpan.Zero;

	/// <summary>現在のアクション</summary>
	protected ActionType _nowAction;
	/// <summary>
	/// Action chosen by UpdateExplore before the matching Start* method runs. It is kept after the
	/// quest ends, so ExecuteContinue can resume into the event that was cut off.
	/// </summary>
	ActionType _nextAction;
	/// <summary>探索開始時からの経過イベント回数（アクションタイプは問わない）</summary>
	int _finishedActionCount = 0;

	// 性格にはデータが上書きされていないので、反映する必要がある
	float _expRate = 1f;
	/// <summary>
	/// Multiplier of the form 1 + percent / 100. For example, coinUp 20 gives 1.2, so a kill worth
	/// 50 coins adds (int)60 to TotalCoin.
	/// </summary>
	float _coinRate = 1f;
	/// <summary>
	/// Only Init sets this, from the campaign alone. The past-quest constructor leaves it at 1.
	/// </summary>
	float _fureaiPointRate = 1f;
	/// <summary>
	/// Scales the lottery weight of treasure boxes with treasure_color 2 or higher in
	/// SetupTreasureLots.
	/// </summary>
	float _rareDropRate = 1f;

	/// <summary>抽選用</summary>
	Dictionary<ActionType, int> _actionLots;

	/// <summary>敵エンカウント(バトルイベント)の抽選用</summary>
	Dictionary<Enemy, int> _enemyLots;

	/// <summary>宝箱イベントの抽選用</summary>
	Dictionary<mstTreasureBox, int> _treasureLots;

	/// <summary>トラップイベントの抽選用</summary>
	Dictionary<mstTrap, int> _trapLots;

	/// <summary>
	/// One entry per kill, so repeated ids are expected. KillEnemyNumList folds them into counts.
	/// </summary>
	readonly List<int> _killEnemyList = new List<int>();
	/// <summary>
	/// Gets one id for each trap that was not evaded. TrapNumList folds them into counts.
	/// </summary>
	readonly List<int> _fallTrapList = new List<int>();

	public List<string> DebugBattleLog = new List<string>();
	/// <summary>
	/// Reset to 0 at each battle start and increased once per battle tick. It only appears in
	/// DebugBattleLog lines.
	/// </summary>
	public int DebugBattleTurn = 0;

	#region access outside game
	/// <summary>探索結果</summary>
	public QuestResult Result
	{
		get;
		private set;
	}

	/// <summary>
	/// Every Add*Log method appends here and then raises LogIncrementEvent with the whole list.
	/// </summary>
	public List<QuestLog> QuestLogs
	{
		get;
		private set;
	}

	/// <summary>マルチ探索か</summary>
	public bool IsMulti
	{
		get;
		private set;
	}

	/// <summary>過去編成か将来編成か</summary>
	public bool IsPast
	{
		get;
		private set;
	}

	/// <summary>
	/// Set only when the dungeon record's use_exp_up is non-zero, in either the past-quest
	/// constructor or Init.
	/// </summary>
	public bool IsExpUp
	{
		get;
		private set;
	}
    /// <summary>
    /// One HP pool shared by the whole party, starting at the sum of the members' Hp. Every damage
    /// path subtracts from it, and heals are capped at PartyTotalHp.
    /// </summary>
    public int PartyHp { get; protected set; }
    public int PartyTotalHp { get; protected set; }
    /// <summary>
    /// The list order gives each Character its index (the second InitCharacter argument), and
    /// InitBattleTurn uses the same index as charIndex.
    /// </summary>
    public List<Character> PartyMembers { get; protected set; }
	/// <summary>
	/// Stays null when no member's Id matches leader_chara_data_id.
	/// </summary>
	public Character PartyLeaderCharacter
    {
        get;
        protected set;
    }
	public DateTime StartTime
	{
		get
		{
			return _startTime;
		}
	}
	public DateTime EndTime { get; private set; }
    /// <summary>
    /// Set when each battle starts, either by lottery or from boss_id, and kept after the battle
    /// ends.
    /// </summary>
    public QuaviRex.DataModel.Master.Enemy BattleEnemy { get; set; }

    /// <summary>
    /// Copied from BattleEnemy.Hp at battle start. DamageToEnemy lowers it, never below 0.
    /// ExecuteContinue keeps the value when it resumes a battle.
    /// </summary>
    public int BattleEnemyHp { get; set; }
	/// <summary>
	/// Simulated elapsed time built from event durations, not wall-clock time.
	/// </summary>
	public TimeSpan FinishTimeSpan
	{
		get
		{
			return _elapseTime;
		}
	}
    /// <summary>
    /// 中断 - 終了までの時間カウント
    /// </summary>
    public TimeSpan NowEndTime { get; set; }
	/// <summary>探索終了時のクリアランク</summary>
	public int ClearRank
	{
		get
		{
			return CalcClearRank(FinishTimeSpan);
		}
	}

	/// <summary>
	/// Compares against three thresholds in seconds, and being equal to a threshold still reaches
	/// that rank. For example, with 300, 600 and 900, a run of 450 seconds gives rank 2 and one of
	/// 901 seconds gives 0.
	/// </summary>
	public int CalcClearRank(TimeSpan clearTimeSpan)
	{
		var elapsedSeconds = clearTimeSpan.TotalSeconds;

		if (elapsedSeconds <= this.MstDungeon.clear_rank_time1)
		{
			return 3;
		}
		else if (elapsedSeconds <= this.MstDungeon.clear_rank_time2)
		{
			return 2;
		}
		else if (elapsedSeconds <= this.MstDungeon.clear_rank_time3)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>合計獲得経験値</summary>
	public int TotalExp
	{
		get;
		private set;
	}

	/// <summary>合計獲得ふれ合いポイント</summary>
	public int TotalFureaiPoint
	{
		get;
		private set;
	}

	/// <summary>合計獲得幽魂</summary>
	public int TotalCoin
	{
		get;
		private set;
	}

	/// <summary>探索 宝箱で獲得したアイテム</summary>
	public List<DropItem> DropItems
	{
		get;
		private set;
	}

	/// <summary>探索で倒した敵ごとの数</summary>
	public List<Dictionary<string, int>> KillEnemyNumList
	{
		get
		{
			// Counts each distinct id once, the first time it appears. For example, kills [5, 7,
			// 5] give [{enemyId:5, num:2}, {enemyId:7, num:1}].
			var killEnemys = new Dictionary<int, int>();

			foreach (var id in _killEnemyList)
			{
				if (!killEnemys.ContainsKey(id))
				{
					var value = _killEnemyList.Count(i => i == id);

					killEnemys.Add(
						id,
						value
						);
				}
			}

			List<Dictionary<string, int>> ret = new List<Dictionary<string, int>>();

			foreach (var item in killEnemys)
			{
				ret.Add(new Dictionary<string, int>()
					{
						{"enemyId", item.Key},
						{"num", item.Value}
					});
			}

			return ret;
		}
	}

	/// <summary>探索でかかったトラップごとの数</summary>
	public List<Dictionary<string, int>> TrapNumList
	{
		get
		{
			// Same folding as KillEnemyNumList, but over trap ids with the key "trapId". An empty
			// list yields an empty result.
			var trapFells = new Dictionary<int, int>();

			foreach (var id in _fallTrapList)
			{
				if (!trapFells.ContainsKey(id))
				{
					var value = _fallTrapList.Count(i => i == id);

					trapFells.Add(
						id,
						value
						);
				}
			}

			List<Dictionary<string, int>> ret = new List<Dictionary<string, int>>();

			foreach (var item in trapFells)
			{
				ret.Add(new Dictionary<string, int>()
					{
						{"trapId", item.Key},
						{"num", item.Value}
					});
			}

			return ret;
		}
	}

	/// <summary>敵に与えた最大ダメージ</summary>
	public int MaxDamage
	{
		get;
		private set;
	}

	/// <summary>敵に与えた最大オーバーキルダメージ</summary>
	public int MaxOverkillDamage
	{
		get;
		private set;
	}

	/// <summary>敵に与えた累計オーバーキルダメージ</summary>
	public int TotalOverkillDamage
	{
		// Both DamageToEnemy and outside callers can change this, through the public setter.
		get; set;
	}

	/// <summary>イベントの残りHP</summary>
	public List<QuestEventStatus> EventStatuses
	{
		// Each entry records (elapsed time, PartyHp, action). One is added at start, one when each
		// event finishes, and one on timeout, defeat and continue.
		get;
		private set;
	}

	/// <summary>このイベントで出会ったキャラクター</summary>
	public List<YushabuFriendData> MeetUsers
	{
		// Only unknown users dequeued in StartMeetEvent are added. Friend encounters are not
		// recorded here.
		get;
		protected set;
	}

	/// <summary>すれ違いがフレンドのランダムなキャラクター</summary>
	protected List<YushabuFriendData> _meetFriendList;

	/// <summary>すれ違いの未知のユーザ</summary>
	protected Queue<YushabuFriendData> _meetUserQueue;

	public int FinishedActionCount{
		get{ return _finishedActionCount;}
	}

	/// <summary>
	/// 探索結果用のステータス
	/// </summary>
	public QuestReviewStatus QuestReviewStatus
	{
		get;
		set;
	}
	#endregion access outside game

	/// <summary>限界突破キャンペーンボーナス</summary>
	QuestCampaign _campaign;

	/// <summary>
	/// 新規探索の場合
	/// </summary>
	/// <param name="questData"></param>
	public Quest(NormalQuestData questData)
		: this(questData.trn_user_latest_dungeon, false)
	{
		// The chained constructor has already loaded the dungeon, set EndTime and seeded the
		// generator by this point.
		NormalQuestData = questData;
		//新規探索の場合は初期化
		this.MeetUsers = new List<YushabuFriendData>();

		this._meetFriendList = new List<YushabuFriendData>(questData.meetUsers["friend"]);
		this._meetUserQueue = new Queue<YushabuFriendData>(questData.meetUsers["other"]);


		var latestDungeon = questData.trn_user_latest_dungeon;

		float expUp;
		float coinUp;
		float limitExtend;
		float treasureUp;
		float rareDropUp;

		// Must run before Init. StartStartAction, called from Init, records PartyHp and picks a
		// log speaker from PartyMembers.
		this.PartyMembers = this.InitCharacters(
			questData,
			out expUp,
			out coinUp,
			out limitExtend,
			out treasureUp,
			out rareDropUp
			);

		// Init applies the bonuses, builds the lotteries and starts the run. If use_now_end is
		// set, it also fast-forwards to the end.
		this.Init(latestDungeon, expUp, coinUp, limitExtend, treasureUp, rareDropUp);
	}

	/// <summary>
	/// 共通の初期化
	/// </summary>
	/// <param name="latestDungeon"></param>
	/// <param name="isMulti"></param>
	protected Quest(trnUserLatestDungeon latestDungeon, bool isMulti)
	{
		// Common setup run before the body of either public constructor.
		IsMulti = isMulti;

		QuestLogs = new List<QuestLog>();
		DropItems = new List<DropItem>();
		EventStatuses = new List<QuestEventStatus>();
        this.QuestReviewStatus = new QuestReviewStatus();


		// The user's dungeon record leads to the master dungeon through dungeon_info_id.
		var dungeonData = WebApiUtility.getTrnUserDungeon_DataId(latestDungeon.dungeon_data_id);
		var masterDungeon = WebApiUtility.getMstDungeon(dungeonData.dungeon_info_id);
		// Bonus scaling writes into _dungeonMst. masterDungeon is still read directly for
		// explore_time and the campaign's dungeon id.
		_dungeonMst = WebApiUtility.Clone(masterDungeon);

		// start_time must match "yyyy-MM-dd HH:mm:ss" exactly, or ParseExact throws a
		// FormatException.
		this._startTime = DateTime.ParseExact (latestDungeon.start_time, "yyyy-MM-dd HH:mm:ss", null);
		// A first EndTime from the plain limit. Both public constructors recompute it with the
		// party's limitExtend percent.
		this.EndTime = this._startTime.AddSeconds (this._dungeonMst.limit_time);

		// 終了時間をセットしておく
		this.SetEndTimeNotification(EndTime);

		// 抽選用
		_seed = latestDungeon.quest_seed;
		_random = new Xorshift(_seed);
		// Gap inserted between events by StartExploreAction.
		this._questElapseTime = TimeSpan.FromSeconds(masterDungeon.explore_time);

		// 限界突破キャンペーン
		this._campaign = new QuestCampaign(masterDungeon.id, this._startTime);
	}

	/// <summary>
	/// 過去探索を開始する場合
	/// </summary>
	/// <param name="questData"></param>
	/// <param name="isPast"></param>
	public Quest(NormalQuestData questData, bool isPast)
		: this(questData.trn_user_latest_dungeon, false)
	{
		// Applies the party and consumable bonuses like Init, but without any campaign bonus,
		// meet-weight scaling or use_now_end check. It then runs the whole quest at once.
		IsPast = isPast;
		NormalQuestData = questData;
		this.MeetUsers = new List<YushabuFriendData>();
		this._meetFriendList = new List<YushabuFriendData>(questData.meetUsers["friend"]);
		this._meetUserQueue = new Queue<YushabuFriendData>(questData.meetUsers["other"]);

		var latestDungeon = questData.trn_user_latest_dungeon;

		float expUp;
		float coinUp;
		float limitExtend;
		float treasureUp;
		float rareDropUp;

		this.PartyMembers = this.InitCharacters(
			questData,
			out expUp,
			out coinUp,
			out limitExtend,
			out treasureUp,
			out rareDropUp
			);

		if (latestDungeon.use_exp_up != 0)
		{
			expUp += WebApiUtility.GetMstConsumablesExpUpRate();
			this.IsExpUp = true;
		}
		this._expRate = 1f + expUp/100f;
		this._coinRate = 1f + coinUp/100f;
		// For example, limit_time 3600 with limitExtend 10 gives EndTime = start + 3960 seconds.
		this.EndTime = this._startTime.AddSeconds (_dungeonMst.limit_time * (1f + limitExtend/100f));
		// The (int) cast truncates. For example, a weight of 200 with treasureUp 25 becomes 250,
		// and 201 with 10 becomes 221.
		this._dungeonMst.treasure_weight = (int)(this._dungeonMst.treasure_weight * (1f + treasureUp/100f));
		if (latestDungeon.use_rare_drop_up != 0)
		{
			rareDropUp += WebApiUtility.GetMstConsumablesRareDropRate();
		}
		this._rareDropRate = 1f + (rareDropUp/100f);

		// The lotteries must be built after treasure_weight has been scaled, because
		// SetupActionLots reads the scaled value.
		this._actionLots = SetupActionLots(_dungeonMst);
		this._enemyLots = SetupEnemyLots(this._dungeonMst.enemy_group_id);
		this._treasureLots = SetupTreasureLots(this._dungeonMst.treasure_box_group_id, this._rareDropRate);
		this._trapLots = SetupTrap(this._dungeonMst.trap_unit_info_id);

		// 最後まで走らせて終了するようにしておく。
		ExecutePastQuest();
	}

	/// <summary>
	/// 初期化制御
	/// </summary>
	/// <param name="latestDungeon"></param>
	/// <param name="expUp"></param>
	/// <param name="coinUp"></param>
	/// <param name="limitExtend"></param>
	/// <param name="treasureUp"></param>
	/// <param name="rareDropUp"></param>
	protected void Init(
		trnUserLatestDungeon latestDungeon,
		float expUp,
		float coinUp,
		float limitExtend,
		float treasureUp,
		float rareDropUp)
	{
		// Turns the summed percent bonuses into multipliers, adding consumable and campaign
		// bonuses first. It then scales the event weights, builds every lottery and starts the
		// run. The weights must be scaled before SetupActionLots reads them.
		float expRate;

		if (latestDungeon.use_exp_up != 0)
		{
			expUp += WebApiUtility.GetMstConsumablesExpUpRate();
			this.IsExpUp = true;
		}
		// 限界突破キャンペーンボーナス
		expUp += this._campaign.GetValue(QuestCampaign.Type.Exp);
		// For example, party expUp 30 plus campaign 20 gives a rate of 1.5.
		expRate = 1f + expUp/100f;
		this._expRate = expRate;

		float coinRate;
		coinUp +=  this._campaign.GetValue(QuestCampaign.Type.Coin);;
		coinRate = 1f + coinUp/100f;
		this._coinRate = coinRate;

		float fureaiPointRate;
		// The fureai rate comes from the campaign only. Party statuses give no fureai bonus.
		fureaiPointRate = 1f + this._campaign.GetValue(QuestCampaign.Type.FureaiPoint)/100f;
		this._fureaiPointRate = fureaiPointRate;

		// Extends the limit by the party's limitExtend percent. Campaign and consumables do not
		// affect it.
		this.EndTime = this._startTime.AddSeconds (_dungeonMst.limit_time * (1f + limitExtend/100f));

		// すれ違いキャンペーンボーナス
		int meetBonus = this._campaign.GetValue(QuestCampaign.Type.Meet);
		// Truncated after scaling. For example, a meet_weight of 15 with a 10 percent bonus
		// becomes (int)16.5 = 16.
		this._dungeonMst.meet_weight = (int) (this._dungeonMst.meet_weight * (1f + meetBonus/100f));

		// 宝箱キャンペーンボーナス
		treasureUp += this._campaign.GetValue(QuestCampaign.Type.Treasure);
		this._dungeonMst.treasure_weight = (int)(this._dungeonMst.treasure_weight * (1f + treasureUp/100f));

		if (latestDungeon.use_rare_drop_up != 0)
		{
			rareDropUp += WebApiUtility.GetMstConsumablesRareDropRate();
		}
		float rareDropRate = 1f + (rareDropUp/100f);
		this._rareDropRate = rareDropRate;

		// Built from the weights scaled just above, so the campaign and treasure bonuses change
		// how often events happen.
		this._actionLots = SetupActionLots(_dungeonMst);
		this._enemyLots = SetupEnemyLots(this._dungeonMst.enemy_group_id);
		this._treasureLots = SetupTreasureLots(this._dungeonMst.treasure_box_group_id, this._rareDropRate);
		this._trapLots = SetupTrap(this._dungeonMst.trap_unit_info_id);

		this.StartStartAction();

		// The dungeon record asks for an instant finish, so the whole run is simulated now.
		if (latestDungeon.use_now_end != 0)
		{
			NowEnd();
		}

	}

	/// <summary>
	/// 探索用キャラクターを創る
	/// </summary>
	/// <returns>The characters.</returns>
	/// <param name="questData">Quest data.</param>
	/// <param name="expUp">Exp up.</param>
	/// <param name="coinUp">Coin up.</param>
	/// <param name="limitExtend">Limit extend.</param>
	/// <param name="treasureUp"></param>
	/// <param name="rareDropUp"></param>
	List<Character> InitCharacters(
		NormalQuestData questData,
		out float expUp,
		out float coinUp,
		out float limitExtend,
		out float treasureUp,
		out float rareDropUp)
	{
		// The list index of each status becomes the Character's index.
		List<CharacterStatus> charaStatuses = StatusUtility.InitDungeonCharacters(questData);
		var party = new List<Character>();
		foreach(var pair in charaStatuses.Select((value, index) => new { value, index }))
		{
			party.Add(this.InitCharacter(pair.value, pair.index));
		}

		// Each out value is the sum of every member's bonus dictionary values, whatever the key.
		// For example, members with ExpUp {a:10} and {b:5, c:5} give 20.
		expUp = charaStatuses.Sum(status => status.ExpUp.Sum(pair => pair.Value));
		coinUp = charaStatuses.Sum(status => status.CoinUp.Sum(pair => pair.Value));
		limitExtend = charaStatuses.Sum(status => status.LimitExtend.Sum(pair => pair.Value));
		treasureUp = charaStatuses.Sum(status => status.TreasureUp.Sum(pair => pair.Value));
		rareDropUp = charaStatuses.Sum(status => status.RareDropUp.Sum(pair => pair.Value));

		// Finds the leader by matching Character.Id against the dungeon record's
		// leader_chara_data_id. The first match wins.
		var startRecord = questData.trn_user_latest_dungeon;
		Character leaderChara = null;
		foreach (var chara in party)
		{
			if (chara.Id == startRecord.leader_chara_data_id)
			{
				leaderChara = chara;
				break;
			}
		}
		PartyLeaderCharacter = leaderChara;

		// ユーザステ使わずに探索時編成のステ使う方向
		int maxHp = 0;
		// HP comes from the party as formed for this dungeon, summed into a single pool.
		foreach(var chara in party){
			maxHp += chara.Hp;
		}
		PartyHp = PartyTotalHp = maxHp;

		return party;
	}

	/// <summary>
	/// キャラクターを生成する
	/// </summary>
	/// <returns>The character.</returns>
	/// <param name="status">Status.</param>
	protected Character InitCharacter(CharacterStatus status, int charaIndex)
	{
		// Each member gets its own table of weighted attack delegates.
		Dictionary<CharacterAttackAction, KeyValuePair<int, int>> attackActionLots = this.SetupActionLots(status);

		Character chara = new Character(status, charaIndex, attackActionLots);

		return chara;
	}

	#region setup method

	/// <summary>
	/// The value pair is (skill or ability id, lottery weight). Normal attack always has weight
	/// 100. Abilities use effect_probability, and the built-in skills use 10 or the BeatAttack
	/// probability.
	/// </summary>
	Dictionary<CharacterAttackAction, KeyValuePair<int, int>> SetupActionLots(CharacterStatus status)
	{
		// 通常攻撃
		Dictionary<CharacterAttackAction, KeyValuePair<int, int>> attackActionLots = new Dictionary<CharacterAttackAction, KeyValuePair<int, int>>()
		{
			{ new CharacterAttackAction(this.PlayerNormalAttackAction), new KeyValuePair<int,int>(0, 100) },
		};

		// スキル
		foreach(var abilityRank in status.AbilityRanks)
		{
			var attackAction = this.CreateAbilityAttackAction(abilityRank);
			if (attackAction != null)
			{
                // Delegate equality means same target and same method, so this only skips a
                // delegate equal to one already in the table.
                if (attackActionLots.ContainsKey(attackAction))
                    continue;
				attackActionLots.Add(attackAction, new KeyValuePair<int,int>(abilityRank.mst_ability_id, abilityRank.effect_probability));
			}
		}

		// 固有スキル
		if (status.Absorb.Any()) {
			// Only the first Absorb value is used, however many the status holds.
			float absorbEffectValue = status.Absorb[0];
			// The master skill effect text is captured in the closure and shown as the cut-in
			// name.
			var skillEffect = WebApiUtility.getMstSkillEffect (1003);
			attackActionLots.Add (new CharacterAttackAction ((c) => {
				this.PlayerAbsorbAttackAction (c, absorbEffectValue, skillEffect.effect, false);
			}), new KeyValuePair<int,int>(1003, 10));
		}
		if (status.Weakness.Any()) {
			float absorbEffectValue = status.Weakness[0];
			var skillEffect = WebApiUtility.getMstSkillEffect (1004);
			attackActionLots.Add (new CharacterAttackAction ((c) => {
				this.PlayerWeaknessAttackAction (c, absorbEffectValue, skillEffect.effect);
			}), new KeyValuePair<int,int>(1004, 10));
		}
		// Adds one entry per BeatAttack pair: the key is the hit count and the value, floored, is
		// the weight. These entries use damage bonus 0 and are not treated as abilities.
		foreach (var pair in status.BeatAttack) {
			var attackNum = pair.Key;
			var probability = Mathf.FloorToInt(pair.Value);
			var skillEffect = WebApiUtility.getMstSkillEffect (1005);
			attackActionLots.Add (new CharacterAttackAction ((c) => {
				this.PlayerBeatAttackAction (c, attackNum, 0, skillEffect.effect, false);
			}),new KeyValuePair<int,int>(1005, probability));
		}

		return attackActionLots;
	}

	CharacterAttackAction CreateAbilityAttackAction(mstAbilityRank abilityRank)
	{
		// Returns null for effect types not in AbilityEffectType, for a missing master ability,
		// and for an ability id with no case under its effect type. SetupActionLots skips null.
		if (!Enum.IsDefined(typeof(StatusUtility.AbilityEffectType), abilityRank.effect_type))
		{
			return null;
		}
		var effectType = (StatusUtility.AbilityEffectType)abilityRank.effect_type;
		var abilityId = (StatusUtility.CharacterAbilityID)abilityRank.mst_ability_id;
		var mstAbility = WebApiUtility.getMstAbility(abilityRank.mst_ability_id);
		if (mstAbility == null)
		{
			return null;
		}
		switch (effectType)
		{
		case StatusUtility.AbilityEffectType.StrongAttack:

			switch (abilityId)
			{
			case StatusUtility.CharacterAbilityID.Job1_Ability1:
				return (character) => this.PlayerStrongAttackAction(character, abilityRank.effect_rate, mstAbility.name);
            case StatusUtility.CharacterAbilityID.Job6_Ability3:
                // Without a staff equipped, the rate drops to 0. The attack still happens, just
                // without the strong-attack damage bonus.
                return (character) => {
                    int rate = abilityRank.effect_rate;
                    // 杖を装備していないなら発動しない
                    if(!character.IsEquipFamily(EquipFamilyType.Staff))
                    {
                        rate = 0;
                    }
                    this.PlayerStrongAttackAction(character, rate, mstAbility.name);
                };
            }

			break;
		case StatusUtility.AbilityEffectType.BeatAttack:
			switch (abilityId)
			{
			case StatusUtility.CharacterAbilityID.Job1_Ability2:
				// Fixed hit counts: 8 here and 3 for Job5_Ability2. Each hit is checked separately
				// in PlayerBeatAttackAction.
				return (character) => this.PlayerBeatAttackAction(character, 8, abilityRank.effect_rate, mstAbility.name, true);
			case StatusUtility.CharacterAbilityID.Job5_Ability2:
				return (character) => this.PlayerBeatAttackAction(character, 3, abilityRank.effect_rate, mstAbility.name, true);
			}
			break;
		case StatusUtility.AbilityEffectType.Absorb:
			{
				int absorbEffectValue = abilityRank.effect_rate;
				return (character) => this.PlayerAbsorbAttackAction(character, absorbEffectValue, mstAbility.name, true);
			}
		case StatusUtility.AbilityEffectType.Heal:
			return (character) => this.PlayerHealAttackAction(character, abilityRank.effect_rate, mstAbility.name);
		case StatusUtility.AbilityEffectType.StatusBuff:
			switch (abilityId)
			{
			case StatusUtility.CharacterAbilityID.Job2_Ability2:
				// effect_rate is a percent, so for example 20 becomes a BuffEffect rate of 0.2
				// lasting effect_time.
				return (character) => this.PlayerBuffAttackAction(character, abilityRank.effect_target, StatusUtility.StatusType.Defence, new BuffEffect(abilityRank.effect_rate/ 100f, abilityRank.effect_time, StatusUtility.EffectType.Ability, abilityRank.mst_ability_id), mstAbility.name);
			case StatusUtility.CharacterAbilityID.Job3_Ability3:
				return (character) => this.PlayerBuffAttackAction(character, abilityRank.effect_target, StatusUtility.StatusType.Attack, new BuffEffect(abilityRank.effect_rate / 100f, abilityRank.effect_time, StatusUtility.EffectType.Ability, abilityRank.mst_ability_id), mstAbility.name);
			case StatusUtility.CharacterAbilityID.Job4_Ability1:
				return (character) => this.PlayerBuffAttackAction(character, abilityRank.effect_target, StatusUtility.StatusType.Speed, new BuffEffect(abilityRank.effect_rate / 100f, abilityRank.effect_time, StatusUtility.EffectType.Ability, abilityRank.mst_ability_id), mstAbility.name);
			case StatusUtility.CharacterAbilityID.Job4_Ability2:
				return (character) => this.PlayerBuffAttackAction(character, abilityRank.effect_target, StatusUtility.StatusType.Speed, new BuffEffect(abilityRank.effect_rate / 100f, abilityRank.effect_time, StatusUtility.EffectType.Ability, abilityRank.mst_ability_id), mstAbility.name);
			}
			break;
		case StatusUtility.AbilityEffectType.HateUpBuff:
			// The fixed rate of 10000 reaches TakeHateBuff as 100f after the division by 100.
			return (character) => this.PlayerHateUpBuffAttackAction(character, abilityRank.mst_ability_id, 10000, abilityRank.effect_time, mstAbility.name);
		case StatusUtility.AbilityEffectType.CounterBuff:
			return (character) => this.PlayerCounterBuffAttackAction(character, abilityRank.mst_ability_id, abilityRank.effect_time, mstAbility.name);
		case StatusUtility.AbilityEffectType.HealBuff:
			return (character) => this.PlayerHealBuffAttackAction(character, abilityRank.effect_target, abilityRank.mst_ability_id, abilityRank.effect_rate, abilityRank.effect_time, mstAbility.name);
		case StatusUtility.AbilityEffectType.Stop:
			return (character) => this.PlayerStopAttackAction(character, abilityRank.mst_ability_id, abilityRank.effect_time, mstAbility.name);
		case StatusUtility.AbilityEffectType.DamageCut:
			// Grants a single full damage-cut charge whatever the ability rank.
			return (character) => this.PlayerDamageCutAttackAction(character, 1, mstAbility.name);
		case StatusUtility.AbilityEffectType.Charge:
			return (character) => this.PlayerChargeAttackAction(character, abilityRank.effect_rate, mstAbility.name);
		}

		return null;
	}

	/// <summary>探索全体の時間割</summary>
	static Dictionary<ActionType, int> SetupActionLots(mstDungeon mstDungeon)
	{
		// Reads the weights already scaled by the bonuses. A weight of 0 removes that event type
		// from the lottery.
		var actionLots = new Dictionary<ActionType, int>
		{
			{ ActionType.Battle, mstDungeon.battle_weight },
			{ ActionType.TreasureBox, mstDungeon.treasure_weight },
			{ ActionType.Trap, mstDungeon.trap_weight },
			{ ActionType.Meet, mstDungeon.meet_weight },
			{ ActionType.Nothing, mstDungeon.nothing_weight },
		};

		return actionLots;
	}

	/// <summary>探索の敵抽選ロット</summary>
	Dictionary<Enemy, int> SetupEnemyLots(long enemyGroupId)
	{
		// Builds one Enemy per group row with its own attack table. Rows whose enemy record is
		// missing are skipped. The row's enemy_weight is the lottery weight.
		var enemyGroup_List = WebApi.GI().masterDataTable.mst_enemy_group.Where(group => group.group_id == enemyGroupId);
		var enemyLots = new Dictionary<Enemy, int>();

		foreach (var group in enemyGroup_List)
		{
			var record = WebApiUtility.GetMstEnemy(group.enemy_id);
			if (record == null)
			{
				continue;
			}
			var attactActions = this.SetupEnemyAttackActionLots(record.skill_group_id);
			var enemy = Enemy.FromMasterEnemy(record, attactActions);
			enemyLots.Add(enemy, group.enemy_weight);
		}
		return enemyLots;
	}

	/// <summary>
	/// Normal attack has weight 100. Each skill in the group adds its own delegate with the group
	/// row's weight, and skills missing from the master table or of an unknown effect type are
	/// skipped.
	/// </summary>
	Dictionary<EnemyAttackAction, int> SetupEnemyAttackActionLots(int skillGroupId)
	{
		// 通常攻撃
		var enemyAttackLots = new Dictionary<EnemyAttackAction, int>()
		{
			{ new EnemyAttackAction(this.EnemyNormalAttackAction), 100 },
		};

		// 敵スキル
		var enemySkillGroup_List =
			WebApi.GI().masterDataTable.mst_enemy_skill_group
				.Where(skillGroup => skillGroup.group_id == skillGroupId);
		foreach(var skillGroup in enemySkillGroup_List)
		{
			var skill = WebApiUtility.getMstSkill(skillGroup.mst_skill_id);
			if (skill == null)
			{
				continue;
			}

			var attackAction = this.CreateEnemyAttackAction(skill);
			if (attackAction != null)
			{
				if (enemyAttackLots.ContainsKey(attackAction))
				{
					continue;
				}
				enemyAttackLots.Add(attackAction, skillGroup.weight);
			}
		}
		return enemyAttackLots;
	}

	EnemyAttackAction CreateEnemyAttackAction(mstSkill mstSkill)
	{
		// The meaning of value_min_1 depends on the skill: a damage percent for all, strong and
		// beat attacks, an effect time for counter, and a buff percent for buff and debuff.
		// target_id_1 is the status type for buffs and the hit count for beat attack.
		switch ((StatusUtility.SkillEffectType)mstSkill.mst_skill_effect_id)
		{
            case StatusUtility.SkillEffectType.EnemyAllAttack:
			    return (enemy) => this.EnemyAllAttackAction(enemy, mstSkill.value_min_1);
		    case StatusUtility.SkillEffectType.EnemyCounterAttack:
			    return (enemy) => this.EnemyCounterAttackAction(enemy, mstSkill.value_min_1);
		    case StatusUtility.SkillEffectType.EnemyStatusBuff:
			    {
				    var statusType = (StatusUtility.StatusType)mstSkill.target_id_1;
			        // Target 3 means the enemy buffs itself. The buff lasts a fixed 16 seconds of
			        // buff time.
			        return (enemy) => this.EnemyBuffAttackAction(
				                        enemy,
				                        3,
				                        statusType,
				                        new BuffEffect(mstSkill.value_min_1 / 100f, 16, StatusUtility.EffectType.EnemySkill, mstSkill.id));
			    }
		    case StatusUtility.SkillEffectType.EnemyStatusDebuff:
			    {
				    var statusType = (StatusUtility.StatusType)mstSkill.target_id_1;
			        // Target 2 means the whole party. The rate is negated, so for example value 20
			        // becomes -0.2.
			        return (enemy) => this.EnemyBuffAttackAction(
				                        enemy,
				                        2,
				                        statusType,
				                        new BuffEffect(- mstSkill.value_min_1 / 100f, 16, StatusUtility.EffectType.EnemySkill, mstSkill.id));
			    }
		    case StatusUtility.SkillEffectType.EnemyStrongAttack:
			    return (enemy) => this.EnemyStrongAttackAction(enemy, mstSkill.value_min_1);
		    case StatusUtility.SkillEffectType.EnemyBeatAttack:
			    return (enemy) => this.EnemyBeatAttackAction(enemy, mstSkill.target_id_1, mstSkill.value_min_1);
		}

		return null;
	}

	/// <summary>探索の宝箱抽選ロット</summary>
	static Dictionary<mstTreasureBox, int> SetupTreasureLots(long treasureBoxGroupId, float rareDropRate)
	{
		// Boxes with treasure_color of 2 or more are scaled by the rare drop rate. For example,
		// weight 40 at rate 1.5 becomes 60. The cast truncates.
		var box_GroupList = WebApi.GI().masterDataTable.mst_treasure_box.Where(box => box.group_id == treasureBoxGroupId);
		var treasureLots = new Dictionary<mstTreasureBox, int> ();

		foreach (var box in box_GroupList)
		{
			int weight = box.weight;
			if (box.treasure_color >= 2)
			{ // レア以上の宝箱はレアドロアップ補正がかかる
				weight = (int)(weight * rareDropRate);
			}
			treasureLots.Add (box, weight);
		}

		return treasureLots;
	}

	static Dictionary<mstTrap, int> SetupTrap(long trapUnitId)
	{
		// No matching trap unit gives an empty table, so Lottely returns null and the trap event
		// becomes a Nothing event.
		var trapUnit = WebApi.GI().masterDataTable.mst_trap_unit.FirstOrDefault(unit => unit.id == trapUnitId);
		if (trapUnit == null)
		{
			return new Dictionary<mstTrap, int>();
		}

		var trapLots = new Dictionary<mstTrap, int>();
        // Of the five slots, those naming an unknown trap id are skipped. Two slots with the same
        // id resolve to the same record, and Dictionary.Add then throws.
        foreach(var trap in GetTraps(trapUnit))
        {
        	if (trap.MstTrap != null)
            {
        	    trapLots.Add(trap.MstTrap, trap.Ratio);
            }
        }
       return trapLots;
	}

	class TrapRatio
	{
		/// <summary>
		/// Read once, when the nested class is first used.
		/// </summary>
		static readonly mstTrap[] MstTraps = WebApi.GI().masterDataTable.mst_trap;

		public TrapRatio(int mstTrapId, int ratio)
		{
			MstTrap = MstTraps.FirstOrDefault(mstTrap => mstTrap.id == mstTrapId);
			Ratio = ratio;
		}

		public mstTrap MstTrap { get; private set; }
		public int Ratio { get; private set; }
	}

	/// <summary>
	/// Always yields all five fixed slots, in order, including empty ones. SetupTrap filters them.
	/// </summary>
	static IEnumerable<TrapRatio> GetTraps(mstTrapUnit trapUnit)
    {
        yield return new TrapRatio(trapUnit.trap01_id, trapUnit.trap01_weight);
        yield return new TrapRatio(trapUnit.trap02_id, trapUnit.trap02_weight);
        yield return new TrapRatio(trapUnit.trap03_id, trapUnit.trap03_weight);
        yield return new TrapRatio(trapUnit.trap04_id, trapUnit.trap04_weight);
        yield return new TrapRatio(trapUnit.trap05_id, trapUnit.trap05_weight);

        yield break;
    }

	#endregion setup method

	#region 状態遷移関連
	/// <summary>
	/// 探索スタート
	/// 
	/// _activeActionEndTime には _startTime を基点とした EventTime がセットされている。
	/// </summary>
	void StartStartAction()
	{
		// Start is handled like Explore by InternalUpdate, so the first event is drawn once
		// explore_time_first has passed.
		this._nowAction = ActionType.Start;

		AddLog(ActionType.Start);

		// カードイベント前に表示するため、先にEvent追加
		this.EventStatuses.Add(new QuestEventStatus(TimeSpan.Zero, this.PartyHp, _nowAction));

		// カードを引くタイミングをずらす
		this._activeActionEndTime = this._startTime.AddSeconds(this.MstDungeon.explore_time_first);
		this._elapseTime = this._elapseTime.Add(TimeSpan.FromSeconds(this.MstDungeon.explore_time_first));
	}

	/// <summary>
	/// 過去探索を開始して最後まで進める。
	/// </summary>
	void ExecutePastQuest()
	{
		// Works like NowEnd with no real-time waiting, because ReachUpdateOnTime returns true once
		// _nowEndActive is set.
		this.StartStartAction();
		this.NowEnd();
	}

	/// <summary>
	/// いったん始めたらやめれないので、処理が終わった時点でnowEndActiveを戻す。
	/// これでスキップされたかどうかを判定する。
	/// </summary>
	public void NowEnd()
	{
		// Simulates the rest of the run with no waiting. The loop also keeps going while continue
		// history remains, letting UpdateEndEvent apply each stored continue in turn.
		_nowEndActive = true;

		// イベントを通知しないようにする
		this._stopEventNotification = true;
		// Stores the elapsed time before the skip, so the subtraction after the loop gives the
		// skipped span. For example, 120 seconds before and 900 after gives 780 seconds.
		NowEndTime = FinishTimeSpan;
		while (this._nowAction != ActionType.End || CheckContinueHistory())
		{
			this.InternalUpdate();
		}
		NowEndTime = FinishTimeSpan - NowEndTime;
		this._stopEventNotification = false;
		// Raised with null event args after notifications are turned back on.
		this.SkipFinishEvent.Invoke(this, null);
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		// While paused, battle and effect events are muted. On resume, every event whose end time
		// has passed is replayed silently and then notifications return. The catch-up stops at End
		// and does not apply continue history.
		if (pauseStatus == true) {
			// これ以上ならイベントは処理しない
			this._stopEventNotification = true;
		} else {
			while (this._nowAction != ActionType.End && this.ReachUpdateOnTime(this._activeActionEndTime)) {
				InternalUpdate();
			}

			// 内部の状態を更新して画面を再状態に復帰させる
			this._stopEventNotification = false;
		}
	}

	/// <summary>
	/// コンティニューは結果画面から行われる
	/// </summary>
	public void ExecuteContinue(trnUserLatestDungeon latestDungeon)
	{
		// Only a quest that ended in Lose or Timeup can continue. A call in any other state does
		// nothing.
		if (this._nowAction == ActionType.End)
		{
            // コンティニューは全滅かタイムアップのときだけ
			if (this.Result == QuestResult.Lose || this.Result == QuestResult.Timeup)
			{
                DateTime startTime;
                // When continue_start_time holds this fixed placeholder, no earlier continue
                // happened, so the original start_time is the base.
                if (latestDungeon.continue_start_time.Equals("0000-00-00 00:00:00"))
                {
					startTime = DateTime.Parse(latestDungeon.start_time);
                }
                else
                {
                    startTime = DateTime.Parse(latestDungeon.continue_start_time);
                }

                // Reseeding means the draws after a continue come from the continue record's seed.
                _seed = latestDungeon.quest_seed;
				_random = new Xorshift(_seed);

				// A battle resumes against the same BattleEnemy with its remaining HP. A new turn
				// order is built, and attacks restart from the continue time.
				if (_nextAction == ActionType.Battle || _nextAction == ActionType.BossBattle)
				{
					_nowAction = _nextAction;
					_activeActionEndTime = startTime;
					_battleAttackEndTime = _activeActionEndTime;
					InitBattleTurn();
				}
				else
				{
					_nowAction = _nextAction;
					// A non-battle event is moved forward by the gap between the continue time and
					// the old limit. For example, an event due 5 minutes after an EndTime of
					// 12:00, continued at 12:30, now ends 12:35.
					TimeSpan timeDiff = startTime - this.EndTime;
					_activeActionEndTime += timeDiff;
				}

                this.ContinuePartyStatus();
                this.QuestReviewStatus.IsTimeUp = false;
                // The new limit is the base limit_time counted from the continue time.
                EndTime = startTime.AddSeconds(_dungeonMst.limit_time);
				this.SetEndTimeNotification(EndTime);

                EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, ActionType.Continue));

                AddLog(ActionType.Continue);

                {
                    var e = new BattleEventArgs();
                    e.Continue();
                    OnBattleEvent(e);
                }

                // Fast-forward mode keeps going through the continued part as well.
                if (this._nowEndActive)
                {
                		this.NowEnd();
                }
            }
		}
	}

    void ContinuePartyStatus()
    {
        // Restores full pooled HP and clears every member's buffs before the run resumes.
        PartyHp = PartyTotalHp;

        foreach (var chara in PartyMembers)
        {
            chara.ClearBuff();
        }
    }

	#endregion

	#region ゲーム内動作関連
	/// <summary>
	/// 探索を進める 
	/// </summary>
	public void Update()
	{
		// After NowEnd, the quest has already been simulated to the end, so frame updates do
		// nothing.
		if (_nowEndActive) {
			return;
		}

		this.InternalUpdate ();
	}

	void InternalUpdate()
	{
		// Runs the handler for the current state. End returns at once, skipping the timeout checks
		// below.
		switch (this._nowAction)
		{
		case ActionType.Start:
		case ActionType.Explore:
			this.UpdateExplore();
			break;
		case ActionType.Battle:
		case ActionType.BossBattle:
			this.UpdateBattleEvent();
			break;
		case ActionType.TreasureBox:
			this.UpdateTreasureEvent();
			break;
		case ActionType.Trap:
			this.UpdateTrapEvent();
			break;
		case ActionType.Meet:
			this.UpdateMeetEvent();
			break;
		case ActionType.Nothing:
			this.UpdateNothingEvent();
			break;
		case ActionType.End:
			this.UpdateEndEvent();
			return;
		}

		// Three timeout paths. In fast-forward, the run times out when the pending event would
		// finish after EndTime. In live mode the same test applies once that event's end time has
		// passed. Otherwise it times out once real time passes EndTime. For example, EndTime 10:00
		// with the next event due 10:00:05 gives Timeup.
		if (this._nowEndActive)
		{
			if (this._nowAction != ActionType.End && EndTime < _activeActionEndTime)
			{
				this._nowAction = ActionType.End;
				this.Result = QuestResult.Timeup;
                this.QuestReviewStatus.IsTimeUp = true;
                this.AddEndLog(this.Result);
				EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));
				LocalNotificationService.cancelAll();
			} 
		}
		else if (this._activeActionEndTime < WebApi.GI().nowSyncTimeServer)
		{
			if (this._nowAction != ActionType.End && EndTime < _activeActionEndTime)
			{
				this._nowAction = ActionType.End;
				this.Result = QuestResult.Timeup;
                this.QuestReviewStatus.IsTimeUp = true;
                this.AddEndLog(this.Result);
				EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));
			LocalNotificationService.cancelAll();
			} 
		}
		else if (this.EndTime < WebApi.GI().nowSyncTimeServer)
		{
			this._nowAction = ActionType.End;
			this.Result = QuestResult.Timeup;
            this.QuestReviewStatus.IsTimeUp = true;
            this.AddEndLog(this.Result);
			EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));
			LocalNotificationService.cancelAll();
		}
	}

	/// <summary>
	/// 時刻のチェック
	/// </summary>
	bool ReachUpdateOnTime(DateTime updateTime)
	{
		// Fast-forward ignores the clock entirely. Otherwise the given time must be at or before
		// the synced server time.
		if (this._nowEndActive)
		{
			return true;
		}

		if(updateTime <= WebApi.GI().nowSyncTimeServer)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 探索中の時間の処理
	/// </summary>
	void StartExploreAction()
	{
		// Adds the explore gap before the next draw. UpdateExplore runs once this new end time is
		// reached.
		this._activeActionEndTime += _questElapseTime;
		this._elapseTime = this._elapseTime.Add(this._questElapseTime);

		this._nowAction = ActionType.Explore;
	}

	/// <summary>
	/// イベント種別
	/// </summary>
	void UpdateExplore()
	{
		// With action_count 10, finished counts 0 to 8 draw from the lottery, count 9 forces the
		// boss, and count 10 ends in Success. The success check has to come before the boss check.
		if (!ReachUpdateOnTime(this._activeActionEndTime))
		{
			return;
		}
		if (this._dungeonMst.action_count <= this._finishedActionCount)
		{
			this._nowAction = ActionType.End;
			this.Result = QuestResult.Success;
			this.AddEndLog(this.Result);
			LocalNotificationService.cancelAll();
			return;
		}

		// ターン数に達していたらボスバトル
		if (this._dungeonMst.action_count - 1 <= this._finishedActionCount)
		{
			this._nextAction = ActionType.BossBattle;
		}
		else
		{
			this._nextAction = this.Lottely(_actionLots);
		}

		this.StartNextEvent();
	}

	/// <summary>
	/// イベントを開始する
	/// </summary>
	void StartNextEvent()
	{
		// An action with no case here starts nothing, and _nowAction is left unchanged.
		switch (this._nextAction)
		{
		case ActionType.Battle:
		case ActionType.BossBattle:
			this.StartBattleEvent();
			break;
		case ActionType.TreasureBox:
			this.StartTreasureEvent();
			break;
		case ActionType.Trap:
			this.StartTrapEvent();
			break;
		case ActionType.Meet:
			this.StartMeetEvent();
			break;
		case ActionType.Nothing:
			this.StartNothingEvent();
			break;
		}
	}

	void StartTreasureEvent()
	{
        // A failed draw or a non-positive item count turns the event into a Nothing event, which
        // sets its own state and time.
        var dropItem = this.LottelyTreasureBox();

        if (dropItem == null)
		{
            this.StartNothingEvent();
            return;
		}

		this.AddTreasureLog(dropItem);

		this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.EncountTreasure, dropItem.treasureColor));

		this._activeActionEndTime += DefaultEventElapseTime;
		this._elapseTime = this._elapseTime.Add(DefaultEventElapseTime);

		// Entering TreasureBox state makes UpdateTreasureEvent close the event after
		// DefaultEventElapseTime.
		this._nowAction = this._nextAction;
	}

	void StartTrapEvent()
	{
		// トラップ抽選
		mstTrap mstTrap = this.Lottely(this._trapLots);
        // Null only when the trap table is empty or all its weights are zero.
        if (mstTrap == null)
		{
			this.StartNothingEvent();
			return;
		}

        StatusUtility.StatusType statusType;
        var trapType = GetTrapType(mstTrap, out statusType);

		// 回避判定
		bool isEvasion = this.IsEvasionTrap(mstTrap);
		if (isEvasion)
		{
			this.AddTrapLog(isEvasion);
            var trapEffectArgs = new TrapEffectArgs(trapType, true, 0, false);
			this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.EncountTrap, trapEffectArgs));
		}
		else
		{
			// Only traps that were not evaded count toward TrapNumList.
			this._fallTrapList.Add (mstTrap.id);
			this.AddTrapLog (isEvasion);
			this.DoTrap(mstTrap, trapType, statusType);
		}

		this._activeActionEndTime += DefaultEventElapseTime;
		this._elapseTime = this._elapseTime.Add(DefaultEventElapseTime);

		this._nowAction = this._nextAction;

	}

    /// <summary>
    /// トラップを回避できるか?
    /// </summary>
    /// <returns></returns>
	bool IsEvasionTrap(mstTrap trap)
	{
		// The first member with a spare evasion charge uses one and evades, whatever the others'
		// Search. Otherwise, the party's total Search must reach the trap's evasion value. For
		// example, Search 30, 40 and 50 (120) evade a trap of 100.
		int sum = 0;
		foreach (var chara in PartyMembers)
		{
            if (0 < chara.TrapEvasionCount)
            {
				chara.TrapEvasionCount--;
                return true;
            }
			sum += chara.Search;
		}

		if (trap.evasion <= sum)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// トラップの効果処理
    /// </summary>
    /// <param name="trap"></param>
    /// <param name="trapType"></param>
    /// <param name="statusType"></param>
    void DoTrap(mstTrap trap, TrapType trapType, StatusUtility.StatusType statusType)
    {
        int damage = 0;

        // Applies defaults in place on the trap record: 60 seconds of effect time and a 10 percent
        // drop.
        if (trap.effect_time <= 0)
        {
            trap.effect_time = 60;
        }

        if (trap.status_rate == 0)
        {
            trap.status_rate = 10;
        }

        // バフ
        if (trapType != TrapType.Damage)
        {
            foreach (var chara in PartyMembers)
            {
                chara.TakeBuff(statusType, new BuffEffect(-trap.status_rate / 100f, trap.effect_time, StatusUtility.EffectType.Trap, trap.id));
            }
        }

        // ダメージ
        if (0 < trap.attack)
        {
            damage = trap.attack;

			int damageSum = 0;
			// Damage is trap.attack once per member, ignoring defence. For example, attack 30 with
			// 4 members takes 120 from the pool.
			foreach (var chara in this.PartyMembers)
			{
				// 物理防御は換算しない
				damageSum += damage;
			}

	        this.DealPartyDamage(damageSum);
            this.QuestReviewStatus.UpdateTrapDamage(damageSum, PartyTotalHp);
        }

		// Checked after DealPartyDamage, so a hardiness save that leaves 1 HP counts as not lost.
		bool isLose = (this.PartyHp <= 0);

        var trapEffectArgs = new TrapEffectArgs(trapType, false, damage, isLose);
        this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.EncountTrap, trapEffectArgs));
    }

    /// <summary>
    /// LuckDown is what GetTrapType picks for the Search status.
    /// </summary>
    public enum TrapType
    {
        Damage,
        AttackDown,
        DefenceDown,
        SpeedDown,
        LuckDown,
    }

    public class TrapEffectArgs
    {
        public TrapEffectArgs(TrapType trapType, bool isEvasion, int damage, bool isLose)
        {
            this.TrapType = trapType;
            this.IsEvasion = isEvasion;
            this.Damage = damage;
            this.IsLose = isLose;
        }

        public TrapType TrapType { get; private set; }
        public bool IsEvasion { get; private set; }
        public int Damage { get; private set; }
        public bool IsLose { get; private set; }
    }

    /// <summary>
    /// status_down 0 gives a pure damage trap. An undefined value gives Damage with the Attack
    /// status type. A defined status outside the four cases gives Damage with that status type, so
    /// DoTrap skips the debuff.
    /// </summary>
    static TrapType GetTrapType(mstTrap trap, out StatusUtility.StatusType statusType)
    {
        TrapType trapType = TrapType.Damage;
        statusType = StatusUtility.StatusType.Attack;

        if (trap.status_down == 0)
        {
            return TrapType.Damage;
        }
        else if (Enum.IsDefined(typeof(StatusUtility.StatusType), trap.status_down))
        {
            statusType = (StatusUtility.StatusType)trap.status_down;

            switch (statusType)
            {
                case StatusUtility.StatusType.Attack:
                    trapType = TrapType.AttackDown;
                    break;
                case StatusUtility.StatusType.Defence:
                    trapType = TrapType.DefenceDown;
                    break;
                case StatusUtility.StatusType.Speed:
                    trapType = TrapType.SpeedDown;
                    break;
                case StatusUtility.StatusType.Search:
                    trapType = TrapType.LuckDown;
                    break;
            }
        }

        return trapType;
    }

	void StartMeetEvent()
	{
        bool isFriend;

		YushabuFriendData meetUser;
		// Only a draw of 0 tries the friend branch. If that fails or there are no friends, an
		// unknown user is dequeued if any remain, and otherwise a Nothing event runs.
		int meetState = RandomRange(0, 2);
		if (meetState == 0 && 0 < this._meetFriendList.Count)
		{
			// すれ違いフレンドの誰かと遭遇
			int index = this.RandomRange(0, this._meetFriendList.Count);

			meetUser = this._meetFriendList[index];
			// Integer division. For example, fame 400 with 4 members gives 10. The loop adds it
			// once per member, so the pool gains up to 40, capped at PartyTotalHp.
			int healValue = meetUser.fame /(10 * PartyMembers.Count);

			foreach (var chara in PartyMembers)
			{
				this.PartyHp = Mathf.Min(healValue + PartyHp, PartyTotalHp);
                // Each member also loses its debuffs, and a heal event is raised per member.
                chara.RemoveDebuff();
                var e = new BattleEventArgs();
                e.SetPartyHeal(chara.Index, healValue);
			    OnBattleEvent(e);
			}

            isFriend = true;
            this.AddMeetLog(isFriend);
		}
		else if (0 < this._meetUserQueue.Count)
		{
			// ランダムで未知のユーザとすれ違い
			meetUser = _meetUserQueue.Dequeue();
			this.MeetUsers.Add(meetUser);

			isFriend = false;
			this.AddMeetLog(isFriend);
		}
		else
		{
			this.StartNothingEvent();
			return;

		}

		this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.EncountPassing, meetUser));
		this._activeActionEndTime += DefaultEventElapseTime;
		this._elapseTime = this._elapseTime.Add(DefaultEventElapseTime);

		this._nowAction = this._nextAction;
	}

	void StartNothingEvent()
	{
		// Used as the fallback for the other event starts, so it sets Nothing itself instead of
		// copying _nextAction.
		this.AddLog(ActionType.Nothing);

		this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.QuestLogUpdate));

		this._activeActionEndTime += DefaultEventElapseTime;
		this._elapseTime = this._elapseTime.Add(DefaultEventElapseTime);

		this._nowAction = ActionType.Nothing;
	}

	void UpdateTreasureEvent()
	{
		// Once the event's time is up, it is recorded, counted as finished, and the next explore
		// gap begins.
		if (!ReachUpdateOnTime(_activeActionEndTime))
		{
			return;
		}
		EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));

		this._finishedActionCount++;

		this.StartExploreAction();
	}

	void UpdateTrapEvent()
	{
		if (!ReachUpdateOnTime(_activeActionEndTime))
		{
			return;
		}

		EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));

		this._finishedActionCount++;
		this.StartExploreAction();

        // The wipe check runs after StartExploreAction has already added the explore gap, and the
        // snapshot is appended a second time with the new elapsed time.
        if (this.PartyHp <= 0)
        {
			EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));
			//終了判定
			this._nowAction = ActionType.End;
			this.Result = QuestResult.Lose;
            this.AddEndLog(this.Result);
            this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.FinishCheck));
			LocalNotificationService.cancelAll();
        }
	}

	void UpdateMeetEvent()
	{
		if (!ReachUpdateOnTime(_activeActionEndTime))
		{
			return;
		}
		EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));

		this._finishedActionCount++;
		this.StartExploreAction();
	}

	void UpdateNothingEvent()
	{
		if (!ReachUpdateOnTime(_activeActionEndTime))
		{
			return;
		}
		EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));

		this._finishedActionCount++;
		// A Nothing event can end the quest directly with Success, without the explore gap or a
		// return to UpdateExplore.
		if (this._dungeonMst.action_count <= this._finishedActionCount)
		{
			this._nowAction = ActionType.End;
			this.Result = QuestResult.Success;
			this.AddEndLog(this.Result);
			LocalNotificationService.cancelAll();
			return;
		}
		this.StartExploreAction();
	}

	public virtual void UpdateEndEvent()
	{
		// CheckContinueHistory guarantees at least two records, so after removing the first,
		// First() still has a record to return.
		if (this.CheckContinueHistory())
		{
			this.NormalQuestData.latestDungeons.RemoveAt(0);
			var latestDungeon = this.NormalQuestData.latestDungeons.First();
			if (latestDungeon != null)
			{
				this.ExecuteContinue(latestDungeon);
			}
		}
	}

	public virtual bool CheckContinueHistory()
	{
		return
			this.NormalQuestData.latestDungeons != null &&
			2 <= this.NormalQuestData.latestDungeons.Count;
	}

    T Lottely<T>(Dictionary<T, int> lots)
    {
		// Weighted pick. For weights {A:3, B:0, C:5}, the total is 8 and a roll of 0–2 picks A,
		// while 3–7 picks C. An empty table or a total of 0 or less returns default(T), so null
		// for reference types.
		var max = lots.Sum(pair => pair.Value);

		if (max <= 0)
		{
			return default(T);
		}

		int value = this.RandomRange(0, max);

		int sum = 0;
		foreach (var pair in lots )
		{
            if (pair.Value <= 0)
            {
                // 重みがないものはスルー
                continue;
            }

			sum += pair.Value;
			if (value < sum)
			{
				return pair.Key;
			}
		}

		return default(T);
    }

	/// <summary>
	/// 宝箱の抽選の処理
	/// 
	/// 抽選結果が失敗の場合は null を返す仕様
	/// </summary>
    DropItem LottelyTreasureBox()
    {
		// Null here means the box table is empty or all weights are zero.
		mstTreasureBox mstBox = this.Lottely (this._treasureLots);
		if (mstBox == null)
		{
			// もしもの未定義対応
			return null;
		}

		// The campaign's item percent scales both bounds, and the +1 lets maxNum itself be drawn.
		// For example, min 2 and max 5 at 50 percent give bounds 3 and 7.
		int rate = this._campaign.GetValue(QuestCampaign.Type.Item, mstBox.data_id);
		int minNum = (int)(mstBox.min_num * (1f + rate/100f));
		int maxNum = (int)(mstBox.max_num * (1f + rate/100f));
		int num = this.RandomRange(minNum, maxNum + 1);

		// A count of 0 or less drops nothing. StartTreasureEvent then falls back to a Nothing
		// event.
		if (num <= 0)
		{
			return null;
		}

		var dropItem = new DropItem()
		{
			dataId = mstBox.data_id,
			dataType = mstBox.data_type,
			num = num,
			treasureColor = mstBox.treasure_color,
		};

		this.DropItems.Add(dropItem);
		return dropItem;
    }

    /// <summary>
    /// Quest Log Update
    /// </summary>
    /// <param name="action">ActionType.</param>
    void AddLog(ActionType action)
    {
        QuestLog log = new QuestLog();
        // Explore logs with no text. Any type without a case here returns without logging.
        switch(action)
        {
            case ActionType.Start:
                log.LogMessage = "探索開始";
                log.State = TalkState.None;
                break;
            case ActionType.Explore:
                break;
            case ActionType.Nothing:
                log.CharacterMessage = "なにもないよ";
                log.LogMessage = "探索中";
                // HP bands use integer halves and tenths. With a total of 1000: 500 or more is
                // Overhalf, 100 to 499 is Lesshalf, and below 100 is Lessten.
                if (PartyHp >= PartyTotalHp/2)
                {
                    log.State = TalkState.Overhalf;
                }
                else if (PartyHp < PartyTotalHp/2 && PartyHp >= PartyTotalHp/10)
                {
                    log.State = TalkState.Lesshalf;
                }
                else if (PartyHp < PartyTotalHp/10 )
                {
                    log.State = TalkState.Lessten;
                }
                break;
			case ActionType.End:
				log.CharacterMessage = "冒険終了";
                break;
            case ActionType.Continue:
                log.LogMessage = "コンティニュー";
                break;
            default:
                return;
        }
        log.Type = action;

        // The speaker comes from UnityEngine.Random, not _random, so choosing a speaker never
        // shifts the quest's own random draws.
        int charaIndex = UnityEngine.Random.Range(0, PartyMembers.Count);
        log.CharacterId = PartyMembers[charaIndex].CharaInfoId;
        // The timestamp is the start time plus the simulated elapsed time, not the wall clock.
        log.ElapsedTime = StartTime.AddSeconds(_elapseTime.TotalSeconds);
        QuestLogs.Add (log);

        OnLogIncrement (new LogInclEventArgs (QuestLogs));
    }

	void AddTreasureLog(DropItem dropItem)
	{
		QuestLog log = new QuestLog(ActionType.TreasureBox);
		log.LogMessage = "宝箱発見";

		int charaIndex = UnityEngine.Random.Range(0, PartyMembers.Count);
		log.CharacterId = PartyMembers[charaIndex].CharaInfoId;

		// Colors 1 and 2 both count as Rare. Unknown colors fall back to Common.
		switch (dropItem.treasureColor)
		{
		case 0:
			log.State = TalkState.Common;
			break;
		case 1:
		case 2:
			log.State = TalkState.Rare;
			break;
		case 3:
			log.State = TalkState.SuperRare;
			break;
		default:
			log.State = TalkState.Common;
			break;
		}

		log.ElapsedTime = StartTime.AddSeconds(_elapseTime.TotalSeconds);
		QuestLogs.Add(log);

		OnLogIncrement (new LogInclEventArgs (QuestLogs));
	}

    void AddTrapLog(bool isEvasion)
	{
		int index = UnityEngine.Random.Range(0, PartyMembers.Count);

		QuestLog log = new QuestLog(ActionType.Trap);
		log.LogMessage = "トラップ";
		log.CharacterId = PartyMembers[index].CharaInfoId;
		if (isEvasion)
		{
			log.State = TalkState.Evasion;
		}
		log.ElapsedTime = StartTime.AddSeconds(_elapseTime.TotalSeconds);
		QuestLogs.Add(log);

		OnLogIncrement(new LogInclEventArgs(QuestLogs));
	}

	void AddMeetLog(bool isFriend)
	{
		QuestLog log = new QuestLog(ActionType.Meet);
		log.LogMessage = "すれ違い";

		int charaIndex = UnityEngine.Random.Range(0, PartyMembers.Count);
		log.CharacterId = PartyMembers[charaIndex].CharaInfoId;

		if (isFriend)
		{
			log.State = TalkState.Friend;
		}
		else
		{
			log.State = TalkState.Other;
		}

		log.ElapsedTime = StartTime.AddSeconds(_elapseTime.TotalSeconds);
		QuestLogs.Add(log);

		OnLogIncrement(new LogInclEventArgs(QuestLogs));
	}
   	void AddBattleLog(ActionType action, QuaviRex.DataModel.Master.Enemy enemy)
   	{
   		QuestLog log = new QuestLog();

		bool isBoss = false;
         switch (action)
         {
         	case ActionType.Battle:
         		log.LogMessage = enemy.Name;
            	// Shows the number of events finished before this battle.
            	log.CharacterMessage = string.Format("イベント{0}回目 バトルイベント", this._finishedActionCount);
         		break;
           	case ActionType.BossBattle:
				isBoss = true;
				log.LogMessage = enemy.Name;
				log.CharacterMessage = string.Format("イベント{0}回目 ボスバトルイベント", this._finishedActionCount);
                break;
            default:
                break;
        }

        log.Type = action;

		int charaIndex = UnityEngine.Random.Range(0, PartyMembers.Count);
		log.CharacterId = PartyMembers[charaIndex].CharaInfoId;

		mstEnemy mst = WebApi.GI().masterDataTable.mst_enemy.FirstOrDefault(m => {
			return m.id == enemy.Id;
		});
		// An enemy whose s_type is "weird" or "cute" gets that mood. Any other enemy gets a band
		// based on the party's remaining HP.
		if (mst.s_type.Equals("weird")) {
			log.State = TalkState.Weird;
		} else if (mst.s_type.Equals("cute")) {
			log.State = TalkState.Cute;
		} else if (this.PartyHp >= PartyTotalHp/2) {
			log.State = TalkState.Overhalf;
		} else if (PartyHp < PartyTotalHp/2 && PartyHp >= PartyTotalHp/10) {
			log.State = TalkState.Lesshalf;
		} else  if (PartyHp < PartyTotalHp/10) {
			log.State = TalkState.Lessten;
         }

		log.ElapsedTime = StartTime.AddSeconds(this._elapseTime.TotalSeconds);
		QuestLogs.Add(log);
		OnLogIncrement(new LogInclEventArgs(QuestLogs));

		if (isBoss)
		{
			// ボス出現talk
			if ("Quest" == MonoSingleton<SceneManager>.instance.GetCurrentScene ()) {
				MonoSingleton<AudioManager>.instance.PlayBGMForQuest(AudioManager.QUEST_BGM_TYPE.SEARCHING_BOSS);
			}
		}
   	}

	void AddEndLog(QuestResult result)
	{
		QuestLog log = new QuestLog();
		log.LogMessage = "探索終了";
		log.CharacterMessage = "おつかれさまでした";

		int charaIndex = UnityEngine.Random.Range(0, PartyMembers.Count);
		log.CharacterId = PartyMembers[charaIndex].CharaInfoId;

		// Starts as Failed. Only Success becomes Clear.
		log.Type = ActionType.Failed;
		switch(result)
		{
		case QuestResult.Success:
			log.Type = ActionType.Clear;
			break;
		case QuestResult.Failure:
			log.Type = ActionType.Failed;
			break;
		case QuestResult.Lose:
			log.Type = ActionType.Failed;
			break;
		case QuestResult.Timeup:
			log.Type = ActionType.Failed;
			break;
		default:
			break;
		}

		log.ElapsedTime = StartTime.AddSeconds(_elapseTime.TotalSeconds);
		QuestLogs.Add(log);

		OnLogIncrement(new LogInclEventArgs(QuestLogs));
	}

   	void AddLog(QuestResult questResult)
   	{
        QuestLog log = new QuestLog();
        switch (questResult)
        {
        	case QuestResult.Success:
                break;
            case QuestResult.Timeup:
                break;
            case QuestResult.Lose:
                break;
            default:
                break;
		}

		log.ElapsedTime = StartTime.AddSeconds (_elapseTime.TotalSeconds);
		QuestLogs.Add (log);

		OnLogIncrement (new LogInclEventArgs (QuestLogs));
    }

	protected virtual void OnLogIncrement(LogInclEventArgs eventArgs)
	{
		// Raised even while _stopEventNotification is set, so logs reach listeners during NowEnd
		// and pause catch-up.
		if (this.LogIncrementEvent != null)
		{
			this.LogIncrementEvent(this, eventArgs);
		}
	}

    bool _stopEventNotification; // true のときはイベントを発生しない（再表示などの制御中）

    protected virtual void OnBattleEvent(BattleEventArgs e)
	{
        if (_stopEventNotification)
        {
            return;
        }

		// The handler is copied first, so it cannot change between the null check and the call.
		var handler = this.BattleEvent;
		if (handler != null)
		{
			handler(this, e);
		}
	}

    protected virtual void OnQuestEffectEvent(QuestEffectArgs effect)
    {
        if (_stopEventNotification)
        {
            return;
        }

		var handler = this.QuestEffectEvent;
		if (handler != null)
		{
			handler(this, effect);
		}
    }

    public int RandomRange(int min, int max)
    {
    	return _random.Next(min, max);
    }

	public float GetRandomValue()
	{
		// Divides Next() by int.MaxValue to get the float roll used for hit, drop, hardiness,
		// spread and extra-damage checks.
		var source = _random.Next();
		float ret = (float)(source / (double)int.MaxValue);
		return ret;
	}

    public void RandomDebugPrint()
    {
    }

    public void BattleLogDebugPrint()
    {
    }

    public void SetEndTimeNotification(DateTime time)
	{
		// A limit already passed schedules nothing and leaves earlier notifications in place.
		// Otherwise, all pending local notifications are cancelled and one is scheduled for
		// diffSeconds from now.
		int diffSeconds = (int)(time - WebApi.GI().nowSyncTimeServer).TotalSeconds;
		if(diffSeconds <= 0)
			return;

		//既に登録済みのローカル通知を削除
		LocalNotificationService.cancelAll ();

		string typeKey = this.IsMulti ? "notificate_multi_message" : "notificate_normal_message";
		var messageRecord = WebApiUtility.getMstValueSetting(typeKey);

		// Fallback text used when the value setting for the quest type is missing.
		string messageValue = "たんさく終了してるみたいだよ！次のたんさくへGO！";
		if (messageRecord != null){
			messageValue = (string)messageRecord.value;
		}

		LocalNotificationService.registLocalNotification (messageValue, diffSeconds);
	}

    /// <summary>
    /// QuestEvent Update
    /// </summary>
    /// <param name="eventAction">ActionType.</param>
    void AddEventStatus(ActionType eventAction)
    {
		this.EventStatuses.Add(new QuestEventStatus(this._elapseTime, this.PartyHp, eventAction));
    }

	/// <summary>
	/// 探索時のパーティへのダメージ
	/// </summary>
	/// <param name="damage">Damage.</param>
	public void DealPartyDamage(int damage)
	{
		// On a wipe, one shared roll is tested against each member in turn. The first member whose
		// CheckHardiness passes sets the pool to 1, and then every member runs ExecHardiness.
		PartyHp -= damage;

		if (0 >= PartyHp)
		{ // 全滅時に根性で耐えたかどうか
			var isRoot = false;
			var rand = GetRandomValue ();

			foreach (var chara in PartyMembers)
			{
				if (chara.CheckHardiness(rand))
				{
					isRoot = true;
					break;
				}
			}

			if (isRoot)
			{
				PartyHp = 1;
				foreach(var chara in PartyMembers)
				{
					chara.ExecHardiness();
				}
			}
		}
	}

	#endregion

	DBRecord.mstChara _mstCharaRIkako;
	DBRecord.mstChara MstCharaRikako
	{
		get
		{
			// Fetched on first use and cached. Its search and max_search values anchor the drop
			// formula in IsDropEnemy.
			if (this._mstCharaRIkako == null)
			{
				this._mstCharaRIkako = WebApiUtility.getMstChara(4);
			}
			return this._mstCharaRIkako;
		}
	}

	/// <summary>行動順</summary>
	BattleEntity[] _battleOrder;
	/// <summary>ターン内の行動済み数</summary>
	int _turnActionCount;
	/// <summary>次の攻撃の時刻</summary>
	DateTime _battleAttackEndTime;

	/// <summary>
	/// バトルの実装
	/// </summary>
	void StartBattleEvent()
	{
		// Normal battles draw from the enemy lottery. A boss comes from boss_id and also sets up
		// review data. If the boss record is missing, BattleEnemy keeps its previous value.
		if(_nextAction == ActionType.Battle)
		{
			this.BattleEnemy = this.Lottely (this._enemyLots);
		}
		else
		{
			var masterEnemy = WebApiUtility.GetMstEnemy(this._dungeonMst.boss_id);
			if (masterEnemy != null)
			{
				this.BattleEnemy = Enemy.FromMasterEnemy(masterEnemy, this.SetupEnemyAttackActionLots(masterEnemy.skill_group_id));
				this.QuestReviewStatus.SetupBoss(this.PartyLeaderCharacter, this.BattleEnemy);
			}
		}
        BattleEnemyHp = BattleEnemy.Hp;

        // ターン初期化
        this.InitBattleTurn();

        // バトルログ
        DebugBattleLog.Add(string.Format("start: enemy_id={0}", BattleEnemy.Id));
        DebugBattleTurn = 0;

        this.AddBattleLog(this._nextAction, this.BattleEnemy);
        var args = new BattleEventArgs();
        args.StartBattle();
        this.OnBattleEvent(args);

		// The first attack comes 3 seconds after the explore gap ended.
		this._battleAttackEndTime = _activeActionEndTime + TimeSpan.FromSeconds(3);
		this._elapseTime = this._elapseTime.Add(TimeSpan.FromSeconds(3));

		this._nowAction = this._nextAction;
	}

	void UpdateBattleEvent()
	{
        // バトルターン制
		if (!this.ReachUpdateOnTime(this._battleAttackEndTime))
		{
			return;
		}

        // バトルターン終了
        if (_battleOrder.Length <= _turnActionCount)
        {
            // 味方のターン終了
            this.DoBattleTurnEnd();
            this.InitBattleTurn();
        }

        // ターン中の処理
        foreach (var chara in PartyMembers)
        {
            chara.UpdateBuff((int)DefaultAttackElapseTime.TotalSeconds);
        }
        BattleEnemy.UpdateBuff((int)DefaultAttackElapseTime.TotalSeconds);

        this.DoBattleAction();  // 行動順番の処理

        // ターン設定
		_battleAttackEndTime += DefaultAttackElapseTime;
		// Keeps _activeActionEndTime in step with the battle, so the timeout checks in
		// InternalUpdate see its progress.
		_activeActionEndTime = _battleAttackEndTime;
		this._elapseTime = this._elapseTime.Add(DefaultAttackElapseTime);

		DebugBattleTurn++;

        // 負け判定
        if (this.PartyHp <= 0)
        {
			EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));

			this._nowAction = ActionType.End;
			this.Result = QuestResult.Lose;
            this.AddEndLog(this.Result);
			LocalNotificationService.cancelAll();
            return;
        }
        else if (this.BattleEnemyHp <= 0)
        {
            // 勝ち判定
            // 報酬
            this._killEnemyList.Add (this.BattleEnemy.Id);
            // Each reward is multiplied and then truncated. For example, Coin 50 at 1.2 gives 60,
            // and Exp 33 at 1.5 gives 49.
            TotalCoin += (int)(this.BattleEnemy.Coin * this._coinRate);
            TotalFureaiPoint += (int)(this.BattleEnemy.FureaiPoint * this._fureaiPointRate);
			TotalExp += (int)(this.BattleEnemy.Exp * this._expRate);

            if (this.IsDropEnemy())
            {
                var dropItem = this.LottelyTreasureBox();
                if (dropItem != null)
                {
                    this.AddTreasureLog(dropItem);
                    this.OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.EnemyTreasure, dropItem.treasureColor));
                }
            }

            // 終了判定
            _finishedActionCount++;
			EventStatuses.Add(new QuestEventStatus(_elapseTime, this.PartyHp, _nowAction));
            if (this._dungeonMst.action_count <= this._finishedActionCount)
			{
				this._nowAction = ActionType.End;
				this.Result = QuestResult.Success;
				this.AddEndLog(Result);
				LocalNotificationService.cancelAll();
				return;
			}
			this.StartExploreAction();
        }
        else
        {
            // 次の行動者へ
            _turnActionCount++;
        }
	}



    /// <summary>
    /// ドロップ
    /// </summary>
    /// <returns>The drop event.</returns>
    bool IsDropEnemy()
    {
        // Above-base party Search raises the enemy's drop percent proportionally. For example,
        // base 10 and max 60 with 4 members totalling 140 gives 100/200 = 0.5, so DropRate 20
        // becomes 30, and a roll below 0.30 drops a box.
        int partySearch = this.PartyMembers.Sum(character => character.Search);

        int charaCount = this.PartyMembers.Count;
        DBRecord.mstChara mstChara = this.MstCharaRikako;
        int maxSearch = (mstChara.max_search - mstChara.search) * charaCount;
        int upSearch = partySearch - (mstChara.search * charaCount);
        int ea = BattleEnemy.DropRate; // ドロップ率

        float baitDropRate = ((float)upSearch / maxSearch + 1) * ea;    //ドロップ率算出

        var rand = this.GetRandomValue();

        if (rand < baitDropRate / 100) {
            return true;
        };

        return false;
    }

	bool CheckEnemyDrop()
	{
		return true;
	}

	/// <summary>
	/// Entry in the turn order. charIndex only matters when isPlayer is true.
	/// </summary>
	class BattleEntity
	{
		public bool isPlayer;
		public int charIndex;
		public int speed;
	}

	void InitBattleTurn()
	{
        // ターン開始, 行動順作成
        var bOrderEntities = new BattleEntity[PartyMembers.Count + 1];
        // One slot per member, then one for the enemy. OrderByDescending is stable, so on a speed
        // tie members keep their list order and the enemy acts after them.
        for (int index = 0; index < PartyMembers.Count + 1; index++)
        {
            var entity = new BattleEntity();
            if (index < PartyMembers.Count)
            {
                entity.isPlayer = true;
                entity.charIndex = index;
                entity.speed = PartyMembers[index].Speed;
            }
            else
            {
                entity.isPlayer = false;
                entity.speed = BattleEnemy.Speed;
            }
            bOrderEntities[index] = entity;
        }

        _battleOrder = bOrderEntities.OrderByDescending(entity => entity.speed).ToArray();
        _turnActionCount = 0;
	}

	void DoBattleTurnEnd() 
	{
        // ターン終了時のHP自動回復
        foreach (var chara in PartyMembers)
        {
            // Heals go into the shared pool, capped at PartyTotalHp, and only members with a
            // positive heal raise an event.
            int healValue = chara.CalcTurnHealValue();
            if (healValue > 0)
            {
			    PartyHp = Mathf.Min(healValue + PartyHp, PartyTotalHp);

                var args = new BattleEventArgs();
                args.SetPartyHeal(chara.Index, healValue);
			    OnBattleEvent(args);
            }
        }
	}

	void DoBattleAction()
	{
        // 誰の行動か
        var battleEntity = _battleOrder[_turnActionCount];
        if (battleEntity.isPlayer) {
            // 味方の行動
            var character = PartyMembers[battleEntity.charIndex];
            // The character's lottery depends on the enemy's current status and stop buffs. If
            // every weight is zero, Lottely returns null and the member does nothing.
            var attackAction = Lottely (character.GetAttackActionLots(BattleEnemy.StatusBuffEffects, BattleEnemy.StopBuffEffect));

            if (attackAction != null) {
                attackAction (character);
            }
        } else {
            // 敵の行動
            if (BattleEnemy.IsStop()) {
                return;
            }
            var attackAction = Lottely (BattleEnemy.AttackAcionLots);

            if (attackAction != null) {
                attackAction (BattleEnemy);
            }
        }
	}


	/// <summary>
	/// バトル効果を反映する
	/// </summary>
	/// <returns>The to enemy.</returns>
	/// <param name="totalDamage">Total damage.</param>
	bool DamageToEnemy(int totalDamage)
	{
		// For example, with HP 30 and damage 50, overkill is 20 and HP becomes 0. Returns whether
		// the enemy is down.
		int overkill = Math.Max(totalDamage - BattleEnemyHp, 0);

		BattleEnemyHp =
			BattleEnemyHp <= totalDamage ?
				0 : BattleEnemyHp - totalDamage;

		// 攻撃統計
		MaxDamage			 = Math.Max(MaxDamage, totalDamage);
		MaxOverkillDamage	 = Math.Max(MaxOverkillDamage, overkill);
		TotalOverkillDamage	+= overkill;

		bool isFinishBattle = BattleEnemyHp <= 0;

		return isFinishBattle;
	}

	#region 味方木
	void PlayerNormalAttackAction(Character character)
    {
		int damageWithfore = 0;
		int extraDamage = 0;
		bool isFinish = false;
		// A miss leaves the damage at 0, but an enemy counter buff still strikes back.
		if (Quest.IsHitAttack (character.Speed, this.BattleEnemy.Speed, this.GetRandomValue ())) {

			damageWithfore = this.CalcNormalAttackDamage (character, this.BattleEnemy);

			extraDamage = this.CalcExtraDamage (damageWithfore, character, this.BattleEnemy);
			int totalDamage = damageWithfore + extraDamage;

			isFinish = this.DamageToEnemy (totalDamage);
		}

        if (BattleEnemy.CounterBuffEffect != null)
        {
            this.EnemyCounterAttack(BattleEnemy, character);
        }

		var args = new BattleEventArgs();
 		args.SetEnemyDamage(character.Index, character.WeaponType, damageWithfore, extraDamage, isFinish, 0);
		OnBattleEvent(args);

		DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, attack enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damageWithfore, this.BattleEnemyHp));
	}

    void PlayerStrongAttackAction(Character character, int damageBuffRate, string skillName)
    {
        int damage = 0;
        bool isFinish = false;
        if (Quest.IsHitAttack(character.Speed, this.BattleEnemy.Speed, this.GetRandomValue()))
        {
            // damageBuffRate is a percent added to the damage rate. For example, 50 multiplies the
            // spread damage by 1.5 before other bonuses. Strong attacks get no extra damage.
            damage = CalcNormalAttackDamage(character, BattleEnemy, damageBuffRate);
			isFinish = this.DamageToEnemy(damage);
        }

        if (BattleEnemy.CounterBuffEffect != null)
        {
            this.EnemyCounterAttack(BattleEnemy, character);
        }

		var args = new BattleEventArgs();
        args.SetEnemyDamage(character.Index, character.WeaponType, damage, isFinish);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 強攻撃 enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damage, BattleEnemyHp));
    }

    void PlayerBeatAttackAction(Character character, int attackNum, int damageBuffRate, string skillName, bool isAbility)
    {
        int oneAttackDamage = 0;
        int[] damages = new int[attackNum];

        // The damage is rolled once and each hit is checked separately. For example, 8 hits of 40
        // with 6 landing deal 240.
        oneAttackDamage = CalcNormalAttackDamage(character, BattleEnemy, damageBuffRate);

        for (int i = 0; i < attackNum; i++)
        {
            if (IsHitAttack(character.Speed, BattleEnemy.Speed, GetRandomValue()))
            {
                damages[i] = oneAttackDamage;
            }
            else
            {
                damages[i] = 0;
            }
        }

        int damage = damages.Sum();

		bool isFinish = this.DamageToEnemy(damage);

        if (BattleEnemy.CounterBuffEffect != null)
        {
            this.EnemyCounterAttack(BattleEnemy, character);
        }

        var e2 = new BattleEventArgs();
        e2.SetEnemyDamage(character.Index, character.WeaponType, damage, damages, isFinish);
		OnBattleEvent(e2);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, isAbility)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 連続攻撃 enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damage, BattleEnemyHp));
    }

    void PlayerAbsorbAttackAction(Character character, float effectValue, string skillName, bool isAbility)
    {
        // 吸収攻撃
        int damage = 0;
        int extraDamage = 0;
        int restore = 0;
        bool isFinish = false;
        if (Quest.IsHitAttack(character.Speed, this.BattleEnemy.Speed, this.GetRandomValue()))
        {
            damage = CalcNormalAttackDamage(character, BattleEnemy);
            extraDamage = CalcExtraDamage(damage, character, BattleEnemy);
            int totalDamage = damage + extraDamage;
            isFinish = this.DamageToEnemy(totalDamage);
            // For example, a total of 200 with effectValue 50 restores floor(2 + 10) = 12, capped
            // at PartyTotalHp.
            restore = Mathf.FloorToInt(totalDamage * effectValue / 5000f + effectValue / 5f);

			PartyHp = Mathf.Min(PartyHp + restore, PartyTotalHp);
        }

        if (BattleEnemy.CounterBuffEffect != null)
        {
            this.EnemyCounterAttack(BattleEnemy, character);
        }

		var args = new BattleEventArgs();
		args.SetEnemyDamage(character.Index, character.WeaponType, damage, extraDamage, isFinish, restore);
		OnBattleEvent(args);
        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, isAbility)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 吸収攻撃 enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damage, BattleEnemyHp));
    }

    void PlayerWeaknessAttackAction(Character character, float effectValue, string skillName)
    {
        int damage = 0; 
        int extraDamage = 0;
        int backDamage = 0;
        bool isFinish = false;
        if (IsHitAttack(character.Speed, this.BattleEnemy.Speed, this.GetRandomValue()))
        {
            damage = CalcNormalAttackDamage(character, BattleEnemy);
            extraDamage = this.CalcExtraDamage(damage, character, this.BattleEnemy);
            int totalDamage = damage + extraDamage;

            isFinish = DamageToEnemy(totalDamage);
            // The recoil is totalDamage / effectValue × 2. For example, 120 with 60 gives 4, taken
            // through DealPartyDamage, so hardiness can still save the party.
            float backPower = (totalDamage / effectValue) * 2;
            backDamage = Mathf.FloorToInt(backPower);

            this.DealPartyDamage(backDamage);
        }

        if (BattleEnemy.CounterBuffEffect != null)
        {
            this.EnemyCounterAttack(BattleEnemy, character);
        }

		var args = new BattleEventArgs();
        args.SetEnemyDamage(character.Index, character.WeaponType, damage, extraDamage, isFinish, 0);
		OnBattleEvent(args);

        bool isLose = PartyHp <= 0;
        args = new BattleEventArgs();
        args.SetPartyDamage(character.Index, 6, backDamage, isLose, true);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, false)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 脱力 enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damage, BattleEnemyHp));
    }

    void PlayerHealAttackAction(Character character, int healRate, string skillName)
    {
        // Based on the caster's own Hp, not the pool. For example, Hp 300 at 20 gives 60.
        int value = Mathf.FloorToInt(character.Hp * (healRate / 100f));
        PartyHp = Mathf.Min(PartyHp + value, PartyTotalHp);

        var e = new BattleEventArgs();
        e.SetSkillHeal(character.Index, value);
		OnBattleEvent(e);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 回復 enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, 0, BattleEnemyHp));
    }

    void PlayerBuffAttackAction(Character character, int target, StatusUtility.StatusType statusType, BuffEffect buffEffect, string skillName)
    {
        // Any target value other than 1, 2 or 3 applies nothing, but the skill event and cut-in
        // are still raised.
        switch (target)
        {
        case 1: // 自身
            character.TakeBuff(statusType, buffEffect);
            break;
        case 2: // 味方全体
            foreach (var chara in PartyMembers)
            {
                chara.TakeBuff(statusType, buffEffect);
            }
            break;
        case 3: // 敵
            BattleEnemy.TakeBuff(statusType, buffEffect);
            break;
        }

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, ステータスバフ target={2} statusType={3} effectRate={4} effectTime={5} skillName={6}", DebugBattleTurn, character.Id, target, statusType, buffEffect.EffectRate, buffEffect.EffectTime, skillName));
    }

    void PlayerHateUpBuffAttackAction(Character character, int mstId, int effectRate, int effectTime, string skillName)
    {
        character.TakeHateBuff(mstId, effectRate / 100f, effectTime);

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, ヘイトバフ effectRate={2} effectTime={3} skillName={4}", DebugBattleTurn, character.Id, effectRate, effectTime, skillName));
    }

    void PlayerCounterBuffAttackAction(Character character, int mstId, int effectTime, string skillName)
    {
        character.TakeCounterBuff(mstId, effectTime);

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, カウンターバフ effectTime={2} skillName={3}", DebugBattleTurn, character.Id, effectTime, skillName));
    }

    void PlayerHealBuffAttackAction(Character character, int target, int mstId, int effectRate, int effectTime, string skillName)
    {
        // Only targets 1 and 2 apply the heal buff. Any other target applies nothing, but the
        // events are still raised.
        switch (target)
        {
        case 1: // 自身
            character.TakeHealBuff(mstId, effectRate / 100f, effectTime);
            break;
        case 2: // 味方全体
            foreach (var chara in PartyMembers)
            {
                chara.TakeHealBuff(mstId, effectRate / 100f, effectTime);
            }
            break;
        }

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 回復効果付与 effectRate={2} effectTime={3} skillName={4}", DebugBattleTurn, character.Id, effectRate, effectTime, skillName));
    }

    void PlayerStopAttackAction(Character character, int mstId, int effectTime, string skillName)
    {
        BattleEnemy.TakeStop(StatusUtility.EffectType.Ability, mstId, effectTime);

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 行動不可 effectTime={2} skillName={3}", DebugBattleTurn, character.Id, effectTime, skillName));
    }

    void PlayerDamageCutAttackAction(Character character, int cutCount, string skillName)
    {
        character.TakeDamageCutBuff(cutCount);

		var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
		OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, 完全ダメージカット付与 cutCount={2} skillName={3}", DebugBattleTurn, character.Id, cutCount, skillName));
    }

    void PlayerChargeAttackAction(Character character, int damageBuffRate, string skillName)
    {
        character.TakeChargeBuff(damageBuffRate);

        var args = new BattleEventArgs();
        args.SetSkillAction(character.Index);
        OnBattleEvent(args);

        OnQuestEffectEvent(new QuestEffectArgs(QuestEffectArgs.EffectType.SkillCutIn, new SkillCutIn.Args(character.Index, character.CharaInfoId, character.JobId, skillName, true)));
        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, ダメージアップ付与 damageBuffRate={2} skillName={3}", DebugBattleTurn, character.Id, damageBuffRate, skillName));
    }
    #endregion 味方木

    #region 敵木
    void EnemyNormalAttackAction(QuaviRex.DataModel.Master.Enemy enemy)
    {
        // The target is drawn by Hate weight. The counter is resolved before damage cuts. A
        // full-cut charge is used up even when the attack missed, and the iron-wall roll is made
        // only if no charge remains.
        var targetChara = this.LottelyCharacterByHate(this.PartyMembers);

		int damage = 0;
		if (IsHitAttack(enemy.Speed, targetChara.Speed, this.GetRandomValue()))
		{
			damage = this.CalcDefenceDamage(targetChara, enemy);
		}

        if (targetChara.CounterBuffEffect != null || (0 < targetChara.PermanenceCounterBuffEffect && targetChara.CheckEquipCounterAttack (GetRandomValue ())) )
        {
            this.PlayerCounterAttack(targetChara);
        }

		// 完全ダメージカット・鉄壁によるダメージ無効
        if (0 < targetChara.PerfectDamageCutCount)
        {
            damage = 0;
            targetChara.PerfectDamageCutCount--;
        }
		else if (0 < targetChara.PermanenceIronWallBuffEffect && targetChara.CheckEquipIronWall(GetRandomValue()))
		{
			damage = 0;
		}

        this.DealPartyDamage(damage);
        this.QuestReviewStatus.UpdateEnemyDamage(damage, PartyTotalHp);

        var isLose = PartyHp <= 0;

		var args = new BattleEventArgs();
 		args.SetPartyDamage(targetChara.Index, enemy.HitEffect, damage, isLose, true);
		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={2} attack chara_id={1}, damage={3}, PartyHp={4}", DebugBattleTurn, targetChara.Id, BattleEnemy.Id, damage, this.PartyHp));
    }

    void EnemyStrongAttackAction(QuaviRex.DataModel.Master.Enemy enemy, int damageBuffRate)
    {
        var targetChara = this.LottelyCharacterByHate(this.PartyMembers);

        int value = 0;
        if (IsHitAttack(enemy.Speed, targetChara.Speed, this.GetRandomValue()))
        {
            value = this.CalcDefenceDamage(targetChara, enemy, damageBuffRate);
        }

        if (targetChara.CounterBuffEffect != null || (0 < targetChara.PermanenceCounterBuffEffect && targetChara.CheckEquipCounterAttack (GetRandomValue ())))
        {
            this.PlayerCounterAttack(targetChara);
        }

		// 完全ダメージカット・鉄壁によるダメージ無効
        if (0 < targetChara.PerfectDamageCutCount)
        {
            value = 0;
            targetChara.PerfectDamageCutCount--;
        }
		else if (0 < targetChara.PermanenceIronWallBuffEffect && targetChara.CheckEquipIronWall(GetRandomValue()))
		{
			value = 0;
		}


        this.DealPartyDamage(value);
        this.QuestReviewStatus.UpdateEnemyDamage(value, PartyTotalHp);

        var isLose = PartyHp <= 0;
		var args = new BattleEventArgs();
		args.SetPartyDamage(targetChara.Index, enemy.HitEffect, value, isLose, true);
		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={2} StrongAttack chara_id={1}, damage={3}, PartyHp={4}", DebugBattleTurn, targetChara.Id, BattleEnemy.Id, value, this.PartyHp));
    }

    void EnemyAllAttackAction(QuaviRex.DataModel.Master.Enemy enemy, int damageBuffRate)
    {
        // Every member is rolled, countered and cut separately. The hits are then summed and dealt
        // to the pool in one DealPartyDamage call, so hardiness is checked once.
        int charaCount = this.PartyMembers.Count;
        var values = new int[charaCount];

        for (int index = 0 ; index < charaCount ; index++)
        {
            var targetChara = this.PartyMembers[index];
            int value = 0;
            if (IsHitAttack(enemy.Speed, targetChara.Speed, this.GetRandomValue()))
            {
                value = this.CalcDefenceDamage(targetChara, enemy, damageBuffRate);
            }

            if (targetChara.CounterBuffEffect != null || (0 < targetChara.PermanenceCounterBuffEffect && targetChara.CheckEquipCounterAttack (GetRandomValue ())))
            {
                this.PlayerCounterAttack(targetChara);
            }

			// 完全ダメージカット・鉄壁によるダメージ無効
			if (0 < targetChara.PerfectDamageCutCount)
			{
				value = 0;
				targetChara.PerfectDamageCutCount--;
			}
			else if (0 < targetChara.PermanenceIronWallBuffEffect && targetChara.CheckEquipIronWall (GetRandomValue()))
			{
				value = 0;

			}

            values[index] = value;
            DebugBattleLog.Add(string.Format("turn={0}, enemy={2} AllAttack chara_id={1}, damage={3}, hp={4}", DebugBattleTurn, targetChara.Id, BattleEnemy.Id, value, this.PartyHp));
        }

        int totalDamage = values.Sum();

        this.DealPartyDamage(totalDamage);

        var isLose = PartyHp <= 0;

		var args = new BattleEventArgs();
		args.SetPartyDamage(0, enemy.HitEffect, totalDamage, values, true, isLose);
		OnBattleEvent(args);
    }

    void EnemyBeatAttackAction(QuaviRex.DataModel.Master.Enemy enemy, int attackNum, int damageBuffRate)
    {
        var targetChara = this.LottelyCharacterByHate(this.PartyMembers);

        // One damage roll for every hit of the string. A single full-cut charge, or one iron-wall
        // roll, cancels all hits at once.
        int oneAttackDamage = this.CalcDefenceDamage(targetChara, enemy, damageBuffRate);
        var values = new int[attackNum];

        for (int index = 0 ; index < attackNum ; index++)
        {
            if (IsHitAttack(enemy.Speed, targetChara.Speed, this.GetRandomValue()))
            {
                values[index] = oneAttackDamage;
            }
            else
            {
                values[index] = 0;
            }
        }

        if (targetChara.CounterBuffEffect != null || (0 < targetChara.PermanenceCounterBuffEffect && targetChara.CheckEquipCounterAttack (GetRandomValue ())))
        {
            this.PlayerCounterAttack(targetChara);
        }

        // 完全ダメージカット・鉄壁によるダメージ無効
        if (0 < targetChara.PerfectDamageCutCount)
        {
			for (int i = 0 ; i < values.Length ; i++)
			{
				values[i] = 0;
			}

            --targetChara.PerfectDamageCutCount;
        }
        else if (0 < targetChara.PermanenceIronWallBuffEffect && targetChara.CheckEquipIronWall(GetRandomValue()))
        {
			for (int i = 0; i < values.Length ; i++)
			{
				values[i] = 0;
			}
        }

        var sumDamage = values.Sum();

        this.DealPartyDamage(sumDamage);
        this.QuestReviewStatus.UpdateEnemyDamage(sumDamage, PartyTotalHp);

        var isLose = PartyHp <= 0;

		var args = new BattleEventArgs();
		args.SetPartyDamage(targetChara.Index, enemy.HitEffect, sumDamage, values, false, isLose);
        OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={2} BeatAttack chara_id={1}, damage={3}, PartyHp={4}", DebugBattleTurn, targetChara.Id, BattleEnemy.Id, sumDamage, this.PartyHp));
    }

    void EnemyBuffAttackAction(QuaviRex.DataModel.Master.Enemy enemy, int target, StatusUtility.StatusType statusType, BuffEffect buffEffect)
    {
		// Target 1 is one member chosen by Hate, 2 is every member, and 3 is the enemy itself.
		// damageCharacterIndex stays 0 unless target is 1.
		int damageCharacterIndex = 0;
        switch (target)
        {
        case 1:
            Character chara = this.LottelyCharacterByHate(this.PartyMembers);
            chara.TakeBuff(statusType, buffEffect);
			damageCharacterIndex = chara.Index;
            break;
        case 2:
            foreach (var character in this.PartyMembers)
            {
                character.TakeBuff(statusType, buffEffect);
            }
            break;
        case 3:
            enemy.TakeBuff(statusType, buffEffect);
            break;
        }

        var isLose = PartyHp <= 0;

		var args = new BattleEventArgs();
        switch (target)
		{
			case 1: // 味方単体
				args.SetPartyDamage(damageCharacterIndex, enemy.HitEffect, 0, isLose, false);
				OnBattleEvent(args);
				break;
			case 2: // 味方全体
				foreach (var character in this.PartyMembers)
				{
					args.SetPartyDamage(character.Index, enemy.HitEffect, 0, isLose, false);
					OnBattleEvent(args);
				}
				break;
			case 3: // 敵自身
				args.SetEnemySkillAction();
				OnBattleEvent(args);
				break;
		}

		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={2} ステータスバフ target={3} chara_id={1} statusType={4} effectRate={5} effectTime={6}", DebugBattleTurn, damageCharacterIndex, BattleEnemy.Id, target, statusType, buffEffect.EffectRate, buffEffect.EffectTime));
    }

    void EnemyCounterAttackAction(QuaviRex.DataModel.Master.Enemy enemy, int effectTime)
    {
        // The skill's value_min_1 arrives here as the counter buff's effect time.
        enemy.TakeCounterBuff(effectTime);

		var args = new BattleEventArgs();
		args.SetEnemySkillAction();
		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={1} 反撃 effectTime={2}", DebugBattleTurn, BattleEnemy.Id, effectTime));
    }

    void PlayerCounterAttack(Character character)
    {
        // Resolves like a normal attack with extra damage. It does not trigger an enemy counter,
        // so counters don't chain.
        int damage = 0;
		int extraDamage = 0;

		bool isFinish = false;
        if (IsHitAttack(character.Speed, this.BattleEnemy.Speed, this.GetRandomValue()))
        {
			damage = this.CalcNormalAttackDamage(character, this.BattleEnemy);
			extraDamage = this.CalcExtraDamage(damage, character, this.BattleEnemy);
			int totalDamage = damage + extraDamage;

            isFinish = this.DamageToEnemy(totalDamage);
        }

		var args = new BattleEventArgs();
        args.SetEnemyDamage(character.Index, character.WeaponType, damage, extraDamage, isFinish, 0);
		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, chara_id={1}, attack enemy={2}, damage={3}, hp={4}", DebugBattleTurn, character.Id, BattleEnemy.Id, damage, this.BattleEnemyHp));
    }

    void EnemyCounterAttack(QuaviRex.DataModel.Master.Enemy enemy, Character defChara)
    {
        // The enemy's counter cannot itself be countered, but full cut and iron wall still apply.
        int value = 0;
        if (IsHitAttack(enemy.Speed, defChara.Speed, this.GetRandomValue()))
        {
            value = this.CalcDefenceDamage(defChara, enemy);
        }

		if (0 < defChara.PerfectDamageCutCount)
		{
			value = 0;
			defChara.PerfectDamageCutCount--;

		}
		else if (0f < defChara.PermanenceIronWallBuffEffect && defChara.CheckEquipIronWall(GetRandomValue()))
		{
			value = 0;

		}
        this.DealPartyDamage(value);
        this.QuestReviewStatus.UpdateEnemyDamage(value, PartyTotalHp);

        bool isLose = PartyHp <= 0;

		var args = new BattleEventArgs();
		args.SetPartyDamage(defChara.Index, enemy.HitEffect, value, isLose, true);
		OnBattleEvent(args);

        DebugBattleLog.Add(string.Format("turn={0}, enemy={2} CounterAttack chara_id={1}, damage={3}, PartyHp={4}", DebugBattleTurn, defChara.Id, BattleEnemy.Id, value, this.PartyHp));
    }
    #endregion 敵木
    Character LottelyCharacterByHate(IEnumerable<Character> partyMembers)
    {
        // Each member's Hate is its lottery weight, so raising Hate draws enemy attacks onto that
        // member.
        var dict = partyMembers.ToDictionary<Character, Character, int>(
                                    character => character,
                                    character => character.Hate);

		var ret = this.Lottely(dict);
		return ret;
    }

    public static bool IsHitAttack(int atkSpeed, int defSpeed, float rand)
    {
        // The value held in avoidRate works out to 1 + (atkSpeed - defSpeed - 100) / 1575, clamped
        // to [0.5, 0.95], and the attack lands when rand is at or below it. For example, 200 vs
        // 100 gives 1.0, clamped to 0.95, and 100 vs 300 gives about 0.81.
        float avoidRate = 1f - ((atkSpeed - defSpeed - 100) / 3500f / 0.45f * -1f);
        if (avoidRate > 0.95f)
        {
            avoidRate = 0.95f;
        }
        else if (avoidRate < 0.5f)
        {
            avoidRate = 0.5f;
        }

        if (avoidRate < rand) 
        {
            //miss
            return false;
        }

        return true;
    }

    int CalcNormalAttackDamage(Character attackChara, QuaviRex.DataModel.Master.Enemy battleEnemy, int damageBuffRate = 0)
    {
        float totalDamage;
        // Base = attack minus half defence, spread by ±15% from the roll, then scaled by the
        // summed percent bonuses, floored at 1. For example, 200 vs 100 defence with a roll of 0.5
        // gives 150, and 20 percent makes it 180.
        float atk = attackChara.Attack;
        float def = battleEnemy.Defence / 2f;
        float baseDamage = atk - def;

        float ranNum = GetRandomValue();
        float ranDec = baseDamage * (1 + (ranNum - 0.5f) * 0.3f);
        float damageRate;
        float vlm;

        damageRate = damageBuffRate;
        // A missing key leaves vlm at 0 through TryGetValue's out default, so missing entries add
        // no bonus.
        attackChara.SpecialAttackEnemy.TryGetValue(battleEnemy.Id, out vlm);
        damageRate += vlm;
        attackChara.SpecialAttackTribe.TryGetValue(battleEnemy.Tribe, out vlm);
        damageRate += vlm;
        damageRate += attackChara.ChargeDamageBuffRate;

        ranDec *= 1 + (damageRate / 100);
        ranDec = Mathf.Max(ranDec, 1);

        totalDamage = ranDec;

        return Mathf.FloorToInt(totalDamage);
    }

    int CalcDefenceDamage(Character defChara, QuaviRex.DataModel.Master.Enemy battleEnemy, int damageBuffRate = 0)
    {
        float totalDamage;
        // Mirror of CalcNormalAttackDamage for enemy hits. The defender's DamageCutRate is
        // subtracted from the percent total, and the result is still at least 1.
        float atk = battleEnemy.Attack;
        float def = defChara.Defence / 2f;
        float baseDamage = atk - def;

        float ranNum = GetRandomValue();
        float ranDec = baseDamage * (1 + (ranNum - 0.5f) * 0.3f);
        float damageRate;
        float val;

        damageRate = damageBuffRate;
        defChara.SpecialDefenceEnemy.TryGetValue(battleEnemy.Id, out val);
        damageRate += val;
        defChara.SpecialDefenceTribe.TryGetValue(battleEnemy.Tribe, out val);
        damageRate += val;
        damageRate -= defChara.DamageCutRate;

        ranDec *= 1 + (damageRate / 100);
        ranDec = Mathf.Max(ranDec, 1);

        totalDamage = ranDec;

        return Mathf.FloorToInt(totalDamage);
    }

    int CalcExtraDamage(int damage, Character character, QuaviRex.DataModel.Master.Enemy enemy)
    {
        if (!character.ExtraDamage.Any())
        {
            return 0;
        }

		float weight;
		// The trigger chance is 10 percent plus the character's weight for the enemy's tribe. For
		// example, a weight of 15 means a roll of 0.25 or less succeeds.
		character.ExtraDamageWeight.TryGetValue(enemy.Tribe, out weight);

        float ran = GetRandomValue();
        double baseProb = (10d + weight) / 100d;
        if (baseProb < ran)
        {
            // miss
            return 0;
        }

        // Only the first ExtraDamage entry is used. For example, damage 180 with value 100 gives
        // 18 + 20 = 38, and if the tribe differs it becomes floor(9.5) = 9.
        var extraDamage = character.ExtraDamage.FirstOrDefault();
        int tribe = extraDamage.Key;
        float value = extraDamage.Value;
        float extraDamage_ = damage * value / 1000 + value / 5;

        // 種族が一致しない場合は1/4
        if (enemy.Tribe != tribe)
        {
            extraDamage_ = extraDamage_ / 4;
        }

        return Mathf.FloorToInt(extraDamage_);
    }
}
