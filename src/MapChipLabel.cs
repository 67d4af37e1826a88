/// <summary>
/// Terrain chip labels, numbered implicitly from NONE = 0.
/// </summary>
public enum MapChipLabel
{
	NONE,
	Num
}
