/// <summary>
/// Map chip colours. NONE is 0 and the nine colours are 1 to 9: ChipRendererController keeps colour N
/// on renderer N - 1 and has ten flag slots.
/// </summary>
public enum MapChipColorLabel
{
	NONE,
	MOVE,
	ATTACK,
	ATTACK_OUTSIDE,
	RANGE,
	ZOC,
	SET_CHARA,
	TRAP01,
	TRAP02,
	TRAP03,
	/// <summary>
	/// Max is 10, the label count counting NONE, and sizes the material array.
	/// </summary>
	Max
}
