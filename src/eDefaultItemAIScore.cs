/// <summary>
/// AI score of an item effect. A cured ailment counts 10, as for skills (SkillFunc GetBestScore).
/// </summary>
public enum eDefaultItemAIScore
{
	STATUS_RECOVERY = 10,
}
