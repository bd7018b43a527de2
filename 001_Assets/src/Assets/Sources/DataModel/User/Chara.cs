namespace QuaviRex.DataModel.User
{
	/// <summary>
	/// プレイヤーデータ：キャラクター
	/// </summary>
	public class Chara
	{
		/// <summary>
		/// キャラクター情報ID
		/// </summary>
		/// <value>キャラクター情報ID</value>
		public long CharaInfoId { get; set; }

		/// <summary>
		/// 名前
		/// </summary>
		/// <value>名前</value>
		public string Name { get; set; }

		/// <summary>
		/// 役職情報ID
		/// </summary>
		/// <value>役職情報ID</value>
		public long JobInfoId { get; set; }

		/// <summary>
		/// 画像ID
		/// </summary>
		/// <value>画像ID</value>
		public string ImageId { get; set; }

		/// <summary>
		/// HP
		/// </summary>
		/// <value>HP</value>
		public int Hp { get; set; }

		/// <summary>
		/// 攻撃力
		/// </summary>
		/// <value>攻撃力</value>
		public int Attack { get; set; }

		/// <summary>
		/// 防御力
		/// </summary>
		/// <value>防御力</value>
		public int Defence { get; set; }

		/// <summary>
		/// 速さ
		/// </summary>
		/// <value>速さ</value>
		public int Speed { get; set; }

		/// <summary>
		/// 探索
		/// </summary>
		/// <value>探索</value>
		public int Search { get; set; }

		/// <summary>
		/// キャラクターのレベル
		/// </summary>
		/// <remarks>
		/// キャラクターは経験値が減ることは無いので、上がるのみ。
		/// キャラクターのレベルは最低レベル未満にはならない。
		/// </remarks>
		/// <value>キャラクターのレベル</value>
		public int CharaLevel { get; set; }

		/// <summary>
		/// 探索に出ているか
		/// </summary>
		public bool ExploreSearch { get; set; }
	}
}
