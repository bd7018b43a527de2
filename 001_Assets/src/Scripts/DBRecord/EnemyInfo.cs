using System.Collections;

namespace DBRecord {

	/// <summary>
	/// エネミーインフォテーブル
	/// </summary>
	public sealed class EnemyInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public EnemyInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 名前
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 所属部族インフォID
		/// </summary>
		
		
		public long tribeInfoId {
			
			get{ return getInt64Element("tribe_info_id");}
		}

		/// <summary>
		/// タイプ
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 備考
		/// </summary>
		
		
		public string sType {
			
			get{ return getStringElement("s_type");}
		}

		/// <summary>
		/// 属性ID
		/// </summary>
		
		
		public long elementInfoId {
			
			// The element is available both as an info ID and as the string column below. The two
			// are read independently and are not checked against each other.
			get{ return getInt64Element("element_info_id");}
		}

		/// <summary>
		/// 属性詳細
		/// </summary>
		
		
		public string element {
			
			get{ return getStringElement("element");}
		}

		/// <summary>
		/// 属性レベル
		/// </summary>
		
		
		public int elementLevel {
			
			get{ return getInt32Element("element_level");}
		}

		/// <summary>
		/// HP
		/// </summary>
		
		
		public int hp {
			
			get{ return getInt32Element("hp");}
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
		/// 素早さ
		/// </summary>
		
		
		public int speed {
			
			get{ return getInt32Element("speed");}
		}

		/// <summary>
		/// 命中
		/// </summary>
		
		
		public int hit {
			
			get{ return getInt32Element("hit");}
		}

		/// <summary>
		/// スキルインフォID
		/// </summary>
		
		
		public long skillInfoId {
			
			get{ return getInt64Element("skill_info_id");}
		}

		/// <summary>
		/// アクセサリスキルインフォID
		/// </summary>
		
		
		public long accessorySkillInfoId {
			
			get{ return getInt64Element("accessory_skill_info_id");}
		}

		/// <summary>
		/// ドロップ率
		/// </summary>
		
		
		public float dropRate {
			
			// A float rate, while dropRarity and the drop counts are ints.
			get{ return getFloatElement("drop_rate");}
		}

		/// <summary>
		/// ドロップ種類
		/// </summary>
		
		
		public string dropType {
			
			get{ return getStringElement("drop_type");}
		}

		/// <summary>
		/// ドロップID
		/// </summary>
		
		
		public long dropId {
			
			get{ return getInt64Element("drop_id");}
		}

		/// <summary>
		/// ドロップレアリティ
		/// </summary>
		
		
		public int dropRarity {
			
			get{ return getInt32Element("drop_rarity");}
		}

		/// <summary>
		/// ドロップ数（最小）
		/// </summary>
		
		
		public int minDropCount {
			
			// Min and max drop counts are separate columns. Nothing here checks that min is at
			// most max.
			get{ return getInt32Element("min_drop_count");}
		}

		/// <summary>
		/// ドロップ数（最大）
		/// </summary>
		
		
		public int maxDropCount {
			
			get{ return getInt32Element("max_drop_count");}
		}

		/// <summary>
		/// 取得ゴールド
		/// </summary>
		
		
		public int gold {
			
			get{ return getInt32Element("gold");}
		}

		/// <summary>
		/// 取得経験値
		/// </summary>
		
		
		public int exp {
			
			get{ return getInt32Element("exp");}
		}

		/// <summary>
		/// 取得タッチポイント
		/// </summary>
		
		
		public int touchPoint {
			
			get{ return getInt32Element("touch_point");}
		}

		/// <summary>
		/// _attack_order_by_tribe_affinity
		/// </summary>
		
		
		public bool attackOrderByTribeAffinity {
			
			// Stored as an integer. Any nonzero value reads as true, so 1 and 2 both give true and
			// only 0 gives false.
			get{ return (getInt32Element("attack_order_by_tribe_affinity") != 0);}
		}

		/// <summary>
		/// _attack_order_by_defense
		/// </summary>
		
		
		public bool attackOrderByDefense {
			
			// Same rule as the flag above: only 0 gives false.
			get{ return (getInt32Element("attack_order_by_defense") != 0);}
		}

	} // class
} // namespace
