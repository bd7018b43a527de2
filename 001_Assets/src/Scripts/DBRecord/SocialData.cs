namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// ソーシャルデータクラスです。
	/// </summary>
	public sealed class SocialData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// ソーシャルデータのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public SocialData(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// ソーシャルキーを取得します。
		/// </summary>
		/// <value>ソーシャルキー</value>
		public string socialKey {
			get {
				// socialKey is returned as a raw string.
				return getStringElement("social_key");
			}
		}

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
		/// アクティブを取得します。
		/// </summary>
		/// <value>アクティブ</value>
		public int active {
			get {
				// active is returned as an int and is not turned into a bool the way groupAttack
				// and freeGachaFlg are. Callers see the raw stored value.
				return getInt32Element("active");
			}
		}

		/// <summary>
		/// エラーカウントを取得します。
		/// </summary>
		/// <value>エラーカウント</value>
		public int errorCount {
			get {
				// errorCount is a 32-bit integer with no range set here.
				return getInt32Element("error_count");
			}
		}

	} // class SocialData

	// ---------------------------------------------------------------------

} // namespace DBRecord
