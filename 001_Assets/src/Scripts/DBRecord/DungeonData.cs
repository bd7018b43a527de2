using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ダンジョン固有データテーブル
	/// </summary>
	public sealed class DungeonData : DataRecord {


		/// <summary>
		/// Derives from DataRecord rather than InfoRecord, like the other Data tables in this
		/// folder.
		/// </summary>
		public DungeonData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// ダンジョンインフォ固有ID
		/// </summary>
		
		
		public long dungeonInfoId {
			
			get{ return getInt64Element("dungeon_info_id");}
		}

		/// <summary>
		/// クリア情報固有ID
		/// </summary>
		
		
		public long dungeonClearDataId {
			
			get{ return getInt64Element("dungeon_clear_data_id");}
		}

		/// <summary>
		/// 解放フラグ
		/// </summary>
		
		
		public int unlockFlg {
			
			// Both flags stay raw ints rather than being turned into bool, so callers do their own
			// comparison.
			get{ return getInt32Element("unlock_flg");}
		}

		/// <summary>
		/// クリアフラグ
		/// </summary>
		
		
		public int clearFlg {
			
			get{ return getInt32Element("clear_flg");}
		}

		/// <summary>
		/// 挑戦回数
		/// </summary>
		
		
		public int tryCount {
			
			get{ return getInt32Element("try_count");}
		}

	} // class
} // namespace
