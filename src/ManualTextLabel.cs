/// <summary>
/// Manual text labels, numbered implicitly from NONE = 0.
/// </summary>
public enum ManualTextLabel
{
	NONE,
	Num
}
