/*
 * Gives the user a one-use ONE_HIT_P_DW state of strength m_ParamB.
 */
using UnityEngine;

public class SkillFunc_412 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam( StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1 );
    }
}
