/*
 * Grants the target two counter states for 4 turns with no roll: BUF_COUNTER_POW with strength
 * m_ParamA and BUF_COUNTER_LONG with strength 0.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// クロノキネシス
public class SkillFunc_235 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_COUNTER_POW, m_ParamA, eTurnType.TURN, 4, pUse, true);
        pTarget.SetStateParam(StateLabel.BUF_COUNTER_LONG, 0, eTurnType.TURN, 4, pUse, true);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The AI uses the skill if either state is missing, and each use sets both.
        if (!pTarget.IsState(StateLabel.BUF_COUNTER_POW)) { return true; }
        if (!pTarget.IsState(StateLabel.BUF_COUNTER_LONG)) { return true; }
        return false;
    }
}
