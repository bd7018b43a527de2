using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 経験値テーブル
	/// </summary>
	public sealed class ExpInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public ExpInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// ■G 上級職レベル
		/// </summary>
		
		
		public int jobN {
			
			// Columns come in pairs: a level column and a _total column with the same prefix. Keep
			// both keys in step when a pair is added.
			get{ return getInt32Element("job_n");}
		}

		/// <summary>
		/// ■J 上級職総経験値
		/// </summary>
		
		
		public int jobNTotal {
			
			get{ return getInt32Element("job_n_total");}
		}

		/// <summary>
		/// ■G レアリティ普通・武器装備(レベル)
		/// </summary>
		
		
		public int jobR {
			
			get{ return getInt32Element("job_r");}
		}

		/// <summary>
		/// ■J レアリティ普通・武器装備(経験値)
		/// </summary>
		
		
		public int jobRTotal {
			
			get{ return getInt32Element("job_r_total");}
		}

		/// <summary>
		/// ■G レアリティ上級・武器装備(レベル)
		/// </summary>
		
		
		public int equipN {
			
			get{ return getInt32Element("equip_n");}
		}

		/// <summary>
		/// ■J レアリティ上級・武器装備(経験値)
		/// </summary>
		
		
		public int equipNTotal {
			
			get{ return getInt32Element("equip_n_total");}
		}

		/// <summary>
		/// ■G レアリティ普通・ジョブ装備(レベル)
		/// </summary>
		
		
		public int equipR {
			
			get{ return getInt32Element("equip_r");}
		}

		/// <summary>
		/// ■J レアリティ普通・ジョブ装備(経験値)
		/// </summary>
		
		
		public int equipRTotal {
			
			get{ return getInt32Element("equip_r_total");}
		}

		/// <summary>
		/// ■G レアリティ上級・ジョブ装備(レベル)
		/// </summary>
		
		
		public int equipSr {
			
			get{ return getInt32Element("equip_sr");}
		}

		/// <summary>
		/// ■J レアリティ上級・ジョブ装備(経験値)
		/// </summary>
		
		
		public int equipSrTotal {
			
			get{ return getInt32Element("equip_sr_total");}
		}

		/// <summary>
		/// ■G レアリティ超・専用装備(レベル)
		/// </summary>
		
		
		public int equipSsr {
			
			get{ return getInt32Element("equip_ssr");}
		}

		/// <summary>
		/// ■J レアリティ超・専用装備(経験値)
		/// </summary>
		
		
		public int equipSsrTotal {
			
			get{ return getInt32Element("equip_ssr_total");}
		}

		/// <summary>
		/// ■H レアリティ上級・報酬装備
		/// </summary>
		
		
		public int equipSrReward {
			
			// The reward columns follow the same pairing with their _total columns.
			get{ return getInt32Element("equip_sr_reward");}
		}

		/// <summary>
		/// ■J レアリティ上級・報酬装備
		/// </summary>
		
		
		public int equipSrRewardTotal {
			
			get{ return getInt32Element("equip_sr_reward_total");}
		}

		/// <summary>
		/// ■H レアリティ超・報酬装備
		/// </summary>
		
		
		public int equipSsrReward {
			
			get{ return getInt32Element("equip_ssr_reward");}
		}

		/// <summary>
		/// ■J レアリティ超・報酬装備
		/// </summary>
		
		
		public int equipSsrRewardTotal {
			
			get{ return getInt32Element("equip_ssr_reward_total");}
		}

	} // class
} // namespace
