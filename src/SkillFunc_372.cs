/*
 * Tries to kill the target outright, using a death-resistance roll scaled by m_ParamA that
 * AddDamageTest also previews. A failed roll shows a miss.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_372 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int regist = 0;
        regist = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        pDamageText.SetAddParam(StateLabel.MES_DEAD, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH);
        if (StateCheck(pTarget, StateLabel.MES_DEAD, par1))
        {
            pTarget.SkillViewFlag = true;
            // HP goes straight to 0, bypassing any damage path.
            pTarget.s.HpNow = 0;
            // BlockGatsu is set together with the kill, presumably keeping a guts-style revive
            // from saving the target.
            pTarget.BlockGatsu = true;

            pTarget.EffectPlay(EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }


        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);
        }
    }
}
