/// <summary>
/// Quest outcomes; Failure is 0, so a default QuestResult reads as Failure.
/// </summary>
public enum QuestResult
{
	Failure,
	Success,
	Timeup,
	Lose
}
