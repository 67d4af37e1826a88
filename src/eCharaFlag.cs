/// <summary>
/// Slots of a map enemy's condition flags (MAP_ENEMY.Flag2, copied to s.CharaFlag). Slots 1 to 4
/// follow the summon code (escape, stage clear, NPC, use map). Slot 3 is the one the AI reads to
/// let an enemy move, so CAN_MOVE shares it. DEAD is slot 2, the one Seq_Battle_MapRotation reads
/// to leave an enemy off the map; summons set it to 0.
/// </summary>
public enum eCharaFlag
{
	DEAD = 2,
	USE_ESCAPE = 1,
	SHOW_STAGE_CLEAR = 2,
	NPC = 3,
	CAN_MOVE = 3,
	USE_MAP = 4,
}
