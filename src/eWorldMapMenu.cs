/// <summary>
/// Nine menu entries valued 0 to 8, from CHARA to SYSTEM; MAX is 9 and works as their count.
/// </summary>
public enum eWorldMapMenu
{
	CHARA,
	FORMATION,
	FREE_BATTLE,
	ITEM,
	SHOP,
	CUSTOM,
	SAVE,
	LOAD,
	SYSTEM,
	MAX,
}
