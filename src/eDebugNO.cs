/// <summary>
/// Value of a debug flag stored in Dbg_Param: 0 is off, 1 is on.
/// </summary>
public enum eDebugNO
{
	NO,
	YES,
}
