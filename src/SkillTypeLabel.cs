/// <summary>
/// Skill types, numbered implicitly from NONE = 0.
/// </summary>
public enum SkillTypeLabel
{
	NONE,
	PHYSICE,
	MULTIHIT,
	MAGIC,
	HEAL,
	STATE,
	DEBUFF,
	PASSIVE,
	Num
}
