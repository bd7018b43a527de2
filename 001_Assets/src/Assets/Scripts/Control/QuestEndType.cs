/// <summary>
/// クエストの終わり方（QuestResultData.endType の値。1 がクリア）。
/// </summary>
public enum QuestEndType
{
	Game_over = 0,
	Clear = 1,
}
