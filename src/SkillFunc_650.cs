/*
 * Grants a per-turn HP heal state at strength m_ParamC for 4 turns and strips every debuff,
 * showing the removal message only if one was removed. The AI hook wants the skill while the heal
 * state is missing or debuffs remain, and the score is 10 per removable debuff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_650 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // ステート付与
        pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse);

        // デバフ解除
        if (pTarget.RemoveDebuffStateAll())
        {
            pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0, false);
        }

        yield break;
    }

    /// <summary>
    /// 使用チェック味方単体
    /// ここにない場合は true としてください
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // ステート付与
        if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL)) return true;

        // デバフ
        if (GetDeleateDebuffNum(pTarget) > 0) return true;

        return false;
    }

    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        // デバフの解除
        return GetDeleateDebuffNum(pTarget) * 10;
    }
}
