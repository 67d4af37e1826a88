/// <summary>
/// Attack elements, numbered implicitly from NONE = 0. WEPON takes the element of the user's weapon.
/// </summary>
public enum ElementTypeLabel
{
	NONE,
	PHYSICS,
	FIRE,
	WATER,
	WIND,
	NOTHING,
	WEPON,
	Num
}
