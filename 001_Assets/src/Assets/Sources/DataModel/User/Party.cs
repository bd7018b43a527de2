namespace QuaviRex.DataModel.User
{
	/// <summary>
	/// プレイヤーデータ：パーティ
	/// </summary>
	public class Party
	{
		/// <summary>
		/// プレイヤーデータID
		/// </summary>
		public long PlayerDataId { get; set; }

		/// <summary>
		/// 編成キャラクターデータの0番ID
		/// </summary>
		public long CharaDataId0 { get; set; }

		/// <summary>
		/// 編成キャラクターデータの1番ID
		/// </summary>
		public long CharaDataId1 { get; set; }

		/// <summary>
		/// 編成キャラクターデータの2番ID
		/// </summary>
		public long CharaDataId2 { get; set; }


		/// <summary>
		/// リーダーキャラクターデータのID
		/// </summary>
		public long LeaderCharaDataId { get; set; }

	}
}
