namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// タッチレベル情報クラスです。
	/// </summary>
	public sealed class TouchLevelInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// タッチレベル情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public TouchLevelInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// タッチレベルを取得します。
		/// </summary>
		/// <value>タッチレベル</value>
		public int touchLv {
			get {
				return getInt32Element("touch_lv");
			}
		}

		/// <summary>
		/// タッチレベルテキストを取得します。
		/// </summary>
		/// <value>タッチレベルテキスト</value>
		public string touchLvText {
			get {
				return getStringElement("touch_lv_text");
			}
		}

		/// <summary>
		/// 必要タッチレベルを取得します。
		/// </summary>
		/// <value>必要タッチレベル</value>
		public int needTouchLv {
			get {
				// needTouchLv and touchLv are read independently, and no relation between them is
				// checked here.
				return getInt32Element("need_touch_lv");
			}
		}

		/// <summary>
		/// 最低タッチ数を取得します。
		/// </summary>
		/// <value>最低タッチ数</value>
		public int minTouchPoint {
			get {
				// minTouchPoint and maxTouchPoint are read independently. Nothing here checks that
				// the minimum is not above the maximum.
				return getInt32Element("min_touch_point");
			}
		}

		/// <summary>
		/// 最大タッチ数を取得します。
		/// </summary>
		/// <value>最大タッチ数</value>
		public int maxTouchPoint {
			get {
				return getInt32Element("max_touch_point");
			}
		}

		/// <summary>
		/// 掘りもの率を取得します。
		/// </summary>
		/// <value>掘りもの率</value>
		public int winingRate {
			get {
				// winingRate is a 32-bit integer, unlike the float rates in SkillInfo and
				// TrapInfo, so it cannot hold fractions. The key must stay spelled wining_rate.
				return getInt32Element("wining_rate");
			}
		}

		/// <summary>
		/// 探索アップを取得します。
		/// </summary>
		/// <value>探索アップ</value>
		public int searchUp {
			get {
				return getInt32Element("search_up");
			}
		}

		/// <summary>
		/// 減少時間を取得します。
		/// </summary>
		/// <value>減少時間</value>
		public int decreaseTime {
			get {
				// decreaseTime and decreasePoint are separate integers, and this class applies
				// neither of them.
				return getInt32Element("decrease_time");
			}
		}

		/// <summary>
		/// 減少ポイントを取得します。
		/// </summary>
		/// <value>減少ポイント</value>
		public int decreasePoint {
			get {
				return getInt32Element("decrease_point");
			}
		}

		/// <summary>
		/// タッチテキスト情報を取得します。
		/// </summary>
		/// <value>タッチテキスト情報</value>
		public string touchTextInfo {
			get {
				// touchTextInfo is returned as a string, not as a numeric ID.
				return getStringElement("touch_text_info");
			}
		}

	} // class TouchLevelInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
