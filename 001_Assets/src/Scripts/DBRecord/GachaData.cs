using System;
using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ガチャ固有テーブル
	/// </summary>
	public sealed class GachaData : DataRecord {


		public GachaData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// ガチャインフォID
		/// </summary>
		
		
		public long gachaInfoId {
			
			get{ return getInt64Element("gacha_info_id");}
		}

		/// <summary>
		/// 記録フラグ
		/// </summary>
		
		
		public string recordFlag {
			
			// Read as a string, not converted to an int or bool.
			get{ return getStringElement("record_flag");}
		}

		/// <summary>
		/// 記録回数
		/// </summary>
		
		
		public int recordNum {
			
			get{ return getInt32Element("record_num");}
		}

		/// <summary>
		/// 最終挑戦日時
		/// </summary>
		
		
		public System.DateTime lastExeTime {
			
			// Uses the same 24-hour pattern with no time zone or fractional seconds, so the stored
			// text must match that shape.
			get{ return getDateTimeElement("last_exe_time", "yyyy-MM-dd HH:mm:ss");}
		}

	} // class
} // namespace
