/// <summary>
/// Values of the auto-battle button option: 0 is a long press, 1 a single press.
/// </summary>
public enum OptionAiChangeLabel
{
	LONG,
	ONE
}
