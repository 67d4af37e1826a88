/// <summary>
/// Target types where NONE is 0 and the default, and Num is 8, one past T.
/// </summary>
public enum eTargetType
{
	NONE,
	E,
	P1,
	P2,
	M,
	NOT,
	ALL,
	T,
	Num,
}
