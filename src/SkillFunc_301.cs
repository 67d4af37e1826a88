/*
 * Gives the user ONE_HIT_P_UP of m_ParamB, typed eTurnType.ONE with count 1.
 */
using UnityEngine;
//使用者 防御バフ
public class SkillFunc_301 : SkillFuncBase 
{
    //個別処理
    public override void SetOneSkill( CharaInfo pUse )
    {
        pUse.SetStateParam( StateLabel.ONE_HIT_P_UP, m_ParamB, eTurnType.ONE, 1 );
    }
}
