/// <summary>
/// Check results where OK is 0 and the default; NULL is an ordinary member valued 3, not a null
/// reference.
/// </summary>
public enum eUpgradeRuneCheck
{
	OK,
	EQUIP,
	CATEGORY,
	NULL,
}
