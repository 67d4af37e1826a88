/*
 * Applies a support package to one target: an all-parameter buff and a status-resistance buff for
 * 4 turns each, a bad-state cure limited by m_ParamB, and removal of every debuff. The AI hook
 * reports the skill useful while any part would still change something, and the score ranks
 * targets by how much they would have cured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_633 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // パラメータアップ
        pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);

        // 状態異常回復
        BadStateHeal(m_ParamB, pTarget);

        // 状態異常耐性アップ
        pTarget.SetStateParam(StateLabel.BUF_RES_ABNORMAL_UP, m_ParamC, eTurnType.TURN, 4, pUse);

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
        // パラメータアップ
        if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP)) return true;

        // 状態異常耐性アップ
        if (!pTarget.IsState(StateLabel.BUF_RES_ABNORMAL_UP)) return true;

        // 状態異常回復
        if (GetBadStateNum(m_ParamB, pTarget) > 0) return true;

        // デバフ解除
        if (GetDeleateDebuffNum(pTarget) > 0) return true;

        return false;
    }

    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        // Ten points per curable bad state and per removable debuff; e.g. 2 bad states and 1
        // debuff score 30, so an already healthy target scores 0.
        return 0 + (GetBadStateNum(m_ParamB, pTarget) * 10) + (GetDeleateDebuffNum(pTarget) * 10);
    }
}
