namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 簡易なレコードクラスです。
	/// </summary>
	public abstract class SimpleRecord : Record {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 簡易なレコードのコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public SimpleRecord(System.Collections.Hashtable json) {
			// Only the reference is stored, and the Hashtable is not copied. Changes the caller
			// makes to it later are seen by every getter.
			json_ = json;
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// データを取得します。
		/// </summary>
		/// <value>データ</value>
		public System.Collections.Hashtable json {
			get {
				return json_;
			}
		}

		/// <summary>
		/// ID を取得します。
		/// </summary>
		/// <value>ID</value>
		public long id {
			get {
				// This calls the two-argument helper directly. That gives the same result as
				// getInt64Element("id"), which forwards the same json.
				return getInt64Element(json, "id");
			}
		}

		/// <summary>
		/// 作成日時を取得します。
		/// </summary>
		/// <value>作成日時</value>
		public System.DateTime created {
			get {
				// created and modified use the default date format of getDateTimeElement below.
				return getDateTimeElement("created");
			}
		}

		/// <summary>
		/// 更新日時を取得します。
		/// </summary>
		/// <value>更新日時</value>
		public System.DateTime modified {
			get {
				return getDateTimeElement("modified");
			}
		}
		// =============================================================================
		// PROTECTED メソッド
		// =============================================================================

		/// <summary>
		/// 文字列要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>文字列要素</returns>
		protected string getStringElement(string key) {
			// Each protected getter forwards to the two-argument base helper with this record's
			// json. Subclasses therefore pass only the key.
			return getStringElement(json, key);
		}

		/// <summary>
		/// フロート要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>フロート要素</returns>
		protected float getFloatElement(string key) {
			return getFloatElement(json, key);
		}

		/// <summary>
		/// ダブル要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>ダブル要素</returns>
		protected double getDoubleElement(string key) {
			return getDoubleElement(json, key);
		}

		/// <summary>
		/// 32ビット整数要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>32ビット整数要素</returns>
		protected int getInt32Element(string key) {
			return getInt32Element(json, key);
		}

		/// <summary>
		/// 64ビット整数要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>64ビット整数要素</returns>
		protected long getInt64Element(string key) {
			return getInt64Element(json, key);
		}

		/// <summary>
		/// 日付時刻要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <param name="format">書式</param>
		/// <returns>日付時刻要素</returns>
		protected System.DateTime getDateTimeElement(string key, string format = "yyyy-MM-dd HH:mm:ss") {
			// The default format uses HH, a 24-hour clock with no AM/PM marker, so 13:05:00 is
			// read as an afternoon time. Callers pass another format only when a key is stored
			// differently.
			return getDateTimeElement(json, key, format);
		}

		/// <summary>
		/// 日次要素を取得します。
		/// </summary>
		/// <param name="key">キー</param>
		/// <param name="format">書式</param>
		/// <returns>日次要素</returns>
		protected TimeOfDay getTimeElement(string key, string format = "HH:mm:ss") {
			// The default format HH:mm:ss has no date part.
			return getTimeElement(json, key, format);
		}
		// =============================================================================
		// PRIVATE 変数
		// =============================================================================

		/// <summary>
		/// JSON です。
		/// </summary>
		private System.Collections.Hashtable json_ = null;
	} // class SimpleRecord

	// ---------------------------------------------------------------------

} // namespace DBRecord
