/*
 * Grants a one-action attack buff of (Hate + 1) / m_ParamB, truncated. For example, Hate 9 and
 * ParamB 5 gives 2.
 */
using UnityEngine;

public class SkillFunc_390 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        int hate = ((pUse.s.Hate + 1) / m_ParamB);
        pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HATE_HI, hate, eTurnType.ONE, 1);
    }
}
