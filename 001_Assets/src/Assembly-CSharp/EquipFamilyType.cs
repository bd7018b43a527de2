/// <summary>
/// Equipment family ids backed by int: None is 0, Sword to Staff take 1 to 5, HeavyArmor to Robe
/// take 6 to 8.
/// </summary>
public enum EquipFamilyType : int
{
	None,
	Sword,
	Spear,
	Gun,
	Bow,
	Staff,
	HeavyArmor,
	LightArmor,
	Robe
}
