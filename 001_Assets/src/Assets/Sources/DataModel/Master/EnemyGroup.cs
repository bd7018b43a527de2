using System;

namespace QuaviRex.DataModel.Master
{
	/// <summary>
	/// 敵グループマスターデータ
	/// </summary>
	[Serializable]
	public class EnemyGroup
	{
		/// <summary>
		/// Several rows share one GroupId, one row per enemy in that group.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// グループID
		/// </summary>
		public int GroupId { get; set; }

		/// <summary>
		/// 敵ID
		/// </summary>
		public long EnemyId { get; set; }

		/// <summary>
		/// 出現確率
		/// </summary>
		public int Weight { get; set; }
	}
}
