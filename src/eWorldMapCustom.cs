/// <summary>
/// Three entries valued 0 to 2, from UPGRADE to TRANSFER; MAX is 3 and works as their count.
/// </summary>
public enum eWorldMapCustom
{
	UPGRADE,
	DISMANTLE,
	TRANSFER,
	MAX,
}
