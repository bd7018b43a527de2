using System;
using System.Collections;

namespace DBRecord{
	/// <summary>
	/// A player's latest dungeon run. Like the other player records it derives from DataRecord, and
	/// MasterTable does not hold it.
	/// </summary>
	public sealed class LatestDungeonData : DataRecord{
		public LatestDungeonData(Hashtable json) : base(json){}

		// カラム名: [player_data_id ]
		// 説明: プレイヤーとの関連
		public long playerDataId{
			get{ return getInt64Element("player_data_id"); }
		}

		// カラム名: [dungeon_data_id ]
		// 説明: プレイしたダンジョンの情報
		public long dungeonDataId{
			get{ return getInt64Element("dungeon_data_id"); }
		}

		// カラム名: [friend_player_data_id ]
		// 説明: 連れて行った友人（あれば）
		public long friendPlayerDataId{
			get{ return getInt64Element("friend_player_data_id"); }
		}

		// カラム名: [start_time ]
		// 説明: プレイ開始日時
		public DateTime startTime{
			get{ return getDateTimeElement("start_time", "yyyy-MM-dd HH:mm:ss"); }
		}

		// カラム名: [end_time ]
		// 説明: プレイ終了日時
		public DateTime endTime{
			get{ return getDateTimeElement("end_time", "yyyy-MM-dd HH:mm:ss"); }
		}

		// カラム名: [get_count ]
		public int getCount{
			get{ return getInt32Element("get_count"); }
		}

		// カラム名: [stockGenkiStoneNum ]
		// 説明: ここで獲得した原石の数
		public int stockGenkiStoneNum{
			get{ return getInt32Element("stockGenkiStoneNum"); }
		}

		// カラム名: [use_item_info_id ]
		// 説明: プレイ開始時プレイヤーが使用したアイテム(個数は1)
		public long useItemInfoId{
			get{ return getInt64Element("use_item_info_id"); }
		}
	}
}
