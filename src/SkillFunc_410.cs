using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_410 : SkillFuncBase
{
    /// <summary>
    /// スキル習得時にパラメータをセットする
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="pTarget"></param>
    /// <param name="hit_flag"></param>
    /// <param name="damage_info"></param>
    /// <returns></returns>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Lasts a single turn, unlike the 4-turn buffs elsewhere, and records no source.
        pTarget.SetStateParam( StateLabel.BUF_RES_ABNORMAL_UP, m_ParamA, eTurnType.TURN, 1 );
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The AI skips targets that already carry the resistance buff.
        if ( !pTarget.IsState(StateLabel.BUF_RES_ABNORMAL_UP) ){ return true; }//이미 상태가 걸려 있으면 false를 반환
        return false;
    }
}
