/// <summary>
/// Three values with no count member: OK is 0 and the default, HIDE is 1 and NG is 2.
/// </summary>
public enum rPad_AB_ASSIGN
{
	OK,
	HIDE,
	NG,
}
