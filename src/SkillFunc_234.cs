/*
 * Gives the target a movement buff of strength m_ParamA for 4 turns, with no hit or resistance
 * roll; the AI picks it only while the target lacks the buff.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// 足まみれ
public class SkillFunc_234 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse, true);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_MOV_UP)) { return true; }
        return false;
    }
}
