/// <summary>
/// Five script states where NONE is 0, so a field never assigned reads NONE.
/// </summary>
public enum eScpState
{
	NONE,
	BATTLE,
	CLEAR,
	FORCE,
	TITLE,
}
