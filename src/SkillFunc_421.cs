/*
 * Tries to inflict BAD_SLOW for four turns using the bad-state resist with m_ParamA. The roll
 * ignores hit_flag, and a failed roll shows VIEW_MISS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_421 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        var regi = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);
        
        pDamageText.SetAddParam(StateLabel.BAD_SLOW, regi);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The flag is cleared here so the check after the block can tell whether the slow landed.
        pTarget.SkillViewFlag = false;

        var regi = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);

        if (StateCheck(pTarget, StateLabel.BAD_SLOW, regi))
        {
            // This marks success before the state is applied and before the pause.
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);

            yield return WaitTime(0.4f);
        }

        // This runs only when the roll failed.
        if ( pTarget.SkillViewFlag == false ){
            pTarget.SetDamageView(StateLabel.VIEW_MISS);
        }

    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The AI skips targets that are already slowed.
        if ( !pTarget.IsState(StateLabel.BAD_SLOW) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
