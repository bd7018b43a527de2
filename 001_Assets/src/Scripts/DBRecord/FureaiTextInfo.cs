using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ふれあいテキストインフォテーブル
	/// </summary>
	public sealed class FureaiTextInfo : InfoRecord {


		public FureaiTextInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// キャラクターインフォID
		/// </summary>
		
		
		public long charaInfoId {
			
			get{ return getInt64Element("chara_info_id");}
		}

		/// <summary>
		/// 通常テキストor定時テキスト
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 位置
		/// </summary>
		
		
		public string region {
			
			get{ return getStringElement("region");}
		}

		/// <summary>
		/// 開始時間
		/// </summary>
		
		
		public string timeStart {
			
			// Start and end stay as raw strings. No time parsing is done here, unlike the
			// TimeOfDay fields in GachaInfo.
			get{ return getStringElement("time_start");}
		}

		/// <summary>
		/// 終了時間
		/// </summary>
		
		
		public string timeEnd {
			
			get{ return getStringElement("time_end");}
		}

		/// <summary>
		/// ふれあいレベル
		/// </summary>
		
		
		public int level {
			
			get{ return getInt32Element("level");}
		}

		/// <summary>
		/// 重み
		/// </summary>
		
		
		public int weight {
			
			// A raw int weight. Nothing here sums or normalises weights.
			get{ return getInt32Element("weight");}
		}

		/// <summary>
		/// 表情
		/// </summary>
		
		
		public string expression {
			
			get{ return getStringElement("expression");}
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
