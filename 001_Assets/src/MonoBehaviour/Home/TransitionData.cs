/// <summary>
/// 画面遷移先で開くタブやガチャ（ホームのバナー・お知らせページから指定し、遷移先で読んで消す）。
/// </summary>
public static class TransitionData
{
	public enum TD_TYPE
	{
		QUEST_NORMAL,
		QUEST_EVENT,
		QUEST_MULTI,
		GACHA,
	}

	// 指定があるか
	public static bool IsEnable { get; private set; }

	public static TD_TYPE Type { get; private set; }

	// 開くガチャ（-1 は指定なし）
	public static int GachaId { get; private set; }

	public static void SetTransitionType(TD_TYPE type, int gachaId = -1)
	{
		IsEnable = true;
		Type = type;
		GachaId = gachaId;
	}

	public static void InitTransitionType()
	{
		IsEnable = false;
		GachaId = -1;
	}
}
