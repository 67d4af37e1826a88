/// <summary>
/// Skill categories where ALL is 0 and the default, and MAX is 4, one past UNIQUE.
/// </summary>
public enum eSkillCategory
{
	ALL,
	MAIN,
	SUB,
	UNIQUE,
	MAX,
}
