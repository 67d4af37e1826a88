/// <summary>
/// Rune drop labels, numbered implicitly from NONE = 0.
/// </summary>
public enum DropRuneLabel
{
	NONE,
	Num
}
