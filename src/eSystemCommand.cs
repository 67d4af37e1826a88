/// <summary>
/// Six commands valued 0 to 5, from UNIT_LIST to RETIRE; MAX is 6 and works as their count.
/// </summary>
public enum eSystemCommand
{
	UNIT_LIST,
	ITEM,
	SAVE,
	LOAD,
	SYSTEM,
	RETIRE,
	MAX,
}
