namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 商品情報クラスです。
	/// </summary>
	public sealed class ShopInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 商品情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public ShopInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// 商品 ID を取得します。
		/// </summary>
		/// <value>商品 ID</value>
		public string productId {
			get {
				// productId is read as a string, not a numeric ID, so identifiers of any form fit.
				return getStringElement("product_id");
			}
		}

		/// <summary>
		/// カテゴリを取得します。
		/// </summary>
		/// <value>カテゴリ</value>
		public string category {
			get {
				return getStringElement("category");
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
		/// 消費タイプを取得します。
		/// </summary>
		/// <value>消費タイプ</value>
		public string costType {
			get {
				// costType is a string and cost is a 32-bit integer. They are read separately, and
				// this class does not check that they belong together.
				return getStringElement("cost_type");
			}
		}

		/// <summary>
		/// 消費を取得します。
		/// </summary>
		/// <value>消費</value>
		public int cost {
			get {
				return getInt32Element("cost");
			}
		}

		/// <summary>
		/// コメントを取得します。
		/// </summary>
		/// <value>コメント</value>
		public string comment {
			get {
				return getStringElement("comment");
			}
		}

		/// <summary>
		/// 画像 ID を取得します。
		/// </summary>
		/// <value>画像 ID</value>
		public string imageId {
			get {
				return getStringElement("image_id");
			}
		}

		/// <summary>
		/// 開始時期を取得します。
		/// </summary>
		/// <value>開始時期</value>
		public System.DateTime startSeason {
			get {
				// startSeason and endSeason are parsed separately. Nothing here checks that the
				// start comes before the end.
				return getDateTimeElement("start_season");
			}
		}

		/// <summary>
		/// 終了時期を取得します。
		/// </summary>
		/// <value>終了時期</value>
		public System.DateTime endSeason {
			get {
				return getDateTimeElement("end_season");
			}
		}
	} // class ShopInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
