namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// プレゼントデータクラスです。
	/// </summary>
	public sealed class PresentData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// プレゼントデータのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public PresentData(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// プレイヤーデータIDを取得します。
		/// </summary>
		/// <value>プレイヤーデータID</value>
		public long playerDataId {
			get {
				// playerDataId and fromPdid are both 64-bit and are read from separate keys.
				return getInt64Element("player_data_id");
			}
		}

		/// <summary>
		/// 送信元のプレイヤーデータIDを取得します。
		/// </summary>
		/// <value>送信元のプレイヤーデータID</value>
		public long fromPdid {
			get {
				return getInt64Element("from_pdid");
			}
		}

		/// <summary>
		/// 名前を取得します。
		/// </summary>
		/// <value>名前</value>
		public string name {
			get {
				return getStringElement("name");
			}
		}

		/// <summary>
		/// データタイプを取得します。
		/// </summary>
		/// <value>データタイプ</value>
		public string dataType {
			// dataType, dataId and dataNum are read from data_type, data_id and data_num.
			// SetItemInfo and TreasureBoxData read the same three keys with the same types.
			get {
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
		/// テキストを取得します。
		/// </summary>
		/// <value>テキスト</value>
		public string text {
			get {
				return getStringElement("text");
			}
		}

		/// <summary>
		/// 送信元オリジンを取得します。
		/// </summary>
		/// <value>送信元オリジン</value>
		public int sourceOrigin {
			// sourceOrigin is a plain integer. This class gives no meaning to its values.
			get {
				return getInt32Element("source_origin");
			}
		}

	} // class PresentData

	// ---------------------------------------------------------------------

} // namespace DBRecord
