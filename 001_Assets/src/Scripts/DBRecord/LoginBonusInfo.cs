using System;
using System.Collections;

namespace DBRecord{
	public sealed class LoginBonusInfo : InfoRecord{
		public LoginBonusInfo(Hashtable json) : base(json){}

		// カラム名: [name ]
		// 説明: 名称
		public string name{
			get{ return getStringElement("name"); }
		}

		// カラム名: [start_season ]
		// 説明: 期間開始
		public DateTime startSeason{
			get{ return getDateTimeElement("start_season", "yyyy-MM-dd HH:mm:ss"); }
		}

		// カラム名: [end_season ]
		// 説明: 期間終了
		public DateTime endSeason{
			get{ return getDateTimeElement("end_season", "yyyy-MM-dd HH:mm:ss"); }
		}
	}
}
