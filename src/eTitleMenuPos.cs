/// <summary>
/// Five menu positions valued 0 to 4, with CONTINUE as the default; MAX is 5.
/// </summary>
public enum eTitleMenuPos
{
	CONTINUE,
	NEW_GAME,
	LOAD_GAME,
	OPTIONS,
	KEY_CONFIG,
	MAX,
}
