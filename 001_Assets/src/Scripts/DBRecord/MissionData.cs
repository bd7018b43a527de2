using System.Collections;

namespace DBRecord{
	public sealed class MissionData : DataRecord{
		public MissionData(Hashtable json) : base(json){}

		// カラム名: [player_data_id ]
		// 説明: 誰の状態か
		public long playerDataId{
			get{ return getInt64Element("player_data_id"); }
		}

		// カラム名: [mission_info_id ]
		// 説明: ミッション情報
		public long missionInfoId{
			get{ return getInt64Element("mission_info_id"); }
		}

		// カラム名: [value ]
		// 説明: 現在の状態
		public long value{
			get{ return getInt64Element("value"); }
		}

		// カラム名: [clear_flg ]
		// 説明: クリアしてるか否か
		public bool clearFlg{
			// Any nonzero clear_flg counts as cleared, not only 1. Zero is the only value read as
			// false.
			get{ return getInt32Element("clear_flg") == 0 ? false : true; }
		}
	}
}
