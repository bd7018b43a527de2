using System;
using System.Collections;

namespace DBRecord{
	public sealed class NoticeData : DataRecord{
		public NoticeData(Hashtable json) : base(json){}

		// カラム名: [player_data_id ]
		// 説明: だれの状態なのか
		public long playerDataId{
			get{ return getInt64Element("player_data_id"); }
		}

		// カラム名: [visible ]
		// 説明: 有効か否か
		public bool visible{
			// As with clear_flg, any nonzero value reads as true.
			get{ return getInt32Element("visible") == 0 ? false : true; }
		}

		// カラム名: [title ]
		// 説明: お知らせタイトル
		public string title{
			get{ return getStringElement("title"); }
		}

		// カラム名: [text ]
		// 説明: お知らせ内容
		public string text{
			get{ return getStringElement("text"); }
		}

		// カラム名: [image_id ]
		// 説明: 表示する画像情報のID
		public string imageId{
			// This is a string, unlike the long ids elsewhere, so it cannot be passed to a
			// MasterTable getter without conversion.
			get{ return getStringElement("image_id"); }
		}

		// カラム名: [start_time ]
		// 説明: 有効期間開始
		public DateTime startTime{
			// Nothing in this class combines visible with this period, so callers that need both
			// must check both.
			get{ return getDateTimeElement("start_time", "yyyy-MM-dd HH:mm:ss"); }
		}

		// カラム名: [end_time ]
		// 説明: 有効期間終了
		public DateTime endTime{
			get{ return getDateTimeElement("end_time", "yyyy-MM-dd HH:mm:ss"); }
		}
	}
}
