/// <summary>
/// Two sequences, where Main is 0 and the default value, and ModeSelect is 1.
/// </summary>
public enum eTitleSeq
{
	Main,
	ModeSelect,
}
