using System.Collections;

namespace DBRecord {

	/// <summary>
	/// フィードテーブル
	/// </summary>
	public sealed class FeedData : DataRecord {


		public FeedData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// ユーザ名
		/// </summary>
		
		
		public string name {
			
			// The user name is read as stored from this row.
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// タイプ
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// テキスト
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

	} // class
} // namespace
