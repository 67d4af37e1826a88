/// <summary>
/// Four entries valued 0 to 3, from BUY to EQUIP; MAX is 4 and works as their count.
/// </summary>
public enum eWorldMapShop
{
	BUY,
	SELL,
	TRY,
	EQUIP,
	MAX,
}
