using System.Collections;

namespace DBRecord {

	/// <summary>
	/// 属性インフォテーブル
	/// </summary>
	public sealed class ElementInfo : InfoRecord {


		public ElementInfo(Hashtable json) : base(json) { }

		/// <summary>
		/// name
		/// </summary>
		
		
		public string name {
			
			// The only field this table exposes, returned as stored.
			get{ return getStringElement("name");}
		}

	} // class
} // namespace
