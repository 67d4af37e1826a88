/// <summary>
/// Value of a per-character debug flag stored in Dbg_Param: off, on for everyone, or on only for
/// the player side or only for the enemy side.
/// </summary>
public enum eDebugChara
{
	NO,
	YES,
	CHARA,
	ENEMY,
}
