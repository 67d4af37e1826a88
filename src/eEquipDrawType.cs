/// <summary>
/// Index into an equipment's IconName variants: the weapon alone, the weapon with a shield, and the
/// weapon with any other off-hand item.
/// </summary>
public enum eEquipDrawType
{
	WEAPON,
	SILD_WEAPON,
	FLICK_WEAPON,
}
