/// <summary>
/// Values of the auto-battle duration option: 0 continues, 1 lasts one turn.
/// </summary>
public enum OptionAiTurnLabel
{
	CONT,
	TURN
}
