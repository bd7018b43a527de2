using System.Collections;

namespace DBRecord{
	/// <summary>
	/// Three party slots, numbered 0 to 2. itemInfoIdN is the sub slot of the ally in charaInfoIdN,
	/// so the two columns with the same suffix go together.
	/// </summary>
	public sealed class PartyData : DataRecord{
		public PartyData(Hashtable json) : base(json){}

		// カラム名: [player_data_id ]
		// 説明: プレイヤーとの関連
		public long playerDataId{
			get{ return getInt64Element("player_data_id"); }
		}

		// カラム名: [charaInfoId_0 ]
		// 説明: 仲間１を特定
		public long charaInfoId0{
			get{ return getInt64Element("charaInfoId_0"); }
		}

		// カラム名: [charaInfoId_1 ]
		// 説明: 仲間２を特定
		public long charaInfoId1{
			get{ return getInt64Element("charaInfoId_1"); }
		}

		// カラム名: [charaInfoId_2 ]
		// 説明: 仲間３を特定
		public long charaInfoId2{
			get{ return getInt64Element("charaInfoId_2"); }
		}

		// カラム名: [itemInfoId_0 ]
		// 説明: 仲間１のサブ枠
		public long itemInfoId0{
			get{ return getInt64Element("itemInfoId_0"); }
		}

		// カラム名: [itemInfoId_1 ]
		// 説明: 仲間２のサブ枠
		public long itemInfoId1{
			get{ return getInt64Element("itemInfoId_1"); }
		}

		// カラム名: [itemInfoId_2 ]
		// 説明: 仲間３のサブ枠
		public long itemInfoId2{
			get{ return getInt64Element("itemInfoId_2"); }
		}
	}
}
