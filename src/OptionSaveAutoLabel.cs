/// <summary>
/// Values of the auto-save option: 0 is off, and 1 to 5 save every that many turns.
/// </summary>
public enum OptionSaveAutoLabel
{
	OFF,
	AS_1,
	AS_2,
	AS_3,
	AS_4,
	AS_5
}
