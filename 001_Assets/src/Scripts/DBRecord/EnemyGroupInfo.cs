using System.Collections;

namespace DBRecord {

	/// <summary>
	/// エネミーグループインフォテーブル
	/// </summary>
	public sealed class EnemyGroupInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public EnemyGroupInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// エネミーID01
		/// </summary>
		
		
		public long enemyId01 {
			
			// Five ID and weight pairs share the two-digit suffixes 01 to 05, unlike the single
			// digits used in other tables. Keys must match exactly.
			get{ return getInt64Element("enemy_id01");}
		}

		/// <summary>
		/// エネミー出現割合1
		/// </summary>
		
		
		public int enemyWeight01 {
			
			// Weights are raw ints. This class does not sum or normalise them.
			get{ return getInt32Element("enemy_weight01");}
		}

		/// <summary>
		/// エネミーID02
		/// </summary>
		
		
		public long enemyId02 {
			
			get{ return getInt64Element("enemy_id02");}
		}

		/// <summary>
		/// エネミー出現割合2
		/// </summary>
		
		
		public int enemyWeight02 {
			
			get{ return getInt32Element("enemy_weight02");}
		}

		/// <summary>
		/// エネミーID03
		/// </summary>
		
		
		public long enemyId03 {
			
			get{ return getInt64Element("enemy_id03");}
		}

		/// <summary>
		/// エネミー出現割合3
		/// </summary>
		
		
		public int enemyWeight03 {
			
			get{ return getInt32Element("enemy_weight03");}
		}

		/// <summary>
		/// エネミーID04
		/// </summary>
		
		
		public long enemyId04 {
			
			get{ return getInt64Element("enemy_id04");}
		}

		/// <summary>
		/// エネミー出現割合4
		/// </summary>
		
		
		public int enemyWeight04 {
			
			get{ return getInt32Element("enemy_weight04");}
		}

		/// <summary>
		/// エネミーID05
		/// </summary>
		
		
		public long enemyId05 {
			
			get{ return getInt64Element("enemy_id05");}
		}

		/// <summary>
		/// エネミー出現割合5
		/// </summary>
		
		
		public int enemyWeight05 {
			
			get{ return getInt32Element("enemy_weight05");}
		}

	} // class
} // namespace
