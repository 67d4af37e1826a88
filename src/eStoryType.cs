/// <summary>
/// Story types where NONE is 0 and the default, and Num is 7, one past CS_TRUE.
/// </summary>
public enum eStoryType
{
	NONE,
	DS,
	CS,
	DS_WAR,
	DS_TRUE,
	CS_WAR,
	CS_TRUE,
	Num,
}
