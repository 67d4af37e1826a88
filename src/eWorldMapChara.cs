/// <summary>
/// Four entries valued 0 to 3, from JOB to FAITH; MAX is 4 and works as their count.
/// </summary>
public enum eWorldMapChara
{
	JOB,
	SKILL,
	EQUIP,
	FAITH,
	MAX,
}
