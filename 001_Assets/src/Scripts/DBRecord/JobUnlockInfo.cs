using System.Collections;

namespace DBRecord{
	/// <summary>
	/// Unlock conditions keyed by row id in MasterTable, not by grade. grade here is an int, unlike
	/// the string grade on JobInfo.
	/// </summary>
	public sealed class JobUnlockInfo : InfoRecord{
		public JobUnlockInfo(Hashtable json) : base(json){}

		// カラム名: [grade ]
		// 説明: どのグレードの解禁条件か
		public int grade{
			get{ return getInt32Element("grade"); }
		}

		// カラム名: [unlock_count ]
		// 説明: 解禁に必要な達成条件
		public int unlockCount{
			get{ return getInt32Element("unlock_count"); }
		}

		// カラム名: [quantity ]
		public int quantity{
			get{ return getInt32Element("quantity"); }
		}
	}
}
