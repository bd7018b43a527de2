/// <summary>
/// ダンジョン画面の定義。END_TYPE はクエストの終わり方（QuestResultData.endType の値。1 がクリア）。
/// </summary>
public static class Script_DungeonScene
{
	public enum END_TYPE
	{
		GAME_OVER = 0,
		CLEAR = 1,
	}
}
