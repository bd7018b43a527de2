using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 装備インフォテーブル
	/// </summary>
	public sealed class EquipInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public EquipInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// スキルインフォID
		/// </summary>
		
		
		public long skillInfoId {
			
			get{ return getInt64Element("skill_info_id");}
		}

		/// <summary>
		/// 名前
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 属性
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 装備種類
		/// </summary>
		
		
		public string equipmentType {
			
			get{ return getStringElement("equipment_type");}
		}

		/// <summary>
		/// 装備ファミリー情報ID
		/// </summary>
		
		
		public long equipFamilyInfoId {
			
			// The family and rarity links are plain 64-bit IDs. No lookup happens here.
			get{ return getInt64Element("equip_family_info_id");}
		}

		/// <summary>
		/// テキスト
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

		/// <summary>
		/// イメージID
		/// </summary>
		
		
		public string imageId {
			
			get{ return getStringElement("image_id");}
		}

		/// <summary>
		/// レアリティインフォ固有ID
		/// </summary>
		
		
		public long equipRarityInfoId {
			
			get{ return getInt64Element("equip_rarity_info_id");}
		}

		/// <summary>
		/// 属性インフォID
		/// </summary>
		
		
		public long elementInfoId {
			
			get{ return getInt64Element("element_info_id");}
		}

		/// <summary>
		/// 属性レベル
		/// </summary>
		
		
		public int elementLv {
			
			get{ return getInt32Element("element_lv");}
		}

		/// <summary>
		/// 経験値加算カラム名
		/// </summary>
		
		
		public string expInfoColumn {
			
			// The value is itself a column name held as data, so renaming a key in code does not
			// change what is stored here.
			get{ return getStringElement("exp_info_column");}
		}

		/// <summary>
		/// 最大LV
		/// </summary>
		
		
		public int maxLv {
			
			get{ return getInt32Element("max_lv");}
		}

		/// <summary>
		/// 攻撃力
		/// </summary>
		
		
		public int attack {
			
			// Each stat has a base column and a max column. Nothing here checks that the base is
			// at most the max.
			get{ return getInt32Element("attack");}
		}

		/// <summary>
		/// 最大攻撃力
		/// </summary>
		
		
		public int maxAttack {
			
			get{ return getInt32Element("max_attack");}
		}

		/// <summary>
		/// 防御力
		/// </summary>
		
		
		public int defense {
			
			get{ return getInt32Element("defense");}
		}

		/// <summary>
		/// 最大防御力
		/// </summary>
		
		
		public int maxDefense {
			
			get{ return getInt32Element("max_defense");}
		}

		/// <summary>
		/// 速さ
		/// </summary>
		
		
		public int speed {
			
			get{ return getInt32Element("speed");}
		}

		/// <summary>
		/// 最大速さ
		/// </summary>
		
		
		public int maxSpeed {
			
			get{ return getInt32Element("max_speed");}
		}

		/// <summary>
		/// 耐久値消費
		/// </summary>
		
		
		public int weaponUse {
			
			// Durability use and the repair values are raw ints, returned without range checks.
			get{ return getInt32Element("weapon_use");}
		}

		/// <summary>
		/// 修繕経験値加算
		/// </summary>
		
		
		public int wearExp {
			
			get{ return getInt32Element("wear_exp");}
		}

		/// <summary>
		/// 修繕増加金額
		/// </summary>
		
		
		public int wearMoney {
			
			get{ return getInt32Element("wear_money");}
		}

	} // class
} // namespace
