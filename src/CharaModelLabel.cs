/// <summary>
/// Character model labels, numbered implicitly from NONE = 0.
/// </summary>
public enum CharaModelLabel
{
	NONE,
	/// <summary>
	/// MAX is the label count, counting NONE.
	/// </summary>
	MAX
}
