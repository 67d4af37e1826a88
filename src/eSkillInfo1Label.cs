/// <summary>
/// Rows of the first skill info page (UISkillInfoSub_Page1.m_Child), in the order they are listed;
/// MAX is the row count.
/// </summary>
public enum eSkillInfo1Label
{
	TYPE,
	ELEMENT,
	RANGE,
	AREA,
	POW,
	USEMP,
	MAX,
}
