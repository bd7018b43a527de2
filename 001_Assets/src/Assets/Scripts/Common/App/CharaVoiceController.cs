namespace Assets.Scripts.Common.App
{
	/// <summary>
	/// キャラクターボイス
	/// </summary>
	public class CharaVoiceController
	{
		/// <summary>
		/// ボイスの場面 mst_chara_voice.situation
		/// 1: 探索開始, 2: コンティニュー, 4: クリア, 5: 失敗（QuestStartButtonControl, QuestMenuManager が数値で指定）
		/// </summary>
		public enum CharaVoiceType
		{
			/// <summary>特技（スキル）使用</summary>
			USE_TOKUGI = 3,
		}
	}
}
