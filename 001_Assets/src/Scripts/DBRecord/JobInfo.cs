using System.Collections;

namespace DBRecord{
	/// <summary>
	/// One job row. Every property reads its column from the underlying JSON on each access, and
	/// nothing is cached in this class.
	/// </summary>
	public sealed class JobInfo : InfoRecord{
		public JobInfo(Hashtable json) : base(json){}

		// カラム名: [grade ]
		// 説明: クラスのランク(0が一般クラス）
		public string grade{
			get{ return getStringElement("grade"); }
		}

		// カラム名: [name ]
		// 説明: クラス名
		public string name{
			get{ return getStringElement("name"); }
		}

		// カラム名: [name_s ]
		// 説明: クラス短縮名
		public string nameS{
			get{ return getStringElement("name_s"); }
		}

		// カラム名: [job_type ]
		public string jobType{
			get{ return getStringElement("job_type"); }
		}

		// カラム名: [wear_select ]
		// 説明: 男女どっちのモデル？
		public int wearSelect{
			get{ return getInt32Element("wear_select"); }
		}

		// カラム名: [exp_info ]
		// 説明: クラスに必要な経験値
		public string expInfo{
			get{ return getStringElement("exp_info"); }
		}

		// カラム名: [max_level ]
		// 説明: レベルの上限値
		public int maxLevel{
			get{ return getInt32Element("max_level"); }
		}

		// カラム名: [hp ]
		// 説明: レベル1時点でのHP初期値
		public int hp{
			get{ return getInt32Element("hp"); }
		}

		// カラム名: [hp_rate ]
		// 説明: ランクアップ時の増加率
		public int hpRate{
			get{ return getInt32Element("hp_rate"); }
		}

		// カラム名: [max_hp ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxHp{
			get{ return getInt32Element("max_hp"); }
		}

		// カラム名: [attack ]
		// 説明: レベル1時点での初期値
		public int attack{
			get{ return getInt32Element("attack"); }
		}

		// カラム名: [attack_rate ]
		// 説明: ランクアップ時の増加率
		public int attackRate{
			get{ return getInt32Element("attack_rate"); }
		}

		// カラム名: [max_attack ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxAttack{
			get{ return getInt32Element("max_attack"); }
		}

		// カラム名: [defense ]
		// 説明: レベル1時点での初期値
		public int defense{
			get{ return getInt32Element("defense"); }
		}

		// カラム名: [defense_rate ]
		// 説明: ランクアップ時の増加率
		public int defenseRate{
			get{ return getInt32Element("defense_rate"); }
		}

		// カラム名: [max_defense ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxDefense{
			get{ return getInt32Element("max_defense"); }
		}

		// カラム名: [speed ]
		// 説明: レベル1時点での初期値
		public int speed{
			get{ return getInt32Element("speed"); }
		}

		// カラム名: [speed_rate ]
		// 説明: ランクアップ時の増加率
		public int speedRate{
			get{ return getInt32Element("speed_rate"); }
		}

		// カラム名: [max_speed ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxSpeed{
			get{ return getInt32Element("max_speed"); }
		}

		// カラム名: [hit ]
		// 説明: レベル1時点での初期値
		public int hit{
			get{ return getInt32Element("hit"); }
		}

		// カラム名: [hit_rate ]
		// 説明: ランクアップ時の増加率
		public int hitRate{
			get{ return getInt32Element("hit_rate"); }
		}

		// カラム名: [max_hit ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxHit{
			get{ return getInt32Element("max_hit"); }
		}

		// カラム名: [avoid_rate ]
		// 説明: （未使用）
		public int avoidRate{
			get{ return getInt32Element("avoid_rate"); }
		}

		// カラム名: [critical_hit ]
		// 説明: （未使用）
		public int criticalHit{
			get{ return getInt32Element("critical_hit"); }
		}

		// カラム名: [search ]
		// 説明: レベル1時点での初期値
		public int search{
			get{ return getInt32Element("search"); }
		}

		// カラム名: [search_rate ]
		// 説明: ランクアップ時の増加率
		public int searchRate{
			get{ return getInt32Element("search_rate"); }
		}

		// カラム名: [max_search ]
		// 説明: 上限レベルまで成長させた場合のステータス（この時点で上限値とは限らない）
		public int maxSearch{
			get{ return getInt32Element("max_search"); }
		}

		// カラム名: [text ]
		// 説明: クラスの説明文
		public string text{
			get{ return getStringElement("text"); }
		}
	}
}
