/// <summary>
/// Pages of the skill info window, as selected on its page button; the second page selects 1.
/// </summary>
public enum eSkillInfo_PageLabel
{
	PAGE_1,
}
