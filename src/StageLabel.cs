/// <summary>
/// Stage labels, numbered implicitly from NONE = 0, the dog story's before the cat story's. The trial
/// plays the cat story and stops at DF.TRIAL_LAST_STAGE, STAGE_CAT07, and every stage after it; of the
/// cat stages before it only the first two are named.
/// </summary>
public enum StageLabel
{
	NONE,
	STAGE_DOG01,
	STAGE_CAT01,
	STAGE_CAT02,
	STAGE_CAT07,
	/// <summary>
	/// MAX is 151, the bound that the story-stage scans use; the stages between are unnamed.
	/// </summary>
	MAX = 151
}
