/// <summary>
/// Icon types where NONE is 0 and the default, and MAX is 5, one past OTHER.
/// </summary>
public enum eStateIconType
{
	NONE,
	BUFF,
	DEBUFF,
	BAD,
	OTHER,
	MAX,
}
