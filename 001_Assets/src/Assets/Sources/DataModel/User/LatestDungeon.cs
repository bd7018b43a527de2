using System;

namespace QuaviRex.DataModel.User
{
	/// <summary>
	/// プレイヤーデータ：ダンジョン挑戦情報
	/// </summary>
	public class LatestDungeon
	{
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public long PlayerDataId { get; set; }

		/// <summary>
		/// プレイヤーのダンジョンID
		/// </summary>
		public long DungeonDataId { get; set; }

		/// <summary>
		/// 開始時間
		/// </summary>
		public DateTime StartTime { get; set; }

		/// <summary>
		/// 終了時間
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// 探索上で使う乱数種
		/// </summary>
		public int QuestSeed { get; set; }

		/// <summary>
		/// ダンジョン結果
		/// </summary>
		public int QuestResult { get; set; }

		/// <summary>
		/// 即終了するか
		/// </summary>
		public bool UseNowEnd { get; set; }

		/// <summary>
		/// EXPUPアイテムを使用したか
		/// </summary>
		public bool UseExpUp { get; set; }

		/// <summary>
		/// レアドロップアップアイテムを使用したか
		/// </summary>
		public bool UseRareDropUp { get; set; }
	}
}
