using System.Collections;

namespace DBRecord{
	/// <summary>
	/// Static mission definition. Per-player progress lives in MissionData rows, which carry a
	/// missionInfoId of the same type as this table's key.
	/// </summary>
	public sealed class MissionInfo : InfoRecord{
		public MissionInfo(Hashtable json) : base(json){}

		// カラム名: [identifier ]
		// 説明: ミッションのユニークキー
		public string identifier{
			get{ return getStringElement("identifier"); }
		}

		// カラム名: [type ]
		// 説明: （未使用）
		public string type{
			get{ return getStringElement("type"); }
		}

		// カラム名: [name ]
		// 説明: ミッション名
		public string name{
			get{ return getStringElement("name"); }
		}

		// カラム名: [comment ]
		// 説明: ミッション説明文
		public string comment{
			get{ return getStringElement("comment"); }
		}

		// カラム名: [unlock_id ]
		// 説明: （未使用）
		public long unlockId{
			get{ return getInt64Element("unlock_id"); }
		}

		// カラム名: [condition_type ]
		// 説明: クリア条件に使用する情報の名称
		public string conditionType{
			get{ return getStringElement("condition_type"); }
		}

		// カラム名: [condition_value ]
		// 説明: クリア条件に使用する値
		public long conditionValue{
			get{ return getInt64Element("condition_value"); }
		}

		// カラム名: [condition_param ]
		// 説明: 条件に使用するアプリ固有値
		public string conditionParam{
			get{ return getStringElement("condition_param"); }
		}
	}
}
