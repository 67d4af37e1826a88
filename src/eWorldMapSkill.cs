/// <summary>
/// Three entries valued 0 to 2, from SKILL_TREE to SKILL_CHECK; MAX is 3 and works as their count.
/// </summary>
public enum eWorldMapSkill
{
	SKILL_TREE,
	PASSIVE,
	SKILL_CHECK,
	MAX,
}
