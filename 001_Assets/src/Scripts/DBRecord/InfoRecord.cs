using System.Collections;

namespace DBRecord {

	/// <summary>
	/// インフォテーブルレコード
	/// </summary>
	public abstract class InfoRecord : SimpleRecord {
		/// <summary>
		/// Only forwards the row. The Info tables derive from this class, while the Data tables
		/// derive from DataRecord.
		/// </summary>
		public InfoRecord(Hashtable json) : base(json) { }
	} // class
} // namespace
