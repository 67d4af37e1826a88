/*
 * Gives the target BUF_ZOC_ADD for four turns and records pUse as the source. The AI skips targets
 * that already have it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_404 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ZOC_ADD, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if ( !pTarget.IsState(StateLabel.BUF_ZOC_ADD) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
