namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 報酬情報クラスです。
	/// </summary>
	public sealed class RewardInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 報酬情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public RewardInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// 識別子を取得します。
		/// </summary>
		/// <value>識別子</value>
		public string identifier {
			get {
				// identifier is read as a string under its own key. It is separate from any
				// numeric ID.
				return getStringElement("identifier");
			}
		}

		/// <summary>
		/// コメントを取得します。
		/// </summary>
		/// <value>コメント</value>
		public string comment {
			get {
				// comment is returned as stored, with no trimming or parsing.
				return getStringElement("comment");
			}
		}

	} // class RewardInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
