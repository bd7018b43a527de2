using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ガチャ要素インフォテーブル
	/// </summary>
	public sealed class GachaElementInfo : InfoRecord {


		public GachaElementInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// ガチャ要素グループID
		/// </summary>
		
		
		public long groupId {
			
			get{ return getInt64Element("group_id");}
		}

		/// <summary>
		/// データタイプ
		/// </summary>
		
		
		public string dataType {
			
			get{ return getStringElement("data_type");}
		}

		/// <summary>
		/// データID
		/// </summary>
		
		
		public long dataId {
			
			// dataType, dataId and dataNum together describe one entry. The type string is read as
			// stored.
			get{ return getInt64Element("data_id");}
		}

		/// <summary>
		/// 個数
		/// </summary>
		
		
		public int dataNum {
			
			get{ return getInt32Element("data_num");}
		}

		/// <summary>
		/// 重み
		/// </summary>
		
		
		public int weight {
			
			// A raw int weight. Nothing here sums or normalises weights.
			get{ return getInt32Element("weight");}
		}

	} // class
} // namespace
