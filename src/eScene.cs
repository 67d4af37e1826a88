/// <summary>
/// Seven scene sequences valued 0 to 6; the numbers in the names are not their values.
/// </summary>
public enum eScene
{
	Seq_100_SystemInit,
	Seq_300_Title,
	Seq_301_ModeSelect,
	Seq_400_Force,
	Seq_500_Battle,
	Seq_600_Save,
	Seq_700_EndRoll,
}
