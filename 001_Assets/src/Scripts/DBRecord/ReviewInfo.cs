namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// レビュー情報クラスです。
	/// </summary>
	public sealed class ReviewInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// レビュー情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public ReviewInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// 状況1を取得します。
		/// </summary>
		/// <value>状況1</value>
		public string situation1 {
			get {
				// situation1 and situation2 are separate keys, each returned as a raw string.
				return getStringElement("situation1");
			}
		}

		/// <summary>
		/// 状況2を取得します。
		/// </summary>
		/// <value>状況2</value>
		public string situation2 {
			get {
				return getStringElement("situation2");
			}
		}

		/// <summary>
		/// 対象タイプを取得します。
		/// </summary>
		/// <value>対象タイプ</value>
		public string targeType {
			get {
				// The stored key is targe_type, spelled to match the property name targeType. Both
				// must stay as spelled, or the lookup reads a different key.
				return getStringElement("targe_type");
			}
		}

		/// <summary>
		/// キャラクター情報IDを取得します。
		/// </summary>
		/// <value>キャラクター情報ID</value>
		public long charaInfoId {
			get {
				// charaInfoId is 64-bit, as in StoryTextInfo.
				return getInt64Element("chara_info_id");
			}
		}

		/// <summary>
		/// 表情を取得します。
		/// </summary>
		/// <value>表情</value>
		public string expression {
			get {
				return getStringElement("expression");
			}
		}

		/// <summary>
		/// ターンを取得します。
		/// </summary>
		/// <value>ターン</value>
		public int turn {
			get {
				// turn is read as a 32-bit integer, and this class sets no range on it.
				return getInt32Element("turn");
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
		/// 音声 ID を取得します。
		/// </summary>
		/// <value>音声 ID</value>
		public string voiceId {
			get {
				// voiceId is a string, not a number, so IDs with leading zeros or letters keep
				// their exact form.
				return getStringElement("voice_id");
			}
		}

	} // class ReviewInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
