/// <summary>
/// Five entries valued 0 to 4, from OPTION to TITLE; MAX is 5 and works as their count.
/// </summary>
public enum eWorldMapSystemMenu
{
	OPTION,
	KEY_CONFIG,
	MANUAL,
	TROPHY,
	TITLE,
	MAX,
}
