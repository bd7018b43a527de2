using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ダンジョンインフォテーブル
	/// </summary>
	public sealed class DungeonInfo : InfoRecord {


		/// <summary>
		/// Only hands the row to the base. The info references below are plain numbers, and no
		/// lookup of the target row happens in this class.
		/// </summary>
		public DungeonInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// ワールドインフォID
		/// </summary>
		
		
		public long worldInfoId {
			
			get{ return getInt64Element("world_info_id");}
		}

		/// <summary>
		/// イメージID
		/// </summary>
		
		
		public string imageId {
			
			// Image and text references are kept as strings, not numeric IDs, even where the
			// property name ends in Id.
			get{ return getStringElement("image_id");}
		}

		/// <summary>
		/// 解放ダンジョン
		/// </summary>
		
		
		public long unlockDungeon {
			
			get{ return getInt64Element("unlock_dungeon");}
		}

		/// <summary>
		/// 名前
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 開始時文章
		/// </summary>
		
		
		public string startTextId {
			
			get{ return getStringElement("start_text_id");}
		}

		/// <summary>
		/// 終了時文章
		/// </summary>
		 
		 
		public string endTextId {
			
			get{ return getStringElement("end_text_id");}
		}

		/// <summary>
		/// 報酬図鑑絵柄
		/// </summary>
		
		
		public string rewardPictureId {
			
			get{ return getStringElement("reward_picture_id");}
		}

		/// <summary>
		/// 報酬 データタイプ
		/// </summary>
		
		
		public string rewardDataType {
			
			get{ return getStringElement("reward_data_type");}
		}

		/// <summary>
		/// 報酬 データID
		/// </summary>
		
		
		public long rewardDataId {
			
			get{ return getInt64Element("reward_data_id");}
		}

		/// <summary>
		/// 報酬 個数
		/// </summary>
		
		
		public int rewardDataNum {
			
			get{ return getInt32Element("reward_data_num");}
		}

		/// <summary>
		/// 閾値
		/// </summary>
		
		
		public int eventMaxCount {
			
			// The max, middle and minimum counts are read as three separate columns. Nothing here
			// checks their order against each other.
			get{ return getInt32Element("event_max_count");}
		}

		/// <summary>
		/// Event Middle Count
		/// </summary>
		
		
		public int eventMiddleCount {
			
			get{ return getInt32Element("event_middle_count");}
		}

		/// <summary>
		/// Event Minimum Count
		/// </summary>
		
		
		public int eventMinimumCount {
			
			get{ return getInt32Element("event_minimum_count");}
		}

		/// <summary>
		/// 抽選数
		/// </summary>
		
		
		public int lotteryCount {
			
			get{ return getInt32Element("lottery_count");}
		}

		/// <summary>
		/// 宝箱インフォID
		/// </summary>
		
		
		public long treasureBoxInfoId {
			
			get{ return getInt64Element("treasure_box_info_id");}
		}

		/// <summary>
		/// アイテム取得量
		/// </summary>
		
		
		public int itemGetVolume {
			
			get{ return getInt32Element("item_get_volume");}
		}

		/// <summary>
		/// 敵グループインフォID
		/// </summary>
		
		
		public long enemyGroupInfoId {
			
			get{ return getInt64Element("enemy_group_info_id");}
		}

		/// <summary>
		/// 再抽選割合
		/// </summary>
		
		
		public int enemyRedoWeight {
			
			get{ return getInt32Element("enemy_redo_weight");}
		}

		/// <summary>
		/// トラップインフォID
		/// </summary>
		
		
		public long trapUnitInfoId {
			
			get{ return getInt64Element("trap_unit_info_id");}
		}

		/// <summary>
		/// トラップ割合
		/// </summary>
		
		
		public float trapWeight {
			
			// Read as a float, unlike enemyRedoWeight, which is an int.
			get{ return getFloatElement("trap_weight");}
		}

		/// <summary>
		/// ボスID
		/// </summary>
		
		
		public long bossId {
			
			get{ return getInt64Element("boss_id");}
		}

		/// <summary>
		/// 登場戦闘数
		/// </summary>
		
		
		public int bossMeettime {
			
			get{ return getInt32Element("boss_meettime");}
		}

		/// <summary>
		/// 有効キャラインフォID1
		/// </summary>
		
		
		public long validCharaInfoId1 {
			
			// The three chara slots and the three job slots are separate columns. Each suffix must
			// match its key.
			get{ return getInt64Element("valid_chara_info_id1");}
		}

		/// <summary>
		/// 有効キャラインフォID2
		/// </summary>
		
		
		public long validCharaInfoId2 {
			
			get{ return getInt64Element("valid_chara_info_id2");}
		}

		/// <summary>
		/// 有効キャラインフォID3
		/// </summary>
		
		
		public long validCharaInfoId3 {
			
			get{ return getInt64Element("valid_chara_info_id3");}
		}

		/// <summary>
		/// 有効ジョブインフォID1
		/// </summary>
		
		
		public long validJobInfoId1 {
			
			get{ return getInt64Element("valid_job_info_id1");}
		}

		/// <summary>
		/// 有効ジョブインフォID2
		/// </summary>
		
		
		public long validJobInfoId2 {
			
			get{ return getInt64Element("valid_job_info_id2");}
		}

		/// <summary>
		/// 有効ジョブインフォID3
		/// </summary>
		
		
		public long validJobInfoId3 {
			
			get{ return getInt64Element("valid_job_info_id3");}
		}

		/// <summary>
		/// ダンジョンクリアインフォID
		/// </summary>
		
		
		public long dungeonClearInfoId {
			
			get{ return getInt64Element("dungeon_clear_info_id");}
		}

	} // class
} // namespace
