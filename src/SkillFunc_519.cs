/// <summary>
/// Gives the target a knockback boost of m_ParamA and BUF_KNOCKBACK_INVALID, both as TURN states;
/// the AI casts while either is missing.
/// </summary>
public class SkillFunc_519 : SkillFuncBase
{
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_KNOCKBACK_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_KNOCKBACK_INVALID, 0, eTurnType.TURN, 4, pUse);
        yield break;
    }


    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_KNOCKBACK_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_KNOCKBACK_INVALID))
        {
            return true;
        }
        return false;
    }
}
