/*
 * Gives the user one-use ONE_CRT_UP (m_ParamB) and ONE_BACK_ATTACK (m_ParamC) states.
 */
using UnityEngine;

public class SkillFunc_400 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_CRT_UP, m_ParamB, eTurnType.ONE, 1);
        pUse.SetStateParam(StateLabel.ONE_BACK_ATTACK, m_ParamC, eTurnType.ONE, 1);
    }
}
