/*
 * Scene-persistent singleton that holds session-wide selections such as world, dungeon, quest tab
 * and story type, and exposes the mock user data tables through static properties that read
 * Instance. On Awake it creates the mock data and restores the past-quest list from JSON in
 * PlayerPrefs; once master data is loaded, it drops stored quests whose dungeon is missing from
 * the master table. AddPastQuest keeps only the latest two entries and rewrites the PlayerPrefs
 * key on every call. SetupUnlockedDungeon moves the selection to the dungeon that a given dungeon
 * unlocks.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using QuaviRex;
using QuaviRex.DataModel.User;

public class GameDataManager : SingletonMono<GameDataManager>
{

	private UserDataMock _userData;

	protected GameDataManager()
	{

	}

	public string PlayerName { get; set; }

	public int[] PartyCharacterIds { get; set; }

	/// <summary>
	/// These static accessors work only after Awake has created _userData.
	/// </summary>
	public static Dictionary<long, Player> Players {
		get { return Instance._userData.Players; }
	}

	public static Dictionary<long, Party> Parties {
		get { return Instance._userData.Parties; }
	}

	public static Dictionary<long, Chara> Charas {
		get { return Instance._userData.Charas; }
	}

	public static Dictionary<long, Dungeon> Dungeons {
		get { return Instance._userData.Dungeons; }
	}

	public static Dictionary<long, LatestDungeon> LatestDungeons {
		get { return Instance._userData.LatestDungeons; }
	}

	/// <summary>
	/// エリア選択での選択ワールドID
	/// </summary>
	/// <value>エリア選択での選択ワールドID</value>
	public int AreaSelectedWorldId { get; set; }

	/// <summary>
	/// クエスト表示で選択中のダンジョンID
	/// </summary>
	/// <value>クエスト表示で選択中のダンジョンID</value>
	public int SelectedDungeonId { get; set; }

	/// <summary>
	/// クエスト結果データ
	/// </summary>
	public QuestResultData QuestResultData {
		get;
		set;
	}

	/// <summary>
	/// 過去一つの探索の結果リスト
	/// </summary>
	public List<NormalQuestData> NormalPastQuests {
		get;
		private set;
	}

	/// <summary>
	/// 最後に表示されていたクエストのタブ。
	/// </summary>
	public AreaSelectTabControl.selectTab QuestTab {
		get;
		set;
	}

	/// <summary>
	/// ストーリー表示の種類
	/// </summary>
	public TalkControl.StoryType StoryType {
		get;
		set;
	}

	/// <summary>
	/// ストーリーダンジョンの戦闘に遷移する際のダンジョンID
	/// </summary>
	public int StoryQuestDungeonId {
		get;
		set;
	}

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		//仮データ用
		_userData = new UserDataMock();

		NormalPastQuests = new List<NormalQuestData>();
		LoadPastQuestFromPlayerPrefs();
	}

	/// <summary>
	/// 過去の探索結果リストをPlayerPrefsから読み込み
	/// </summary>
	private void LoadPastQuestFromPlayerPrefs()
	{
		string pastJsonList = PlayerPrefs.GetString(PlayerPrefsUtility.PLAYER_PREFS_PAST_NORMAL_LIST, string.Empty);
		List<NormalQuestData> normalPastQuests = null;

		try {
			// On malformed JSON the stored key is deleted so the next launch starts empty; the
			// list stays null here and is replaced by an empty one below.
			normalPastQuests = LitJson.JsonMapper.ToObject<List<NormalQuestData>>(pastJsonList);
		} catch (JsonException) {
			PlayerPrefs.DeleteKey(PlayerPrefsUtility.PLAYER_PREFS_PAST_NORMAL_LIST);
		}

		if (normalPastQuests == null) {
			normalPastQuests = new List<NormalQuestData>();
		}

		//まだWebApiのレスポンスが帰ってきていない場合
		if (WebApi.GI().masterDataTable == null) {
			// Without master data no dungeon can be checked, so every restored quest is kept.
			NormalPastQuests.AddRange(normalPastQuests);
			return;
		}


		foreach (NormalQuestData qestData in normalPastQuests) {

			DBRecord.mstDungeon mstDungeon = WebApiUtility.getMstDungeon(qestData.trn_user_dungeon.dungeon_info_id);
			if (mstDungeon != null) {
				//DBからマスターが取れていなかったら
				//消えたダンジョンなので過去スキップ結果に入れない
				NormalPastQuests.Add(qestData);
			} 
		}
	}

	/// <summary>
	/// 過去の探索結果を追加する
	/// </summary>
	public static void AddPastQuest(NormalQuestData questData)
	{
		List<NormalQuestData> normals = SingletonMono<GameDataManager>.Instance.NormalPastQuests;
		normals.Add(questData);

		//過去探索リストの上限超えたら削除
		if (2 < normals.Count) {
			// Example: with three entries, RemoveRange(0, 1) drops the oldest and keeps the two
			// most recent.
			normals.RemoveRange(0, normals.Count - 2);
		}

		//過去探索リストの保存
		string listJson = LitJson.JsonMapper.ToJson(normals);
		PlayerPrefs.SetString(PlayerPrefsUtility.PLAYER_PREFS_PAST_NORMAL_LIST, listJson);
		// Save writes to disk immediately instead of waiting for application exit.
		PlayerPrefs.Save();
	}


	/// <summary>
	/// ダンジョンID指定の future or next の設定
	/// </summary>
	public static void SetupUnlockedDungeon(int mstDungeonId)
	{

		// Finds the first master dungeon whose unlock requirement is the given id, in table order.
		DBRecord.mstDungeon mstDungeon = WebApi.GI().masterDataTable.mst_dungeon.FirstOrDefault(dungeon => dungeon.unlock_dungeon == mstDungeonId);

		if (mstDungeon != null) {
			DBRecord.trnUserDungeon trnUserDungeon = mstDungeon != null ? WebApiUtility.getTrnUserDungeon(mstDungeon.id) : null;
			// The selection changes only if the player has a record for that dungeon; otherwise it
			// is left as it was.
			if (trnUserDungeon != null) {
				SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId = mstDungeon.world_info_id;
				SingletonMono<GameDataManager>.Instance.SelectedDungeonId = mstDungeon.id;
			}
		} 
	}

	/// <summary>
	/// Start.
	/// </summary>
	void Start()
	{
	}
}
