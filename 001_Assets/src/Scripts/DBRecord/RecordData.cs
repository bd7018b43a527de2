namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 記録データクラスです。
	/// </summary>
	public sealed class RecordData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 記録データのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public RecordData(System.Collections.Hashtable json) : base(json) {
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
				// playerDataId is 64-bit, while loginCount, friendNum and moneyMax are 32-bit.
				return getInt64Element("player_data_id");
			}
		}

		/// <summary>
		/// ログイン回数を取得します。
		/// </summary>
		/// <value>ログイン回数</value>
		public int loginCount {
			get {
				// PlayerData also exposes loginCount from its own login_count key. The two values
				// come from different records and are not checked against each other.
				return getInt32Element("login_count");
			}
		}

		/// <summary>
		/// フレンド数を取得します。
		/// </summary>
		/// <value>フレンド数</value>
		public int friendNum {
			get {
				return getInt32Element("friend_num");
			}
		}

		/// <summary>
		/// 最大所持金を取得します。
		/// </summary>
		/// <value>最大所持金</value>
		public int moneyMax {
			get {
				return getInt32Element("money_max");
			}
		}

	} // class RecordData

	// ---------------------------------------------------------------------

} // namespace DBRecord
