/// <summary>
/// Two sides, where L is 0 and the default value, and R is 1.
/// </summary>
public enum eScpBustupDirect
{
	L,
	R,
}
