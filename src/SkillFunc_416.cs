/*
 * Clears bad states selected by m_ParamA and removes all debuffs from the target. The AI uses the
 * same counts both to decide whether to cast and to rank targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_416 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Bad states are healed before debuffs are removed. The removal message appears only when
        // RemoveDebuffStateAll returns true.
        BadStateHeal(m_ParamA, pTarget );

        if ( pTarget.RemoveDebuffStateAll() ){
            pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE);
        }

        yield break;
    }

    /// <summary>
    /// AI가 이 스킬을 사용하는지 리턴한다.
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="pTarget"></param>
    /// <returns></returns>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        //異常には掛かっている場合はtrue
        if ( GetBadStateNum(m_ParamA, pTarget) > 0 ){ return true; }
        //DEBUFFを一つでも消すことが出来ればtrue
        if ( GetDeleateDebuffNum(pTarget) > 0 ){ return true; }
        // Nothing would be removed, so the cast is skipped.
        return false;
    }

    /// <summary>
    /// ターンエンドに使う場合の対象の優先順位のスコアを返す
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="pTarget"></param>
    /// <returns></returns>
    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        // Every removable state is worth 10 points. For example, 2 bad states and 1 debuff score
        // (2+1)*10 = 30.
        return (GetBadStateNum(m_ParamA, pTarget) + GetDeleateDebuffNum(pTarget)) * 10;
    }

}
