/// <summary>
/// Values of an on/off option as SaveData.option stores them: 0 is on, 1 is off.
/// </summary>
public enum OptionSwitchLabel
{
	ON,
	OFF
}
