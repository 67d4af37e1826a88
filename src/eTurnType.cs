/// <summary>
/// Turn types where NUM is 3 but the count member Num, differing only in case, is 6.
/// </summary>
public enum eTurnType
{
	NONE,
	TURN,
	ALL,
	NUM,
	ONE,
	FUNC,
	Num,
}
