/// <summary>
/// Unit types where NONE is 0 and the default, and MAX is 4, one past P_E.
/// </summary>
public enum eUType
{
	NONE,
	PLAYE,
	ENEMY,
	P_E,
	MAX,
}
