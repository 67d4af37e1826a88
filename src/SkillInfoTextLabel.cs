/// <summary>
/// Skill description text labels, numbered implicitly from NONE = 0.
/// </summary>
public enum SkillInfoTextLabel
{
	NONE,
	Num
}
