/// <summary>
/// Script end kinds valued 0 to 9; NONE is 0, so an unset field reads NONE.
/// </summary>
public enum eScpEnd
{
	NONE,
	END,
	WORLD_MAP,
	ENDING,
	BATTLE_START,
	BATTLE_TURN,
	BATTLE_PHASE_CHENGE,
	BATTLE_CLEAR,
	TITLE_MAIN,
	SCP_TEST,
}
