/// <summary>
/// Rune types. NONE is 0 and the types are 1 to 6 in the order of the rune list tabs (eRuneCategory),
/// which cast a tab number to this enum.
/// </summary>
public enum RuneTypeLabel
{
	NONE,
	RUNE_TYPE_PARAM,
	RUNE_TYPE_SPEC,
	RUNE_TYPE_RESIST,
	RUNE_TYPE_ADD,
	RUNE_TYPE_CASE,
	RUNE_TYPE_OTHER,
	Num
}
