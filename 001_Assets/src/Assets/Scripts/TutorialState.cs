/// <summary>
/// チュートリアルの進行度（trn_user_player.tutorial_progress）の段階
/// </summary>
public static class TutorialState
{
	// リザルト後のホーム：Live2D のふれあい（タッチ吹き出し）を見る段階
	public const int SEE_LIVE2D_TOUCH_BUBBLE = 4;
}
