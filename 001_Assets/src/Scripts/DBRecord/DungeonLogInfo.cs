using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ダンジョンタイアップログインフォテーブル
	/// </summary>
	public sealed class DungeonLogInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base. All fields are read as stored.
		/// </summary>
		public DungeonLogInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// キャラインフォID
		/// </summary>
		
		
		public int charaInfoId {
			
			// Read as a 32-bit int here, while most info IDs in these tables are read as 64-bit.
			get{ return getInt32Element("chara_info_id");}
		}

		/// <summary>
		/// タイプ
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 表情ID
		/// </summary>
		
		
		public string expressionId {
			
			get{ return getStringElement("expression_id");}
		}

		/// <summary>
		/// テキスト
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

		/// <summary>
		/// ボイスID
		/// </summary>
		
		
		public string voiceId {
			
			get{ return getStringElement("voice_id");}
		}

	} // class
} // namespace
