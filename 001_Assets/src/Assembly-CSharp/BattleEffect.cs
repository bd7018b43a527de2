/// <summary>
/// Nine battle effect kinds with default numbering, from Start at 0 to Continue at 8.
/// </summary>
public enum BattleEffect
{
	Start,
	PartyDamage,
	EnemyDamage,
	SkillHeal,
	SkillAction,
	PartyHeal,
	EnemySkillAction,
	End,
	Continue
}
