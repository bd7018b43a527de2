/// <summary>
/// Buff icon kinds for four stats plus Other, numbered 0 to 4.
/// </summary>
public enum BuffIconType
{
	Attack,
	Defence,
	Speed,
	Search,
	Other
}
