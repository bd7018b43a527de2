namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// プレイヤーデータクラスです。
	/// </summary>
	public sealed class PlayerData : DataRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// プレイヤーデータのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public PlayerData(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// ソーシャルデータIDを取得します。
		/// </summary>
		/// <value>ソーシャルデータID</value>
		public long socialDataId {
			// socialDataId, recordDataId and reverseDataId are read as 64-bit values.
			// PlayerDataTable exposes the matching SocialData, RecordData and ReverseData records
			// alongside this one. Every key string must match the stored key exactly.
			get {
				return getInt64Element("social_data_id");
			}
		}

		/// <summary>
		/// 記録データIDを取得します。
		/// </summary>
		/// <value>記録データID</value>
		public long recordDataId {
			get {
				return getInt64Element("record_data_id");
			}
		}

		/// <summary>
		/// 逆リストデータIDを取得します。
		/// </summary>
		/// <value>逆リストデータID</value>
		public long reverseDataId {
			get {
				return getInt64Element("reverse_data_id");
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
		/// レベルを取得します。
		/// </summary>
		/// <value>レベル</value>
		public int level {
			get {
				return getInt32Element("level");
			}
		}

		/// <summary>
		/// 所持金を取得します。
		/// </summary>
		/// <value>所持金</value>
		public int money {
			// money is read as a 32-bit integer. RecordData.moneyMax uses the same width, so both
			// are limited to the int range.
			get {
				return getInt32Element("money");
			}
		}

		/// <summary>
		/// 宝石を取得します。
		/// </summary>
		/// <value>宝石</value>
		public int gem {
			get {
				return getInt32Element("gem");
			}
		}

		/// <summary>
		/// チュートリアルを取得します。
		/// </summary>
		/// <value>チュートリアル</value>
		public int tutorial {
			get {
				return getInt32Element("tutorial");
			}
		}

		/// <summary>
		/// チュートリアルフラグを取得します。
		/// </summary>
		/// <value>チュートリアルフラグ</value>
		public string tutorialFlag {
			// tutorialFlag and flag are returned as raw strings. This class does not split or
			// parse them, so any format inside them is left to the caller.
			get {
				return getStringElement("tutorial_flag");
			}
		}

		/// <summary>
		/// フラグを取得します。
		/// </summary>
		/// <value>フラグ</value>
		public string flag {
			get {
				return getStringElement("flag");
			}
		}

		/// <summary>
		/// デルタチェック日付を取得します。
		/// </summary>
		/// <value>デルタチェック日付</value>
		public System.DateTime deltaCheckDate {
			get {
				return getDateTimeElement("delta_check_date");
			}
		}

		/// <summary>
		/// プレイヤーランクを取得します。
		/// </summary>
		/// <value>プレイヤーランク</value>
		public int playerRank {
			get {
				return getInt32Element("player_rank");
			}
		}

		/// <summary>
		/// 助っ人ポイントを取得します。
		/// </summary>
		/// <value>助っ人ポイント</value>
		public int friendPoint {
			get {
				return getInt32Element("friend_point");
			}
		}

		/// <summary>
		/// 上級者ポイントを取得します。
		/// </summary>
		/// <value>上級者ポイント</value>
		public int powerPoint {
			get {
				return getInt32Element("power_point");
			}
		}

		/// <summary>
		/// 協力紹介元ユーザを取得します。
		/// </summary>
		/// <value>協力紹介元ユーザ</value>
		public long invitedId {
			// invitedId is read as a 64-bit value, the same width as the other ID fields.
			get {
				return getInt64Element("invited_id");
			}
		}

		/// <summary>
		/// ふれあいポイントを取得します。
		/// </summary>
		/// <value>ふれあいポイント</value>
		public int fureaiPoint {
			get {
				return getInt32Element("fureai_point");
			}
		}

		/// <summary>
		/// ポケット所持数を取得します。
		/// </summary>
		/// <value>ポケット所持数</value>
		public int pocketCount {
			get {
				return getInt32Element("pocket_count");
			}
		}

		/// <summary>
		/// 最終ログイン日を取得します。
		/// </summary>
		/// <value>最終ログイン日</value>
		public System.DateTime lastLoginDate {
			get {
				return getDateTimeElement("last_login_date");
			}
		}

		/// <summary>
		/// ログイン回数を取得します。
		/// </summary>
		/// <value>ログイン回数</value>
		public int loginCount {
			get {
				return getInt32Element("login_count");
			}
		}

		/// <summary>
		/// 時間を取得します。
		/// </summary>
		/// <value>時間</value>
		public System.DateTime hourDate {
			get {
				return getDateTimeElement("hour_date");
			}
		}

		/// <summary>
		/// 1日頭を取得します。
		/// </summary>
		/// <value>1 日頭</value>
		public System.DateTime oneDayLt {
			get {
				return getDateTimeElement("one_day_lt");
			}
		}

		/// <summary>
		/// 無料ガチャフラグを取得します。
		/// </summary>
		/// <value>無料ガチャフラグ</value>
		public bool freeGachaFlg {
			// Any nonzero integer under free_gacha_flg counts as set, and only zero gives false.
			// Comparing with 1 instead would turn every other stored nonzero value into false.
			get {
				return getInt32Element("free_gacha_flg") != 0;
			}
		}

	} // class PlayerData

	// ---------------------------------------------------------------------

} // namespace DBRecord
