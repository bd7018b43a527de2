using System;
using System.Collections;

namespace DBRecord {

	/// <summary>
	/// フレンド固有情報テーブル
	/// </summary>
	public sealed class FriendData : DataRecord {


		public FriendData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// 相手playerデータID
		/// </summary>
		
		
		public long friendId {
			
			get{ return getInt64Element("friend_id");}
		}

		/// <summary>
		/// フレンド申請ID
		/// </summary>
		
		
		public long requestId {
			
			get{ return getInt64Element("request_id");}
		}

		/// <summary>
		/// 最終応援日時
		/// </summary>
		
		
		public System.DateTime cheerLastTime {
			
			// The pattern is 24-hour (HH) and has no time zone or fractional seconds, so the
			// stored text must have exactly that shape.
			get{ return getDateTimeElement("cheer_last_time", "yyyy-MM-dd HH:mm:ss");}
		}

	} // class
} // namespace
