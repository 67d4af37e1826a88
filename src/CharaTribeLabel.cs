/// <summary>
/// Tribes, numbered implicitly from NONE = 0 in the order the jobs use: dog, cat, lizard.
/// </summary>
public enum CharaTribeLabel
{
	NONE,
	DOG,
	CAT,
	LIZ,
	OTHER,
	/// <summary>
	/// MAX is the label count, counting NONE, and sizes the arrays indexed by tribe.
	/// </summary>
	MAX
}
