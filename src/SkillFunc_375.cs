/*
 * Sets a one-shot ONE_MAT_P_UP_BAD state on the user, valued m_ParamB.
 */
using UnityEngine;

public class SkillFunc_375 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_MAT_P_UP_BAD, m_ParamB, eTurnType.ONE, 1);
    }
}
