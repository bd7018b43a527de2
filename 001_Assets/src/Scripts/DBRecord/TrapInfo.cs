namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// 罠情報クラスです。
	/// </summary>
    public sealed class TrapInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// 罠情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public TrapInfo(System.Collections.Hashtable json) : base(json) {
		}

		// -----------------------------------------------------------------------------
		// PUBLIC - 解析済みのデータ - 基本
		// -----------------------------------------------------------------------------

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
		/// 攻撃を取得します。
		/// </summary>
		/// <value>攻撃</value>
		public int attack {
			get {
				// attack and attackCount are 32-bit integers, and no range is checked here.
				return getInt32Element("attack");
			}
		}

		/// <summary>
		/// 攻撃回数を取得します。
		/// </summary>
		/// <value>攻撃回数</value>
		public int attackCount {
			get {
				return getInt32Element("attack_count");
			}
		}

		/// <summary>
		/// エレメント情報 ID を取得します。
		/// </summary>
		/// <value>エレメント情報 ID</value>
		public long elementInfoId {
			get {
				// elementInfoId is 64-bit.
				return getInt64Element("element_info_id");
			}
		}

		/// <summary>
		/// 毒レートを取得します。
		/// </summary>
		/// <value>毒レート</value>
		public float poisonRate {
			get {
				// The eight rates from poison_rate through death_rate use the same keys and float
				// type as SkillInfo. SkillInfo also has element_boost_rate, which this class
				// lacks.
				return getFloatElement("poison_rate");
			}
		}

		/// <summary>
		/// 即死レートを取得します。
		/// </summary>
		/// <value>即死レート</value>
		public float deadlyRate {
			get {
				// deadly_rate and death_rate are separate keys that hold separate values.
				return getFloatElement("deadly_rate");
			}
		}

		/// <summary>
		/// 混乱レートを取得します。
		/// </summary>
		/// <value>混乱レート</value>
		public float confusionRate {
			get {
				return getFloatElement("confusion_rate");
			}
		}

		/// <summary>
		/// 狂乱レートを取得します。
		/// </summary>
		/// <value>狂乱レート</value>
		public float frenzyRate {
			get {
				return getFloatElement("frenzy_rate");
			}
		}

		/// <summary>
		/// 麻痺レートを取得します。
		/// </summary>
		/// <value>麻痺レート</value>
		public float palsyRate {
			get {
				return getFloatElement("palsy_rate");
			}
		}

		/// <summary>
		/// 体力低下レートを取得します。
		/// </summary>
		/// <value>体力低下レート</value>
		public float weakRate {
			get {
				return getFloatElement("weak_rate");
			}
		}

		/// <summary>
		/// ウイルスレートを取得します。
		/// </summary>
		/// <value>ウイルスレート</value>
		public float virusRate {
			get {
				return getFloatElement("virus_rate");
			}
		}

		/// <summary>
		/// しぶとさ低下レートを取得します。
		/// </summary>
		/// <value>しぶとさ低下レート</value>
		public float deathRate {
			get {
				return getFloatElement("death_rate");
			}
		}

	} // class TrapInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
