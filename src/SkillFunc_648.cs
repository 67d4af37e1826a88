/*
 * Gives the target physical reflection at m_ParamA, magic reflection at m_ParamB and a magic-avoid
 * state, each for 4 turns. The AI hook wants the skill while any one of the three is missing, and
 * returns false only when all are already present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_648 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // ステート付与
        pTarget.SetStateParam(StateLabel.BUF_REF_PYH, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_REF_MAG, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MAG_AVD, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }

    /// <summary>
    /// 使用チェック味方単体
    /// ここにない場合は true としてください
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // ステート付与
        if (!pTarget.IsState(StateLabel.BUF_REF_PYH)) return true;
        if (!pTarget.IsState(StateLabel.BUF_REF_MAG)) return true;
        if (!pTarget.IsState(StateLabel.BUF_MAG_AVD)) return true;

        return false;
    }
}
