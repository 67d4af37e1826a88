/// <summary>
/// Sound effect labels, numbered implicitly from NONE = 0. The sound manager registers each one under
/// its value, and jingles are played by that value too. EOL follows the last sound and MAX follows EOL.
/// </summary>
public enum SEFileLabel
{
	NONE,
	SE_SYS_01,
	// SE_n: the numbers that the code plays by number only (PlaySE(n): 2 to 6, 15 a script's message,
	// 16 the title's press-any-key, 26 a dialog opening, 21 to 36 the battle and menu sounds) and those
	// between; the source gives no names for them, so the named labels sit after them.
	SE_2,
	SE_3,
	SE_4,
	SE_5,
	SE_6,
	SE_SYS_07,
	SE_SYS_08,
	SE_SYS_11,
	SE_SYS_12,
	SE_SYS_13,
	SE_SYS_14,
	ME_13_START_BATTLE,
	ME_14_START_TURN,
	SE_15,
	SE_16,
	SE_17,
	SE_18,
	SE_19,
	SE_20,
	SE_21,
	SE_22,
	SE_23,
	SE_24,
	SE_25,
	SE_26,
	SE_27,
	SE_28,
	SE_29,
	SE_30,
	SE_31,
	SE_32,
	SE_33,
	SE_34,
	SE_35,
	SE_36,
	SE_SYS_02,
	SE_SYS_03,
	SE_SYS_04,
	SE_SYS_05,
	SE_SYS_06,
	JIN_LVUP,
	EOL,
	/// <summary>
	/// MAX is the label count, counting NONE and EOL.
	/// </summary>
	MAX
}
