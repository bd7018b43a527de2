namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// タッチテキスト情報クラスです。
	/// </summary>
	public sealed class TouchTextInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// タッチテキスト情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public TouchTextInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// 状況を取得します。
		/// </summary>
		/// <value>状況</value>
		public string situation {
			get {
				return getStringElement("situation");
			}
		}

		/// <summary>
		/// 表情を取得します。
		/// </summary>
		/// <value>表情</value>
		public int expression {
			get {
				// expression is an int here, while StoryTextInfo and ReviewInfo read expression as
				// a string.
				return getInt32Element("expression");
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
				// voiceId is a string, as in StoryTextInfo and ReviewInfo.
				return getStringElement("voice_id");
			}
		}

	} // class TouchTextInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
