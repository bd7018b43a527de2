/// <summary>
/// Twelve action kinds with default numbering, from Start at 0 to Continue at 11.
/// </summary>
public enum ActionType
{
	Start,
	Explore,
	Battle,
	TreasureBox,
	Trap,
	Meet,
	Nothing,
	End,
	BossBattle,
	Clear,
	Failed,
	Continue
}
