/// <summary>
/// Random name labels, numbered implicitly from NONE = 0.
/// </summary>
public enum RandomNameLabel
{
	NONE,
	/// <summary>
	/// MAX is the label count, counting NONE.
	/// </summary>
	MAX
}
