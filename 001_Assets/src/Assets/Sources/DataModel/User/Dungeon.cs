namespace QuaviRex.DataModel.User
{
	/// <summary>
	/// プレイヤーデータ：ダンジョン
	/// </summary>
	public class Dungeon
	{
		/// <summary>
		/// ID
		/// </summary>
		public long Id;
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public long PlayerDataId;

		/// <summary>
		/// ダンジョン情報ID
		/// </summary>
		public long DungeonInfoId;

		/// <summary>
		/// 解放フラグ
		/// </summary>
		public int UnlockFlg;

		/// <summary>
		/// クリアフラグ
		/// </summary>
		public int ClearFlg;

		/// <summary>
		/// 挑戦回数
		/// </summary>
		public int TryCount;
	}
}
