/// <summary>
/// Effect labels, numbered implicitly from NONE = 0 in the order of the numbers in their names.
/// EOL follows the last effect and MAX follows EOL; both are markers, not effects.
/// </summary>
public enum EffectLabel
{
	NONE,
	BTL_001_WEAPON,
	BTL_011_HIT_XCROSS,
	BTL_027_BUFF_GREEN,
	BTL_031_BUFF_ALL,
	BTL_039_STATUS_DOWN_RED,
	BTL_040_STATUS_DOWN_BLUE,
	BTL_041_STATUS_DOWN_GREEN,
	BTL_042_STATUS_DOWN_YELLOW,
	BTL_043_STATUS_DOWN_WHITE,
	BTL_045_STATUS_DOWN_ALL,
	BTL_046_HEAL_S,
	BTL_049_HEAL_CURE2,
	BTL_052_HEAL_MP,
	BTL_053_HEAL_ALL,
	BTL_053_HEAL_ALL2,
	BTL_059_DEATH_HIT,
	BTL_060_REFLECTION_HIT,
	BTL_088_GAME_DEAD,
	BTL_089_GAME_OUT,
	BTL_153_TELEPORT_OUT,
	BTL_154_TELEPORT_IN,
	BTL_164_WEAPON_SWORD_NORMAL,
	BTL_171_DRAIN_RED_FLY,
	BTL_172_DRAIN_BLUE_FLY,
	BTL_173_DRAIN_ALL_FLY,
	BTL_247_BODYSLUM2,
	BTL_250_GUTS,
	BTL_252_PARRY,
	BTL_261_BERSERKER,
	SYS_001_TREASURE_BOX,
	SYS_004_BP_FLY,
	EOL,
	/// <summary>
	/// MAX is the label count, counting NONE and EOL, and sizes the arrays indexed by effect.
	/// </summary>
	MAX
}
