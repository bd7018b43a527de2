namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 設定項目情報クラスです。
	/// </summary>
	public sealed class SetItemInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 設定項目情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public SetItemInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// テーブルを取得します。
		/// </summary>
		/// <value>テーブル</value>
		public string table {
			get {
				// table and recordId are read as a pair: a table name string and a 64-bit record
				// ID.
				return getStringElement("table");
			}
		}

		/// <summary>
		/// レコード ID を取得します。
		/// </summary>
		/// <value>レコード ID</value>
		public long recordId {
			get {
				return getInt64Element("record_id");
			}
		}

		/// <summary>
		/// データタイプを取得します。
		/// </summary>
		/// <value>データタイプ</value>
		public string dataType {
			get {
				// dataType, dataId and dataNum use the same keys and types as in PresentData and
				// TreasureBoxData.
				return getStringElement("data_type");
			}
		}

		/// <summary>
		/// データ ID を取得します。
		/// </summary>
		/// <value>データ ID</value>
		public long dataId {
			get {
				return getInt64Element("data_id");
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
		/// 画像 ID を取得します。
		/// </summary>
		/// <value>画像 ID</value>
		public string imageId {
			get {
				// imageId is a string here, as it is in ShopInfo.
				return getStringElement("image_id");
			}
		}

	} // class SetItemInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
