using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 属性レベル補正値インフォテーブル
	/// </summary>
	public sealed class ElementLevelMagnificationInfo : InfoRecord {


		public ElementLevelMagnificationInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// add_rate
		/// </summary>
		
		
		public int addRate {
			
			// Read as an int, unlike the float rates in ElementAffinityInfo.
			get{ return getInt32Element("add_rate");}
		}

	} // class
} // namespace
