namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 罠ユニット情報クラスです。
	/// </summary>
	public sealed class TrapUnitInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 罠ユニット情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public TrapUnitInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

		/// <summary>
		/// 罠情報 ID を取得します。
		/// </summary>
		/// <value>罠情報 ID</value>
		public string trapInfoId {
			get {
				// trapInfoId is read as a string, while trap01Id through trap05Id are 64-bit
				// integers.
				return getStringElement("trap_info_id");
			}
		}

		/// <summary>
		/// 罠 01 ID を取得します。
		/// </summary>
		/// <value>罠 01 ID</value>
		public long trap01Id {
			get {
				// There are five slots, trap01 to trap05, each holding a 64-bit ID and a 32-bit
				// weight. The keys have no underscore between "trap" and the number, as in
				// trap01_id, unlike the cdid_01 style.
				return getInt64Element("trap01_id");
			}
		}

		/// <summary>
		/// 罠 01 Weight を取得します。
		/// </summary>
		/// <value>罠 01 Weight</value>
		public int trap01Weight {
			get {
				// Each weight is read on its own. Nothing here sums the weights, checks them
				// against zero, or links a weight to its ID.
				return getInt32Element("trap01_weight");
			}
		}

		/// <summary>
		/// 罠 02 ID を取得します。
		/// </summary>
		/// <value>罠 02 ID</value>
		public long trap02Id {
			get {
				return getInt64Element("trap02_id");
			}
		}

		/// <summary>
		/// 罠 02 Weight を取得します。
		/// </summary>
		/// <value>罠 02 Weight</value>
		public int trap02Weight {
			get {
				return getInt32Element("trap02_weight");
			}
		}

		/// <summary>
		/// 罠 03 ID を取得します。
		/// </summary>
		/// <value>罠 03 ID</value>
		public long trap03Id {
			get {
				return getInt64Element("trap03_id");
			}
		}

		/// <summary>
		/// 罠 03 Weight を取得します。
		/// </summary>
		/// <value>罠 03 Weight</value>
		public int trap03Weight {
			get {
				return getInt32Element("trap03_weight");
			}
		}

		/// <summary>
		/// 罠 04 ID を取得します。
		/// </summary>
		/// <value>罠 04 ID</value>
		public long trap04Id {
			get {
				return getInt64Element("trap04_id");
			}
		}

		/// <summary>
		/// 罠 04 Weight を取得します。
		/// </summary>
		/// <value>罠 04 Weight</value>
		public int trap04Weight {
			get {
				return getInt32Element("trap04_weight");
			}
		}

		/// <summary>
		/// 罠 05 ID を取得します。
		/// </summary>
		/// <value>罠 05 ID</value>
		public long trap05Id {
			get {
				return getInt64Element("trap05_id");
			}
		}

		/// <summary>
		/// 罠 05 Weight を取得します。
		/// </summary>
		/// <value>罠 05 Weight</value>
		public int trap05Weight {
			get {
				// trap05 is the last slot. A sixth slot would need two more properties written by
				// hand.
				return getInt32Element("trap05_weight");
			}
		}

	} // class TrapUnitInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
