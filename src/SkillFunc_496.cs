/// <summary>
/// Costs ten percent of the user's HP parameter, rounded down: 95 gives 9.
/// </summary>
public class SkillFunc_496 : SkillFuncBase
{
	public override int GetUseHpCost(CharaInfo pUse)
	{
		return pUse.GetParam(eCharaParam.HP) * 10 / 100;
	}
}
