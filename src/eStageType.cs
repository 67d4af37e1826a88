/// <summary>
/// Stage types where NONE is 0 and the default, and Num is 4, one past FREE_BATTLE.
/// </summary>
public enum eStageType
{
	NONE,
	STORY_BATTLE,
	EVENT,
	FREE_BATTLE,
	Num,
}
