/// <summary>
/// Values of the message option: 0 types the text out, 1 shows it all at once.
/// </summary>
public enum OptionMessageLabel
{
	ONE,
	ALL
}
