/// <summary>
/// Twelve talk states; the default value 0 is Overhalf, and None is last at 11.
/// </summary>
public enum TalkState
{
	Overhalf,
	Lesshalf,
	Lessten,
	Weird,
	Cute,
	Common,
	Rare,
	SuperRare,
	Evasion,
	Friend,
	Other,
	None
}
