/// <summary>
/// Names ten screenshots valued 1 to 10 after NONE (0), and Num is 11, the count of values before
/// it.
/// </summary>
public enum EndingImageLabel
{
	NONE,
	ScreenShot_01,
	ScreenShot_02,
	ScreenShot_03,
	ScreenShot_04,
	ScreenShot_05,
	ScreenShot_06,
	ScreenShot_07,
	ScreenShot_08,
	ScreenShot_09,
	ScreenShot_10,
	Num
};
