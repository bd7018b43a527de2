using System.Collections;

namespace DBRecord {

	/// <summary>
	/// アイテム固有テーブル
	/// </summary>
	public sealed class ItemData : DataRecord {


		public ItemData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// アイテムインフォID
		/// </summary>
		
		
		public long itemInfoId {
			
			get{ return getInt64Element("item_info_id");}
		}

		/// <summary>
		/// アイテム数
		/// </summary>
		
		
		public int num {
			
			// The count is read as 32-bit, while the IDs above are 64-bit.
			get{ return getInt32Element("num");}
		}

	} // class
} // namespace
