/*
 * Wraps one decoded response table and exposes the player's records from its named sub-tables.
 * Four properties each turn one sub-table into a single record object. The rest turn a sub-table
 * of entries into a Dictionary keyed by each entry's key parsed as a long, and each paired get
 * method looks one id up in that dictionary. Nothing is cached: every property read and every
 * lookup re-reads json_ and builds fresh record objects through Record's reflection helpers. A
 * non-null table must therefore be passed to the constructor before any member is used.
 */
namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// プレイヤーデータテーブルクラスです。
	/// </summary>
	public sealed class PlayerDataTable : Record {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// プレイヤーデータテーブルのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public PlayerDataTable(System.Collections.Hashtable json) {
			// Only the reference is kept, and every member reads it at call time, so later changes
			// to this Hashtable show up on the next access.
			json_ = json;
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// プレイヤーデータを取得します。
		/// </summary>
		/// <value>プレイヤーデータ</value>
		public PlayerData playerData {
			get {
				// Builds a PlayerData from the "PlayerDatas" sub-table through its Hashtable
				// constructor; each read yields a new instance, so two reads are never the same
				// reference.
				return getSimpleRecordElement<PlayerData>(json_, "PlayerDatas");
			}
		}

		/// <summary>
		/// ソーシャルデータを取得します。
		/// </summary>
		/// <value>ソーシャルデータ</value>
		public SocialData socialData {
			get {
				// Nothing here checks that "SocialDatas" exists; whatever the element lookup
				// returns is handed straight to the SocialData constructor.
				return getSimpleRecordElement<SocialData>(json_, "SocialDatas");
			}
		}

		/// <summary>
		/// 記録データを取得します。
		/// </summary>
		/// <value>記録データ</value>
		public RecordData recordData {
			get {
				// Same single-record path as playerData, for the "RecordDatas" key.
				return getSimpleRecordElement<RecordData>(json_, "RecordDatas");
			}
		}

		/// <summary>
		/// 逆リストデータを取得します。
		/// </summary>
		/// <value>逆リストデータ</value>
		public ReverseData reverseData {
			get {
				// Same single-record path, for "ReverseDatas"; a caller reading several fields
				// should keep the returned object rather than re-reading this property.
				return getSimpleRecordElement<ReverseData>(json_, "ReverseDatas");
			}
		}

		/// <summary>
		/// キャンペーンコードデータの辞書を取得します。
		/// </summary>
		/// <value>キャンペーンコードデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, CampaignCodeData> campaignCodeDatas {
			get {
				// Each entry of "CampaignCodeDatas" becomes a CampaignCodeData keyed by its table
				// key parsed as a long, so key "12" maps to 12. A missing table throws, while a
				// value stored as an empty list yields an empty dictionary.
				return getSimpleRecordElements<CampaignCodeData>(json_, "CampaignCodeDatas");
			}
		} // campaignCodeDatas

		/// <summary>
		/// キャンペーンコードデータを取得します。
		/// </summary>
		/// <param name="index">キャンペーンコードデータインデックス</param>
		/// <value>キャンペーンコードデータ</value>
		public CampaignCodeData getCampaignCodeData(long index) {
			// Rebuilds the whole dictionary on every call, so looking up many ids in a loop
			// constructs every record each time; reading campaignCodeDatas once and reusing it
			// avoids that.
			System.Collections.Generic.Dictionary<long, CampaignCodeData> dictionary = this.campaignCodeDatas;
			// An absent id returns null instead of throwing, so callers must null-check the
			// result.
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// キャラクターデータの辞書を取得します。
		/// </summary>
		/// <value>キャラクターデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, CharaData> charaDatas {
			get {
				// Builds all character records from "CharaDatas"; the dictionary is filled in
				// Hashtable enumeration order, which is not tied to id order.
				return getSimpleRecordElements<CharaData>(json_, "CharaDatas");
			}
		} // charaDatas

		/// <summary>
		/// キャラクターデータを取得します。
		/// </summary>
		/// <param name="index">キャラクターデータインデックス</param>
		/// <value>キャラクターデータ</value>
		public CharaData getCharaData(long index) {
			// Same rebuild-then-look-up pattern as getCampaignCodeData.
			System.Collections.Generic.Dictionary<long, CharaData> dictionary = this.charaDatas;
			// The ContainsKey check turns a missing id into null rather than a
			// KeyNotFoundException.
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ダミーデータの辞書を取得します。
		/// </summary>
		/// <value>ダミーデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, DmyData> dmyDatas {
			get {
				// "DmyDatas" entries are parsed the same way, and every access reconstructs each
				// DmyData.
				return getSimpleRecordElements<DmyData>(json_, "DmyDatas");
			}
		} // dmyDatas

		/// <summary>
		/// ダミーデータを取得します。
		/// </summary>
		/// <param name="index">ダミーデータインデックス</param>
		/// <value>ダミーデータ</value>
		public DmyData getDmyData(long index) {
			// Null when the id is absent; the full dmyDatas dictionary is built first.
			System.Collections.Generic.Dictionary<long, DmyData> dictionary = this.dmyDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ダンジョンクリアデータの辞書を取得します。
		/// </summary>
		/// <value>ダンジョンクリアデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, DungeonClearData> dungeonClearDatas {
			get {
				// Dungeon clear records from "DungeonClearDatas"; two keys that parse to the same
				// long, such as "7" and "07", make the build throw.
				return getSimpleRecordElements<DungeonClearData>(json_, "DungeonClearDatas");
			}
		} // dungeonClearDatas

		/// <summary>
		/// ダンジョンクリアデータを取得します。
		/// </summary>
		/// <param name="index">ダンジョンクリアデータインデックス</param>
		/// <value>ダンジョンクリアデータ</value>
		public DungeonClearData getDungeonClearData(long index) {
			// Lookup by id in a freshly built dungeonClearDatas dictionary; null when missing.
			System.Collections.Generic.Dictionary<long, DungeonClearData> dictionary = this.dungeonClearDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ダンジョンデータの辞書を取得します。
		/// </summary>
		/// <value>ダンジョンデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, DungeonData> dungeonDatas {
			get {
				// Entries of "DungeonDatas", keyed by their parsed keys.
				return getSimpleRecordElements<DungeonData>(json_, "DungeonDatas");
			}
		} // dungeonDatas

		/// <summary>
		/// ダンジョンデータを取得します。
		/// </summary>
		/// <param name="index">ダンジョンデータインデックス</param>
		/// <value>ダンジョンデータ</value>
		public DungeonData getDungeonData(long index) {
			// Null for an id not present in the "DungeonDatas" table.
			System.Collections.Generic.Dictionary<long, DungeonData> dictionary = this.dungeonDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// 装備データの辞書を取得します。
		/// </summary>
		/// <value>装備データの辞書</value>
		public System.Collections.Generic.Dictionary<long, EquipData> equipDatas {
			get {
				// "EquipDatas" entries; a non-numeric key makes the whole property throw rather
				// than skipping that entry.
				return getSimpleRecordElements<EquipData>(json_, "EquipDatas");
			}
		} // equipDatas

		/// <summary>
		/// 装備データを取得します。
		/// </summary>
		/// <param name="index">装備データインデックス</param>
		/// <value>装備データ</value>
		public EquipData getEquipData(long index) {
			// Builds all equip records, then returns the one at index or null.
			System.Collections.Generic.Dictionary<long, EquipData> dictionary = this.equipDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// フィードデータの辞書を取得します。
		/// </summary>
		/// <value>フィードデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, FeedData> feedDatas {
			get {
				// "FeedDatas" entries, reconstructed on every access.
				return getSimpleRecordElements<FeedData>(json_, "FeedDatas");
			}
		} // feedDatas

		/// <summary>
		/// フィードデータを取得します。
		/// </summary>
		/// <param name="index">フィードデータインデックス</param>
		/// <value>フィードデータ</value>
		public FeedData getFeedData(long index) {
			// Null when index is not a key of the feed table.
			System.Collections.Generic.Dictionary<long, FeedData> dictionary = this.feedDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// フレンドデータの辞書を取得します。
		/// </summary>
		/// <value>フレンドデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, FriendData> friendDatas {
			get {
				// "FriendDatas" entries; if this sub-table is a non-empty list rather than a
				// table, the cast error from the helper is rethrown.
				return getSimpleRecordElements<FriendData>(json_, "FriendDatas");
			}
		} // friendDatas

		/// <summary>
		/// フレンドデータを取得します。
		/// </summary>
		/// <param name="index">フレンドデータインデックス</param>
		/// <value>フレンドデータ</value>
		public FriendData getFriendData(long index) {
			// Returns the friend record for index, or null.
			System.Collections.Generic.Dictionary<long, FriendData> dictionary = this.friendDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ガチャデータの辞書を取得します。
		/// </summary>
		/// <value>ガチャデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, GachaData> gachaDatas {
			get {
				// "GachaDatas" entries keyed by parsed id.
				return getSimpleRecordElements<GachaData>(json_, "GachaDatas");
			}
		} // gachaDatas

		/// <summary>
		/// ガチャデータを取得します。
		/// </summary>
		/// <param name="index">ガチャデータインデックス</param>
		/// <value>ガチャデータ</value>
		public GachaData getGachaData(long index) {
			// Same rebuild-then-look-up pattern; null for an unknown id.
			System.Collections.Generic.Dictionary<long, GachaData> dictionary = this.gachaDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// アイテムデータの辞書を取得します。
		/// </summary>
		/// <value>アイテムデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, ItemData> itemDatas {
			get {
				// "ItemDatas" entries keyed by parsed id.
				return getSimpleRecordElements<ItemData>(json_, "ItemDatas");
			}
		} // itemDatas

		/// <summary>
		/// アイテムデータを取得します。
		/// </summary>
		/// <param name="index">アイテムデータインデックス</param>
		/// <value>アイテムデータ</value>
		public ItemData getItemData(long index) {
			// Null when the item id is absent; every item record is built before the check.
			System.Collections.Generic.Dictionary<long, ItemData> dictionary = this.itemDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// 職業データの辞書を取得します。
		/// </summary>
		/// <value>職業データの辞書</value>
		public System.Collections.Generic.Dictionary<long, JobData> jobDatas {
			get {
				// "JobDatas" entries keyed by parsed id.
				return getSimpleRecordElements<JobData>(json_, "JobDatas");
			}
		} // jobDatas

		/// <summary>
		/// 職業データを取得します。
		/// </summary>
		/// <param name="index">職業データインデックス</param>
		/// <value>職業データ</value>
		public JobData getJobData(long index) {
			// Null when the job id is absent.
			System.Collections.Generic.Dictionary<long, JobData> dictionary = this.jobDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// 最新ダンジョンデータの辞書を取得します。
		/// </summary>
		/// <value>最新ダンジョンデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, LatestDungeonData> latestDungeonDatas {
			get {
				// "LatestDungeonDatas" entries keyed by parsed id.
				return getSimpleRecordElements<LatestDungeonData>(json_, "LatestDungeonDatas");
			}
		} // latestDungeonDatas

		/// <summary>
		/// 最新ダンジョンデータを取得します。
		/// </summary>
		/// <param name="index">最新ダンジョンデータインデックス</param>
		/// <value>最新ダンジョンデータ</value>
		public LatestDungeonData getLatestDungeonData(long index) {
			// Null when absent; builds every latest-dungeon record first.
			System.Collections.Generic.Dictionary<long, LatestDungeonData> dictionary = this.latestDungeonDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ミッションデータの辞書を取得します。
		/// </summary>
		/// <value>ミッションデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, MissionData> missionDatas {
			get {
				// "MissionDatas" entries keyed by parsed id.
				return getSimpleRecordElements<MissionData>(json_, "MissionDatas");
			}
		} // missionDatas

		/// <summary>
		/// ミッションデータを取得します。
		/// </summary>
		/// <param name="index">ミッションデータインデックス</param>
		/// <value>ミッションデータ</value>
		public MissionData getMissionData(long index) {
			// Null for an unknown mission id.
			System.Collections.Generic.Dictionary<long, MissionData> dictionary = this.missionDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// お知らせデータの辞書を取得します。
		/// </summary>
		/// <value>お知らせデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, NoticeData> noticeDatas {
			get {
				// "NoticeDatas" entries; an empty list in the response gives an empty dictionary,
				// not an error.
				return getSimpleRecordElements<NoticeData>(json_, "NoticeDatas");
			}
		} // noticeDatas

		/// <summary>
		/// お知らせデータを取得します。
		/// </summary>
		/// <param name="index">お知らせデータインデックス</param>
		/// <value>お知らせデータ</value>
		public NoticeData getNoticeData(long index) {
			// Null for an unknown notice id.
			System.Collections.Generic.Dictionary<long, NoticeData> dictionary = this.noticeDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// パーティデータの辞書を取得します。
		/// </summary>
		/// <value>パーティデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, PartyData> partyDatas {
			get {
				// "PartyDatas" entries keyed by parsed id.
				return getSimpleRecordElements<PartyData>(json_, "PartyDatas");
			}
		} // partyDatas

		/// <summary>
		/// パーティデータを取得します。
		/// </summary>
		/// <param name="index">パーティデータインデックス</param>
		/// <value>パーティデータ</value>
		public PartyData getPartyData(long index) {
			// Null for an unknown party id; the returned object is a new instance each call.
			System.Collections.Generic.Dictionary<long, PartyData> dictionary = this.partyDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// プレゼントデータの辞書を取得します。
		/// </summary>
		/// <value>プレゼントデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, PresentData> presentDatas {
			get {
				// "PresentDatas" entries keyed by parsed id.
				return getSimpleRecordElements<PresentData>(json_, "PresentDatas");
			}
		} // presentDatas

		/// <summary>
		/// プレゼントデータを取得します。
		/// </summary>
		/// <param name="index">プレゼントデータインデックス</param>
		/// <value>プレゼントデータ</value>
		public PresentData getPresentData(long index) {
			// Null for an unknown present id.
			System.Collections.Generic.Dictionary<long, PresentData> dictionary = this.presentDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// 宝箱データの辞書を取得します。
		/// </summary>
		/// <value>宝箱データの辞書</value>
		public System.Collections.Generic.Dictionary<long, TreasureBoxData> treasureBoxDatas {
			get {
				// "TreasureBoxDatas" entries keyed by parsed id.
				return getSimpleRecordElements<TreasureBoxData>(json_, "TreasureBoxDatas");
			}
		} // treasureBoxDatas

		/// <summary>
		/// 宝箱データを取得します。
		/// </summary>
		/// <param name="index">宝箱データインデックス</param>
		/// <value>宝箱データ</value>
		public TreasureBoxData getTreasureBoxData(long index) {
			// Null for an unknown treasure box id.
			System.Collections.Generic.Dictionary<long, TreasureBoxData> dictionary = this.treasureBoxDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// チュートリアル進行データの辞書を取得します。
		/// </summary>
		/// <value>チュートリアル進行データの辞書</value>
		public System.Collections.Generic.Dictionary<long, TutorialProgressData> tutorialProgressDatas {
			get {
				// "TutorialProgressDatas" entries keyed by parsed id.
				return getSimpleRecordElements<TutorialProgressData>(json_, "TutorialProgressDatas");
			}
		} // tutorialProgressDatas

		/// <summary>
		/// チュートリアル進行データを取得します。
		/// </summary>
		/// <param name="index">チュートリアル進行データインデックス</param>
		/// <value>チュートリアル進行データ</value>
		public TutorialProgressData getTutorialProgressData(long index) {
			// Null for an unknown tutorial progress id.
			System.Collections.Generic.Dictionary<long, TutorialProgressData> dictionary = this.tutorialProgressDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		/// <summary>
		/// ワールドデータの辞書を取得します。
		/// </summary>
		/// <value>ワールドデータの辞書</value>
		public System.Collections.Generic.Dictionary<long, WorldData> worldDatas {
			get {
				// "WorldDatas" entries keyed by parsed id; a missing "WorldDatas" key throws a
				// SystemException naming the key.
				return getSimpleRecordElements<WorldData>(json_, "WorldDatas");
			}
		} // worldDatas

		/// <summary>
		/// ワールドデータを取得します。
		/// </summary>
		/// <param name="index">ワールドデータインデックス</param>
		/// <value>ワールドデータ</value>
		public WorldData getWorldData(long index) {
			// Null for an unknown world id, after building all world records.
			System.Collections.Generic.Dictionary<long, WorldData> dictionary = this.worldDatas;
			return dictionary.ContainsKey(index) ? dictionary[index] : null;
		}

		// =============================================================================
		// PRIVATE 変数
		// =============================================================================

		/// <summary>
		/// JSON です。
		/// </summary>
		private System.Collections.Hashtable json_ = null;

	} // class PlayerDataTable

	// ---------------------------------------------------------------------

} // namespace DBRecord
