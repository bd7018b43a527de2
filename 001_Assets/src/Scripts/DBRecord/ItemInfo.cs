using System.Collections;

namespace DBRecord {

	/// <summary>
	/// アイテムインフォテーブル
	/// </summary>
	public sealed class ItemInfo : InfoRecord {


		public ItemInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 識別子
		/// </summary>



		public string identifier
		{

			get { return getStringElement("identifier"); }
		}

		/// <summary>
		/// 種類
		/// </summary>
		
		
		public string type {
			
			get{ return getStringElement("type");}
		}

		/// <summary>
		/// 名前
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 説明文
		/// </summary>
		
		
		public string text {
			
			get{ return getStringElement("text");}
		}

		/// <summary>
		/// イメージID
		/// </summary>
		
		
		public string imageId {
			
			get{ return getStringElement("image_id");}
		}

		/// <summary>
		/// 必要部族コイン数
		/// </summary>
		
		
		public int cost {
			
			// Cost and price are separate int columns, read independently.
			get{ return getInt32Element("cost");}
		}

		/// <summary>
		/// 定価
		/// </summary>
		
		
		public int price {
			
			get{ return getInt32Element("price");}
		}

		/// <summary>
		/// 使用できるアイテムインフォ固有ID
		/// </summary>
		
		
		public long consumablesInfoId {
			
			get{ return getInt64Element("consumables_info_id");}
		}

		/// <summary>
		/// 換金フラグ
		/// </summary>



		public int moneyFlg
		{

			// Kept as a raw int rather than a bool, unlike the flags converted with != 0 in other
			// tables.
			get { return getInt32Element("money_flg"); }
		}

		/// <summary>
		/// 使用タイミング
		/// </summary>
		
		
		public int useTiming {
			
			get{ return getInt32Element("use_timing");}
		}

		/// <summary>
		/// 最大所持数
		/// </summary>
		
		
		public int limitNum {
			
			// A raw int limit. Nothing here compares it with ItemData.num.
			get{ return getInt32Element("limit_num");}
		}

	} // class
} // namespace
