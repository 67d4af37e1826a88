/// <summary>
/// Three commands valued 0 to 2, with STATUS as the default; MAX is 3 and works as their count.
/// </summary>
public enum eStatusCommand
{
	STATUS,
	SKILL,
	EQUIP,
	MAX,
}
