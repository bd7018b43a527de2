using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ダンジョンクリア情報詳細テーブル
	/// </summary>
	public sealed class DungeonClearInfo : InfoRecord {


		/// <summary>
		/// Only hands the row table to the base. Each property below calls the base lookup on every
		/// access, and this class stores nothing of its own.
		/// </summary>
		public DungeonClearInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// データタイプ1
		/// </summary>
		
		
		public string dataType1 {
			
			// Slots 1 to 5 are parallel: dataTypeN, dataIdN and dataNumN read columns with the
			// same suffix, so a new slot needs all three keys with a matching number.
			get{ return getStringElement("data_type1");}
		}

		/// <summary>
		/// データID1
		/// </summary>
		
		
		public long dataId1 {
			
			// IDs are read as 64-bit values, while the quantities are read as 32-bit ints.
			get{ return getInt64Element("data_id1");}
		}

		/// <summary>
		/// 入手数量1
		/// </summary>
		
		
		public int dataNum1 {
			
			get{ return getInt32Element("data_num1");}
		}


		/// <summary>
		/// データタイプ2
		/// </summary>
		
		
		public string dataType2 {
			
			get{ return getStringElement("data_type2");}
		}

		/// <summary>
		/// データID2
		/// </summary>
		
		
		public long dataId2 {
			
			get{ return getInt64Element("data_id2");}
		}

		/// <summary>
		/// 入手数量2
		/// </summary>
		
		
		public int dataNum2 {
			
			get{ return getInt32Element("data_num2");}
		}


		/// <summary>
		/// データタイプ3
		/// </summary>
		
		
		public string dataType3 {
			
			get{ return getStringElement("data_type3");}
		}

		/// <summary>
		/// データID3
		/// </summary>
		
		
		public long dataId3 {
			
			get{ return getInt64Element("data_id3");}
		}

		/// <summary>
		/// 入手数量3
		/// </summary>
		
		
		public int dataNum3 {
			
			get{ return getInt32Element("data_num3");}
		}


		/// <summary>
		/// データタイプ4
		/// </summary>
		
		
		public string dataType4 {
			
			get{ return getStringElement("data_type4");}
		}

		/// <summary>
		/// データID4
		/// </summary>
		
		
		public long dataId4 {
			
			get{ return getInt64Element("data_id4");}
		}

		/// <summary>
		/// 入手数量4
		/// </summary>
		
		
		public int dataNum4 {
			
			get{ return getInt32Element("data_num4");}
		}


		/// <summary>
		/// データタイプ5
		/// </summary>
		
		
		public string dataType5 {
			
			get{ return getStringElement("data_type5");}
		}

		/// <summary>
		/// データID5
		/// </summary>
		
		
		public long dataId5 {
			
			get{ return getInt64Element("data_id5");}
		}

		/// <summary>
		/// 入手数量5
		/// </summary>
		
		
		public int dataNum5 {
			
			get{ return getInt32Element("data_num5");}
		}


		/// <summary>
		/// 敵撃破数1
		/// </summary>
		
		
		public int enemyNum1 {
			
			// The enemy counts use the same 1 to 5 suffixes. Each key string must match its column
			// name exactly.
			get{ return getInt32Element("enemy_num1");}
		}


		/// <summary>
		/// 敵撃破数2
		/// </summary>
		
		
		public int enemyNum2 {
			
			get{ return getInt32Element("enemy_num2");}
		}


		/// <summary>
		/// 敵撃破数3
		/// </summary>
		
		
		public int enemyNum3 {
			
			get{ return getInt32Element("enemy_num3");}
		}


		/// <summary>
		/// 敵撃破数4
		/// </summary>
		
		
		public int enemyNum4 {
			
			get{ return getInt32Element("enemy_num4");}
		}


		/// <summary>
		/// 敵撃破数5
		/// </summary>
		
		
		public int enemyNum5 {
			
			get{ return getInt32Element("enemy_num5");}
		}

	} // class
} // namespace
