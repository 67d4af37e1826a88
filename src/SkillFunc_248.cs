/*
 * Attempts instant death. The chance is m_ParamA against death resistance; on success the target's
 * HP drops straight to 0 with a death effect, and otherwise a miss text shows.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// 死の息吹
public class SkillFunc_248 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        pDamageText.SetAddParam(StateLabel.MES_DEAD, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        // MES_DEAD is used both as the state checked here and as the preview label.
        if (StateCheck(pTarget, StateLabel.MES_DEAD, rate))
        {
            pTarget.SkillViewFlag = true;
            // HP is set directly rather than through damage, and BlockGatsu is set on the target
            // as well.
            pTarget.s.HpNow = 0;
            pTarget.BlockGatsu = true;
            pTarget.EffectPlay(EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }

        if (!pTarget.SkillViewFlag)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
    }
}
