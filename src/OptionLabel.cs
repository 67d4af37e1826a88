/// <summary>
/// Enumerates option labels with implicit values starting at 0 for NONE; the trailing Num equals
/// 23, the number of members preceding it.
/// </summary>
public enum OptionLabel
{
	NONE,
	OPTION_BGM,
	OPTION_SE,
	OPTION_BUSTUP_VIEW,
	OPTION_CSL_DIRECT,
	OPTION_MAP_ROT_DIRECT,
	OPTION_GRID_VIEW,
	OPTION_MAP_CSL_REP_START,
	OPTION_MAP_CSL_REP_TIME,
	OPTION_VIB,
	OPTION_SKILL_TYPE,
	OPTION_MOVE_TYPE,
	OPTION_NOT_SKILL_VIEW,
	OPTION_AUTO_SAVE,
	OPTION_GAME_MODE,
	OPTION_AI_CHAMGE,
	OPTION_AI_TURN,
	OPTION_LANGUAGE,
	OPTION_DAMAGE_BONUS,
	OPTION_DOF,
	OPTION_MESSAGE,
	OPTION_SMAA,
	OPTION_COMMAND,
	Num
}
