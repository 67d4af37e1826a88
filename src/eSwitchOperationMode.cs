/// <summary>
/// Three modes with no count member: NONE is 0, HANDHELD is 1 and CONSOLE is 2.
/// </summary>
public enum eSwitchOperationMode
{
	NONE,
	HANDHELD,
	CONSOLE,
}
