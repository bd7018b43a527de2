using System;

/// <summary>
/// プレイヤーデータから引くゲーム全体の値（チュートリアル進行・称号アイコン・表情番号）。
/// </summary>
public static class GameData
{
	// チュートリアル進行の完了値（コーチ名決定後の更新で 6 になる。スキップでも 6）
	private const int TUTORIAL_END = 6;

	// 称号（ランク）アイコンの置き場所
	private const string GRADE_ICON_PATH = "new/Icon/Grade/grade_icon_";

	/// <summary>
	/// チュートリアルの進行度（trn_user_player.tutorial_progress）。ユーザーデータが無ければ 0
	/// </summary>
	public static int GetTutorialProgress()
	{
		var userTable = WebApi.GI().trnUserTable;
		if (userTable == null || userTable.trn_user_player == null || userTable.trn_user_player.Length == 0)
		{
			return 0;
		}
		return userTable.trn_user_player[0].tutorial_progress;
	}

	public static bool IsTutorialEnd()
	{
		return TUTORIAL_END <= GetTutorialProgress();
	}

	/// <summary>
	/// 称号アイコンのパス
	/// </summary>
	public static string GetGradePath(int rank)
	{
		return GRADE_ICON_PATH + rank;
	}

	/// <summary>
	/// 表情名（"joy" など）から顔画像の番号を返す。知らない名前は通常の表情
	/// </summary>
	public static int getExpressionId(string expression)
	{
		AssetLoader.FaceTextureElement.Expression id;
		if (!string.IsNullOrEmpty(expression) && Enum.TryParse(expression.Trim(), true, out id))
		{
			return (int)id;
		}
		return (int)AssetLoader.FaceTextureElement.Expression.Normal;
	}
}
