using System;

namespace QuaviRex.DataModel.User
{
	/// <summary>
	/// プレイヤーデータ基本情報
	/// </summary>
    public class Player
    {
        /// <summary>
        /// プレイヤーデータID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// プレイヤーのユーザーデータ参照先プレイヤーデータID
        /// </summary>
        public long RecordDataId { get; set; }

        /// <summary>
        /// プレイヤーの名前
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所有コイン量
        /// </summary>
        public int Coin { get; set; }

        /// <summary>
        /// 有償ジェム
        /// </summary>
        public int ChargeGem { get; set; }

        /// <summary>
        /// 無料ジェム
        /// </summary>
        public int FreeGem { get; set; }

        /// <summary>
        /// チュートリアルフラグ
        /// </summary>
		public int Tutorial { get; set; }

		/// <summary>
		/// チュートリアルフラグ 現状使ってません。
		/// </summary>
		public string TutorialFlag { get; set; }

        /// <summary>
        /// 編成キャラクターデータがある場合終了チェックした時間。ない場合はデータをリセットする。
        /// </summary>
        public DateTime DeltaCheckDate { get; set; }


		/// <summary>
		/// プレイヤーランク情報
		/// </summary>
		public int PlayerRank { get; set; }


		/// <summary>
		/// 名声
		/// </summary>
		public int Fame { get; set; }

		/// <summary>
		/// フレンド招待に使用したプレイヤーID
		/// </summary>
		public long InvitedId { get; set; }

		/// <summary>
		/// 触れ合いポイント
		/// </summary>
		public int FureaiPoint { get; set; }

		/// <summary>
		/// 最終ログイン日時
		/// ゲームスタート時に参照後現在日時に更新
		/// </summary>
		public DateTime LastLoginDate { get; set; }
    }
}
