/// <summary>
/// Script text labels (second table), numbered implicitly from NONE = 0.
/// </summary>
public enum ScpText2Label
{
	NONE,
	Num
}
