/// <summary>
/// Script text labels (first table), numbered implicitly from NONE = 0.
/// </summary>
public enum ScpText1Label
{
	NONE,
	Num
}
