/*
 * Gives the target BUF_KNOCKBACK_INVALID for four turns. The AI casts it only where that state is
 * absent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ノックバック無効化
/// </summary>
public class SkillFunc_413 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The value is 0 because the state carries no strength. Only its presence matters.
        pTarget.SetStateParam(StateLabel.BUF_KNOCKBACK_INVALID, 0, eTurnType.TURN, 4, pUse );
        
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if ( !pTarget.IsState(StateLabel.BUF_KNOCKBACK_INVALID) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }

}
