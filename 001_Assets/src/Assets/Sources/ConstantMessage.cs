/// <summary>
/// Fixed Japanese UI strings for quest log headers, empty or unset values, elapsed-time suffixes
/// and the logged-in status.
/// </summary>
public static class ConstantMessage
{
	public const string QuestLogSubjectEnd = "探索を終了しました";

	public static readonly string QuestLogSubjectStart = "探索を開始します";

	public static readonly string None = "無し";

	public static readonly string NotSet = "設定されていません";

	public static readonly string BeforeDate = "日前";

	public static readonly string BeforeTime = "時間前";

	public static readonly string LoggedIn = "ログイン中";
}
