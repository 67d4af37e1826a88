/// <summary>
/// Slots of CharaInfo's job pair: the index into s.JobLabel.
/// </summary>
public enum eCharaJob
{
	MAIN,
	SUB,
}
