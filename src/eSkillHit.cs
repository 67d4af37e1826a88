/// <summary>
/// Hit kinds where NONE is 0 and the default, and Num is 10, one past ETC.
/// </summary>
public enum eSkillHit
{
	NONE,
	PHYSICS,
	MAGIC,
	STATE_PHY,
	STATE,
	PARAM_A,
	PARAM_B,
	PAR_100,
	DEBUFF,
	ETC,
	Num,
}
