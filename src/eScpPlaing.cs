/// <summary>
/// Four play states in declaration order, from NONE at 0 to END at 3.
/// </summary>
public enum eScpPlaing
{
	NONE,
	LOADING,
	PLAING,
	END,
}
