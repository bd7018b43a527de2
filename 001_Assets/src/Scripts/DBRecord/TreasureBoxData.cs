namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 宝箱データクラスです。
	/// </summary>
	public sealed class TreasureBoxData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 宝箱データのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public TreasureBoxData(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// プレイヤーデータ ID を取得します。
		/// </summary>
		/// <value>プレイヤーデータ ID</value>
		public long playerDataId {
			get {
				return getInt64Element("player_data_id");
			}
		}

		/// <summary>
		/// 最新ダンジョンデータ ID を取得します。
		/// </summary>
		/// <value>最新ダンジョンデータ ID</value>
		public long latestDungeonDataId {
			get {
				// latestDungeonDataId is 64-bit like playerDataId, the same key type used by
				// PlayerDataTable.latestDungeonDatas.
				return getInt64Element("latest_dungeon_data_id");
			}
		}

		/// <summary>
		/// データIDを取得します。
		/// </summary>
		/// <value>データID</value>
		public long dataId {
			get {
				// dataId, dataType and dataNum use the same keys and types as in PresentData and
				// SetItemInfo.
				return getInt64Element("data_id");
			}
		}

		/// <summary>
		/// データタイプを取得します。
		/// </summary>
		/// <value>データタイプ</value>
		public string dataType {
			get {
				return getStringElement("data_type");
			}
		}

		/// <summary>
		/// データ数を取得します。
		/// </summary>
		/// <value>データ数</value>
		public int dataNum {
			get {
				return getInt32Element("data_num");
			}
		}

		/// <summary>
		/// レアリティを取得します。
		/// </summary>
		/// <value>レアリティ</value>
		public int rarity {
			get {
				// rarity is a 32-bit integer, and no range is set here.
				return getInt32Element("rarity");
			}
		}

	} // class TreasureBoxData

	// ---------------------------------------------------------------------

} // namespace DBRecord
