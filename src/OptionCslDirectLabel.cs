/// <summary>
/// Values of the cursor-direction option: 0 is the default stick mapping, 1 the turned one.
/// </summary>
public enum OptionCslDirectLabel
{
	RIGHTUP,
	LEFTUP
}
