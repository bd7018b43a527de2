using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 装備ファミリー情報テーブル
	/// </summary>
	public sealed class EquipFamilyInfo : InfoRecord {


		public EquipFamilyInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 装備カテゴリ情報ID
		/// </summary>
		
		
		public long equipCategoryId {
			
			// Refers to the category table by a 64-bit ID. No lookup of that row happens here.
			get{ return getInt64Element("equip_category_id");}
		}

		/// <summary>
		/// 名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 装備ファミリー画像ファイル名
		/// </summary>



		public string imageName
		{

			// A file name string, returned as stored.
			get { return getStringElement("image_name"); }
		}

	} // class
} // namespace
