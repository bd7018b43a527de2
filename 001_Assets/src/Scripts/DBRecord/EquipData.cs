using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 装備固有テーブル
	/// </summary>
	public sealed class EquipData : DataRecord {


		/// <summary>
		/// Only hands the row to the base. Like the other Data tables, this one derives from
		/// DataRecord.
		/// </summary>
		public EquipData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// 装備者キャラクター固有ID
		/// </summary>
		
		
		public long useCharaDataId {
			
			// The wearer is held both as a chara data ID and as the name string below. Both are
			// read as stored and are not checked against each other.
			get{ return getInt64Element("use_chara_data_id");}
		}

		/// <summary>
		/// 装備者名
		/// </summary>
		
		
		public string useCharaName {
			
			get{ return getStringElement("use_chara_name");}
		}

		/// <summary>
		/// 使用ジョブ固有ID
		/// </summary>
		
		
		public long useJobDataId {
			
			get{ return getInt64Element("use_job_data_id");}
		}

		/// <summary>
		/// スキルインフォID
		/// </summary>
		
		
		public long skillInfoId {
			
			get{ return getInt64Element("skill_info_id");}
		}

		/// <summary>
		/// 装備インフォID
		/// </summary>
		
		
		public long equipInfoId {
			
			get{ return getInt64Element("equip_info_id");}
		}

		/// <summary>
		/// 属性
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 武器名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// テキスト
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

		/// <summary>
		/// 装備種類
		/// </summary>
		
		
		public string equipmentType {
			
			get{ return getStringElement("equipment_type");}
		}

		/// <summary>
		/// イメージID
		/// </summary>
		
		
		public string imageId {
			
			get{ return getStringElement("image_id");}
		}

		/// <summary>
		/// レアリティ
		/// </summary>
		
		
		public int rarity {
			
			get{ return getInt32Element("rarity");}
		}

		/// <summary>
		/// 属性レベル
		/// </summary>
		
		
		public int elementLv {
			
			// elementLv and equipmentLv are separate level columns, read independently.
			get{ return getInt32Element("element_lv");}
		}

		/// <summary>
		/// 装備レベル
		/// </summary>
		
		
		public int equipmentLv {
			
			get{ return getInt32Element("equipment_lv");}
		}

		/// <summary>
		/// 攻撃力
		/// </summary>
		
		
		public int attack {
			
			get{ return getInt32Element("attack");}
		}

		/// <summary>
		/// 防御力
		/// </summary>
		
		
		public int defense {
			
			get{ return getInt32Element("defense");}
		}

		/// <summary>
		/// 速さ
		/// </summary>
		
		
		public int speed {
			
			get{ return getInt32Element("speed");}
		}

		/// <summary>
		/// 装備経験値
		/// </summary>
		
		
		public int currentCount {
			
			// currentCount and totalExp are separate columns. According to the summary of
			// totalExp, it does not drop when experience is spent, so the two can differ.
			get{ return getInt32Element("current_count");}
		}

		/// <summary>
		/// 耐久値
		/// </summary>
		
		
		public int weaponCount {
			
			get{ return getInt32Element("weapon_count");}
		}

		/// <summary>
		/// 修繕等で消費しても変動しない累計取得経験値
		/// </summary>
		
		
		public int totalExp {
			
			get{ return getInt32Element("total_exp");}
		}

	} // class
} // namespace
