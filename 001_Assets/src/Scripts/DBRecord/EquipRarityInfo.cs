using System.Collections;

namespace DBRecord {

	/// <summary>
	/// レアリティ情報テーブル
	/// </summary>
	public sealed class EquipRarityInfo : InfoRecord {


		public EquipRarityInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 識別子
		/// </summary>



		public string identifier
		{

			get { return getStringElement("identifier"); }
		}

		/// <summary>
		/// 経験値を加算するカラム名
		/// </summary>
		
		
		public string expColumnName {
			
			// Holds a column name as data. Renaming a key in code does not update the stored
			// value.
			get{ return getStringElement("exp_column_name");}
		}

		/// <summary>
		/// ■C 名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// ■C 名称略称（装備画面で名称上にゴールドで表示）
		/// </summary>
		
		
		public string nameS {
			
			get{ return getStringElement("name_s");}
		}

		/// <summary>
		/// ■C 部族親和度加算のレート（例1.5倍の場合1.5）
		/// </summary>
		
		
		public float buExpRate {
			
			// A float multiplier. With 1.5, a gain of 10 becomes 15.
			get{ return getFloatElement("bu_exp_rate");}
		}

		/// <summary>
		/// 部族親和度減算のレート[装備交換画面で増減表示される](例1.5倍の場合1.5)
		/// </summary>
		
		
		public float buCostRate {
			
			get{ return getFloatElement("bu_cost_rate");}
		}

		/// <summary>
		/// 基本販売価格
		/// </summary>
		
		
		public int basePrice {
			
			get{ return getInt32Element("base_price");}
		}

		/// <summary>
		/// 修繕費レート（例1.5倍の場合1.5）
		/// </summary>
		
		
		public float repairCostRate {
			
			get{ return getFloatElement("repair_cost_rate");}
		}

	} // class
} // namespace
