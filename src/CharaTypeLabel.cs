/// <summary>
/// Character types, numbered implicitly from NONE = 0; the random recruit draws a type from 1 to MAX - 1.
/// </summary>
public enum CharaTypeLabel
{
	NONE,
	/// <summary>
	/// MAX is the label count, counting NONE.
	/// </summary>
	MAX
}
