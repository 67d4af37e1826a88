/// <summary>
/// Sound effect labels, numbered implicitly from NONE = 0. The sound manager registers each one under
/// its value, and jingles are played by that value too. EOL follows the last sound and MAX follows EOL.
/// </summary>
public enum SEFileLabel
{
	NONE,
	SE_SYS_01,
	SE_SYS_02,
	SE_SYS_03,
	SE_SYS_04,
	SE_SYS_05,
	SE_SYS_06,
	SE_SYS_07,
	SE_SYS_08,
	SE_SYS_11,
	SE_SYS_12,
	SE_SYS_13,
	SE_SYS_14,
	ME_13_START_BATTLE,
	ME_14_START_TURN,
	JIN_LVUP,
	EOL,
	/// <summary>
	/// MAX is the label count, counting NONE and EOL.
	/// </summary>
	MAX
}
