using System.Collections;

namespace DBRecord {

	/// <summary>
	/// ジョブ固有テーブル
	/// </summary>
	public sealed class JobData : DataRecord {


		public JobData(Hashtable json) : base(json) { }

		/// <summary>
		/// playerデータID
		/// </summary>
		
		
		public long playerDataId {
			
			get{ return getInt64Element("player_data_id");}
		}

		/// <summary>
		/// キャラクター固有ID
		/// </summary>
		
		
		public long charaDataId {
			
			get{ return getInt64Element("chara_data_id");}
		}

		/// <summary>
		/// ジョブインフォID
		/// </summary>
		
		
		public long jobInfoId {
			
			get{ return getInt64Element("job_info_id");}
		}

		/// <summary>
		/// ジョブレベル
		/// </summary>
		
		
		public int jobLevel {
			
			get{ return getInt32Element("job_level");}
		}

		/// <summary>
		/// 武器
		/// </summary>
		
		
		public long equipDidWpn {
			
			// The three equipment slots hold 64-bit IDs, read as stored with no lookup.
			get{ return getInt64Element("equip_did_wpn");}
		}

		/// <summary>
		/// 防具
		/// </summary>
		
		
		public long equipDidPrt {
			
			get{ return getInt64Element("equip_did_prt");}
		}

		/// <summary>
		/// アクセサリー
		/// </summary>
		
		
		public long equipDidAcc {
			
			get{ return getInt64Element("equip_did_acc");}
		}

		/// <summary>
		/// HP
		/// </summary>
		
		
		public int hp {
			
			get{ return getInt32Element("hp");}
		}

		/// <summary>
		/// 攻撃力
		/// </summary>
		
		
		public int attack {
			
			get{ return getInt32Element("attack");}
		}

		/// <summary>
		/// 防御力
		/// </summary>
		
		
		public int defense {
			
			get{ return getInt32Element("defense");}
		}

		/// <summary>
		/// 素早さ
		/// </summary>
		
		
		public int speed {
			
			get{ return getInt32Element("speed");}
		}

		/// <summary>
		/// 命中
		/// </summary>
		
		
		public int hit {
			
			get{ return getInt32Element("hit");}
		}

		/// <summary>
		/// 捜索力
		/// </summary>
		
		
		public int search {
			
			get{ return getInt32Element("search");}
		}

		/// <summary>
		/// 修繕等で消費しても変動しない累計取得経験値
		/// </summary>
		
		
		public int totalExp {
			
			// According to its summary, this total does not drop when experience is spent.
			get{ return getInt32Element("total_exp");}
		}

		/// <summary>
		/// 解放フラグ
		/// </summary>



		public bool unlockFlg
		{

			// Converted to bool, so any nonzero value is true. This differs from
			// DungeonData.unlockFlg, which stays an int.
			get { return (getInt32Element("unlock_flg") != 0); }
		}

	} // class
} // namespace
