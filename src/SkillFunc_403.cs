/*
 * Tries to place DEB_ALL_P_DW of strength m_ParamB on the target for four turns. The roll uses
 * m_ParamA as the resist input, and hit_flag is not consulted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_403 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
        
        pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // SkillViewFlag is cleared first, so a failed roll can be detected once the block below
        // has run.
        pTarget.SkillViewFlag = false;

        var regi = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);

        if (StateCheck(pTarget, StateLabel.NONE, regi))
        {
            // The flag is set before the pause, which marks the target as affected.
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);

            yield return WaitTime(0.4f);
        }

        // If the roll failed, the target shows VIEW_MISS in place of an effect.
        if ( pTarget.SkillViewFlag == false ){
            pTarget.SetDamageView(StateLabel.VIEW_MISS);
        }

    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if ( !pTarget.IsState(StateLabel.DEB_ALL_P_DW) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
