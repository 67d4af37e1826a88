/// <summary>
/// Two kinds, where MANUAL is 0 and BUY is 1; MAX is 2 and works as their count.
/// </summary>
public enum eTryEquip
{
	MANUAL,
	BUY,
	MAX,
}
