/// <summary>
/// Two party kinds: NormalQuest is 0, the default, and MultiQuest is 1.
/// </summary>
public enum PartyType
{
	NormalQuest,
	MultiQuest
}
