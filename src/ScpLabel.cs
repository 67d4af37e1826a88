/// <summary>
/// Event script labels, numbered implicitly from NONE = 0.
/// </summary>
public enum ScpLabel
{
	NONE,
	SCP_NEWGAME_DS01,
	SCP_NEWGAME_CS01,
	SCP_WORLD_MAP_INIT_DS,
	SCP_WORLD_MAP_INIT_CS,
	SCP_WORLD_MAP_START_DS,
	SCP_WORLD_MAP_START_CS,
	// The first stage's scripts, named after their files as the rows above are.
	SCP_CAT01_INIT,
	SCP_CAT01_RULE,
	SCP_CAT01_CLEAR,
	// The second stage's clear script.
	SCP_CAT02_CLEAR,
	Num
}
