/// <summary>
/// Four entries valued 0 to 3, from OPERATION to CHARA_SORT; MAX is 4 and works as their count.
/// </summary>
public enum eWorldMapForce
{
	OPERATION,
	CHARA_ADD,
	CHARA_DEL,
	CHARA_SORT,
	MAX,
}
