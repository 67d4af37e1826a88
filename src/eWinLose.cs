/// <summary>
/// Outcome kinds where NONE is 0 and the default, and Num is 5, one past EVENT.
/// </summary>
public enum eWinLose
{
	NONE,
	DEAD,
	ALL,
	TURN,
	EVENT,
	Num,
}
