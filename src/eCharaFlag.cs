/// <summary>
/// Slots of a map enemy's condition flags (MAP_ENEMY.Flag2, copied to s.CharaFlag). Slots 1 to 4
/// follow the summon code (escape, stage clear, NPC, use map). Slot 3 is the one the AI reads to
/// let an enemy move, so CAN_MOVE shares it; DEAD takes the first slot, which no summon sets.
/// </summary>
public enum eCharaFlag
{
	DEAD = 0,
	USE_ESCAPE = 1,
	SHOW_STAGE_CLEAR = 2,
	NPC = 3,
	CAN_MOVE = 3,
	USE_MAP = 4,
}
