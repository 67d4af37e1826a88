/// <summary>
/// Base BP of a battle event, before GetBPParam's bonuses. Both take 10, the least BP a skill
/// gives (GetBPParam_Skill).
/// </summary>
public enum eBpLabel
{
	ATTACK = 10,
	CRITICAL = 10,
}
