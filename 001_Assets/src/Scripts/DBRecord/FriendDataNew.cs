using System.Collections;

namespace DBRecord {

	/// <summary>
	/// フレンド新規テーブル
	/// </summary>
	public sealed class FriendDataNew : DataRecord {




		/// <summary>
		/// Only hands the row to the base.
		/// </summary>
		public FriendDataNew(Hashtable json) : base(json) { }

		/// <summary>
		/// ユーザー名
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// コメント
		/// </summary>
		
		
		public string comment {
			
			get{ return getStringElement("comment");}
		}

		/// <summary>
		/// 冒険者ランク
		/// </summary>
		
		
		public long playerRank {
			
			get{ return getInt64Element("player_rank");}
		}

		/// <summary>
		/// 名声
		/// </summary>
		
		
		public long fame {
			
			get{ return getInt64Element("fame");}
		}

		/// <summary>
		/// 最終ログイン日時
		/// </summary>


		public string lastLoginDate
		{

			// Kept as the raw string, unlike the parsed DateTime properties in FriendData, so any
			// parsing is left to the caller.
			get { return getStringElement("last_login_date"); }
		}

		/// <summary>
		/// player_data_id
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// ジョブデータ/攻撃力
		/// </summary>
		
		
		public long charaJobAttack {
			
			// The stats come in three groups (job, equip and still), each with attack, defense,
			// speed and search. All are read as 64-bit values.
			get{ return getInt64Element("chara_job_attack");}
		}

		/// <summary>
		/// ジョブデータ/防御力
		/// </summary>
		
		
		public long charaJobDefense {
			
			get{ return getInt64Element("chara_job_defense");}
		}

		/// <summary>
		/// ジョブデータ/速さ
		/// </summary>
		
		
		public long charaJobSpeed {
			
			get{ return getInt64Element("chara_job_speed");}
		}

		/// <summary>
		/// ジョブデータ/捜索
		/// </summary>
		
		
		public long charaJobSearch {
			
			get{ return getInt64Element("chara_job_search");}
		}

		/// <summary>
		/// 装備(データ）/攻撃力
		/// </summary>
		
		
		public long equipAttack {
			
			get{ return getInt64Element("equip_attack");}
		}

		/// <summary>
		/// 装備(データ）/防御力
		/// </summary>
		
		
		public long equipDefense {
			
			get{ return getInt64Element("equip_defense");}
		}

		/// <summary>
		/// 装備(データ）/速さ
		/// </summary>
		
		
		public long equipSpeed {
			
			get{ return getInt64Element("equip_speed");}
		}

		/// <summary>
		/// 装備(データ）/捜索
		/// </summary>
		
		
		public long equipSearch {
			
			get{ return getInt64Element("equip_search");}
		}

		/// <summary>
		/// スチル/攻撃力
		/// </summary>
		
		
		public long stillAttack {
			
			get{ return getInt64Element("still_attack");}
		}

		/// <summary>
		/// スチル/防御力
		/// </summary>
		
		
		public long stillDefense {
			
			get{ return getInt64Element("still_defense");}
		}

		/// <summary>
		/// スチル/速さ
		/// </summary>
		
		
		public long stillSpeed {
			
			get{ return getInt64Element("still_speed");}
		}

		/// <summary>
		/// スチル/捜索
		/// </summary>
		
		
		public long stillSearch {
			
			get{ return getInt64Element("still_search");}
		}

		/// <summary>
		/// リーダー名
		/// </summary>
		
		
		public string leaderName {
			
			get{ return getStringElement("leader_name");}
		}

		/// <summary>
		/// リーダージョブレベル
		/// </summary>
		
		
		public long leaderJobLevel {
			
			// Leader levels are read as 64-bit values here.
			get{ return getInt64Element("leader_job_level");}
		}

		/// <summary>
		/// リーダーキャラレベル
		/// </summary>
		
		
		public long leaderCharaLevel {
			
			get{ return getInt64Element("leader_chara_level");}
		}

		/// <summary>
		/// マスタスチルID
		/// </summary>
		
		
		public long mstStillId {
			
			get{ return getInt64Element("mst_still_id");}
		}

		/// <summary>
		/// フレンド状態
		/// </summary>
		
		
		public long status {
			
			// A raw 64-bit number. No mapping to named states happens here.
			get{ return getInt64Element("status");}
		}

	} // class
} // namespace
