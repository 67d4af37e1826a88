/// <summary>
/// Rune labels, numbered implicitly from NONE = 0.
/// </summary>
public enum RuneLabel
{
	NONE,
	/// <summary>
	/// Num is the label count, counting NONE; an empty rune slot may hold it, so it sorts
	/// after every real rune.
	/// </summary>
	Num
}
