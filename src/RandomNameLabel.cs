/// <summary>
/// Random name labels, numbered implicitly from NONE = 0: for each tribe that a recruit can have, one
/// name more than the recruits that a party takes (DF.ADD_CHARA_MAX), so that one is always free.
/// </summary>
public enum RandomNameLabel
{
	NONE,
	DOG_A,
	DOG_B,
	DOG_C,
	DOG_D,
	DOG_E,
	DOG_F,
	DOG_G,
	DOG_H,
	DOG_I,
	DOG_J,
	DOG_K,
	DOG_L,
	DOG_M,
	DOG_N,
	DOG_O,
	CAT_A,
	CAT_B,
	CAT_C,
	CAT_D,
	CAT_E,
	CAT_F,
	CAT_G,
	CAT_H,
	CAT_I,
	CAT_J,
	CAT_K,
	CAT_L,
	CAT_M,
	CAT_N,
	CAT_O,
	LIZ_A,
	LIZ_B,
	LIZ_C,
	LIZ_D,
	LIZ_E,
	LIZ_F,
	LIZ_G,
	LIZ_H,
	LIZ_I,
	LIZ_J,
	LIZ_K,
	LIZ_L,
	LIZ_M,
	LIZ_N,
	LIZ_O,
	/// <summary>
	/// MAX is the label count, counting NONE.
	/// </summary>
	MAX
}
