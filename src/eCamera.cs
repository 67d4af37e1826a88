/// <summary>
/// Index into a map's ZoomSize: 0 is the nearest zoom (Z1), used for battle close-ups.
/// </summary>
public enum eCamera
{
	BATTLE = 0,
}
