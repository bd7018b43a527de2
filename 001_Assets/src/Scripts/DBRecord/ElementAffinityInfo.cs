using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 属性相性インフォテーブル
	/// </summary>
	public sealed class ElementAffinityInfo : InfoRecord {


		public ElementAffinityInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 左属性インフォID
		/// </summary>
		
		
		public long leftElementInfoId {
			
			// Left and right read separate columns, so a pair with the two sides swapped is a
			// different pair of values.
			get{ return getInt64Element("left_element_info_id");}
		}

		/// <summary>
		/// 右属性インフォID
		/// </summary>
		
		
		public long rightElementInfoId {
			
			get{ return getInt64Element("right_element_info_id");}
		}

		/// <summary>
		/// マークID
		/// </summary>
		
		
		public int markId {
			
			get{ return getInt32Element("mark_id");}
		}

		/// <summary>
		/// 攻撃時の属性補正
		/// </summary>
		
		
		public float attackRate {
			
			// The three corrections are floats and are returned without any range check here.
			get{ return getFloatElement("attack_rate");}
		}

		/// <summary>
		/// 防御時の属性補正
		/// </summary>
		
		
		public float defenseRate {
			
			get{ return getFloatElement("defense_rate");}
		}

		/// <summary>
		/// 命中率補正
		/// </summary>
		
		
		public float hitRate {
			
			get{ return getFloatElement("hit_rate");}
		}

	} // class
} // namespace
