using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 装備カテゴリ情報テーブル
	/// </summary>
	public sealed class EquipCategoryInfo : InfoRecord {


		public EquipCategoryInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// 名称
		/// </summary>
		
		
		public string name {
			
			get{ return getStringElement("name");}
		}

		/// <summary>
		/// 装備カテゴリ画像ファイル名
		/// </summary>



		public string imageName
		{

			// A file name string, returned as stored. No path or extension handling is done here.
			get { return getStringElement("image_name"); }
		}

	} // class
} // namespace
