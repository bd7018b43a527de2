using System;

namespace QuaviRex.DataModel.Master
{
	/// <summary>
	/// マスターデータ：ダンジョン
	/// </summary>
	[Serializable]
	public class Dungeon
	{

		/// <summary>
		/// Master key; another dungeon's UnlockDungeonId holds this value to name the dungeon that
		/// must be cleared first.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// ワードID
		/// </summary>
		public long WorldId { get; set; }

		/// <summary>
		/// 画像ID
		/// </summary>
		public string ImageId { get; set; }

		/// <summary>
		/// 解除に必要なダンジョンのID
		/// </summary>
		public long UnlockDungeonId { get; set; }

		/// <summary>
		/// ダンジョン名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// ダンジョン説明開始時文章ID
		/// </summary>
		public string StartTextId { get; set; }

		/// <summary>
		/// ダンジョン説明終了時文章ID
		/// </summary>
		public string EndTextId { get; set; }

		/// <summary>
		/// 行動総数
		/// </summary>
		public int ActionCount { get; set; }

		/// <summary>
		/// ダンジョンの制限時間
		/// </summary>
		public int LimitTime { get; set; }

		/// <summary>
		/// 各行動に割り振られる出現率
		/// </summary>
		public int BattleActionWeight { get; set; }

		/// <summary>
		/// The treasure, trap, past and nothing weights sit alongside BattleActionWeight, one per
		/// action kind.
		/// </summary>
		public int TreasureActionWeight { get; set; }

		public int TrapActionWeight { get; set; }

		public int PastActionWeight { get; set; }

		public int NothingActionWeight { get; set; }

		/// <summary>
		/// 出現敵グループID
		/// </summary>
		public long EnemyGroupId { get; set; }

		/// <summary>
		/// ボス敵ID
		/// </summary>
		public long BossEnemyId { get; set; }

		/// <summary>
		/// 出現宝箱グループID
		/// </summary>
		public long TreasureBoxGroupId { get; set; }
	}
}
