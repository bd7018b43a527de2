using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ふれあいレベルインフォテーブル
	/// </summary>
	public sealed class FureaiLevelInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public FureaiLevelInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// ふれあいレベル
		/// </summary>
		
		
		public int level {
			
			get{ return getInt32Element("level");}
		}

		/// <summary>
		/// 次の経験値
		/// </summary>
		
		
		public int nextLevelExp {
			
			get{ return getInt32Element("next_level_exp");}
		}

		/// <summary>
		/// 最低取得経験値
		/// </summary>
		
		
		public int minGainExp {
			
			// Min and max gain are separate columns. Nothing here checks that min is at most max.
			get{ return getInt32Element("min_gain_exp");}
		}

		/// <summary>
		/// 最高取得経験値
		/// </summary>
		
		
		public int maxGainExp {
			
			get{ return getInt32Element("max_gain_exp");}
		}

		/// <summary>
		/// 捜索加算
		/// </summary>
		
		
		public int searchUp {
			
			get{ return getInt32Element("search_up");}
		}

		/// <summary>
		/// 必要ポイント
		/// </summary>
		
		
		public int needPoint {
			
			get{ return getInt32Element("need_point");}
		}

		/// <summary>
		/// ネガティブ回数
		/// </summary>
		
		
		public int negativeCount {
			
			get{ return getInt32Element("negative_count");}
		}

		/// <summary>
		/// 最大ポイント
		/// </summary>
		
		
		public int touchMax {
			
			get{ return getInt32Element("touch_max");}
		}

		/// <summary>
		/// クールダウン時間
		/// </summary>
		
		
		public int coolDownHour {
			
			// Returned as a bare int, not converted to a TimeSpan.
			get{ return getInt32Element("cool_down_hour");}
		}

		/// <summary>
		/// トークする確率
		/// </summary>
		
		
		public int talkRatio {
			
			// Returned as the raw int. This class does not scale it to a probability.
			get{ return getInt32Element("talk_ratio");}
		}

		/// <summary>
		/// 減少間隔
		/// </summary>
		
		
		public int decreaseTime {
			
			// The decrease interval and decrease amount are read independently as ints.
			get{ return getInt32Element("decrease_time");}
		}

		/// <summary>
		/// 減少ポイント
		/// </summary>
		
		
		public int decreasePoint {
			
			get{ return getInt32Element("decrease_point");}
		}

	} // class
} // namespace
