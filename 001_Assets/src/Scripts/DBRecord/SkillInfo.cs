namespace DBRecord {

	// ---------------------------------------------------------------------

	/// <summary>
	/// スキル情報クラスです。
	/// </summary>
	public sealed class SkillInfo : InfoRecord {

		// =============================================================================
		// PUBLIC メソッド
		// =============================================================================

		/// <summary>
		/// スキル情報のコンストラクタです。
		/// </summary>
		/// <param name="json">JSON</param>
		public SkillInfo(System.Collections.Hashtable json) : base(json) {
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
		/// テキストを取得します。
		/// </summary>
		/// <value>テキスト</value>
		public string text {
			get {
				return getStringElement("text");
			}
		}

		/// <summary>
		/// アクティブレートを取得します。
		/// </summary>
		/// <value>アクティブレート</value>
		public float activeRate {
			get {
				// All rates in this class are read as float, which holds about seven significant
				// digits. Stored values with more digits lose precision.
				return getFloatElement("active_rate");
			}
		}

		/// <summary>
		/// グループアタックを取得します。
		/// </summary>
		/// <value>グループアタック</value>
		public bool groupAttack {
			get {
				// Any nonzero integer under group_attack counts as true, and only zero gives
				// false.
				return getInt32Element("group_attack") != 0;
			}
		}

		/// <summary>
		/// アタックレートを取得します。
		/// </summary>
		/// <value>アタックレート</value>
		public float attackRate {
			get {
				return getFloatElement("attack_rate");
			}
		}

		/// <summary>
		/// ディフェンスレートを取得します。
		/// </summary>
		/// <value>ディフェンスレート</value>
		public float defenseRate {
			get {
				return getFloatElement("defense_rate");
			}
		}

		/// <summary>
		/// ヒットレートを取得します。
		/// </summary>
		/// <value>ヒットレート</value>
		public float hitRate {
			get {
				return getFloatElement("hit_rate");
			}
		}

		/// <summary>
		/// スピードレートを取得します。
		/// </summary>
		/// <value>スピードレート</value>
		public float speedRate {
			get {
				return getFloatElement("speed_rate");
			}
		}

		/// <summary>
		/// 毒レートを取得します。
		/// </summary>
		/// <value>毒レート</value>
		public float poisonRate {
			get {
				// The rate keys poison_rate through death_rate match the keys and float type read
				// by TrapInfo.
				return getFloatElement("poison_rate");
			}
		}

		/// <summary>
		/// デッドリーレートを取得します。
		/// </summary>
		/// <value>デッドリーレート</value>
		public float deadlyRate {
			get {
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
		/// ウィークレートを取得します。
		/// </summary>
		/// <value>ウィークレート</value>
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
		/// デスレートを取得します。
		/// </summary>
		/// <value>デスレート</value>
		public float deathRate {
			get {
				return getFloatElement("death_rate");
			}
		}

		/// <summary>
		/// エレメントブーストレートを取得します。
		/// </summary>
		/// <value>エレメントブーストレート</value>
		public float elementBoostRate {
			get {
				// elementBoostRate has no counterpart in TrapInfo.
				return getFloatElement("element_boost_rate");
			}
		}

	} // class SkillInfo

	// ---------------------------------------------------------------------

} // namespace DBRecord
