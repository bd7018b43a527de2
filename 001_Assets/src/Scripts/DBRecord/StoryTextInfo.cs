namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// ストーリーテキスト情報クラスです。
	/// </summary>
	public sealed class StoryTextInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// ストーリーテキスト情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public StoryTextInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// タイプを取得します。
		/// </summary>
		/// <value>タイプ</value>
		public string type {
			get {
				// type and state are raw strings, with no fixed set of values checked here.
				return getStringElement("type");
			}
		}

		/// <summary>
		/// 状態を取得します。
		/// </summary>
		/// <value>状態</value>
		public string state {
			get {
				return getStringElement("state");
			}
		}

		/// <summary>
		/// キャラ情報ID を取得します。
		/// </summary>
		/// <value>キャラ情報ID</value>
		public long charaInfoId {
			get {
				// charaInfoId is 64-bit, as in ReviewInfo.
				return getInt64Element("chara_info_id");
			}
		}

		/// <summary>
		/// 表情を取得します。
		/// </summary>
		/// <value>表情</value>
		public string expression {
			get {
				// expression is a string here and in ReviewInfo, but an int in TouchTextInfo. Code
				// shared between these classes cannot assume one type.
				return getStringElement("expression");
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
		/// 音声ID を取得します。
		/// </summary>
		/// <value>音声ID</value>
		public string voiceId {
			get {
				// voiceId is a string, so its exact form is kept.
				return getStringElement("voice_id");
			}
		}

	} // class StoryTextInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
