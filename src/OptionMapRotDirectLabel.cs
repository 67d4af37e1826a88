/// <summary>
/// Values of the map-rotation option: 1 swaps the turn directions of L2 and R2.
/// </summary>
public enum OptionMapRotDirectLabel
{
	RIGHT,
	LEFT
}
