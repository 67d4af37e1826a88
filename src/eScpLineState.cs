/// <summary>
/// Seven line states in declaration order, with init at 0 as the default and end at 6.
/// </summary>
public enum eScpLineState
{
	init,
	active,
	check,
	check2,
	check3,
	load,
	end,
}
