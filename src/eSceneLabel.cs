/// <summary>
/// Scene labels where None is 0 and the default; Max is 8, one past Ending.
/// </summary>
public enum eSceneLabel
{
	None,
	SystemInit,
	Common,
	Title,
	WorldMap,
	Battle,
	Load,
	Ending,
	Max,
}
