/// <summary>
/// Only flags the skill as a user-dying type; nothing else is overridden.
/// </summary>
public class SkillFunc_497 : SkillFuncBase
{
	public override bool GetType_UserDying()
	{
		return true;
	}
}
