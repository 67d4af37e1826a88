/*
 * On a hit, tries to poison the target for 4 turns. The roll is resisted by poison resistance and
 * scaled by m_ParamB, and AddDamageTest previews it.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_381 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
        pDamageText.SetAddParam(StateLabel.BAD_POISON, par1);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
            yield break;

        int par1;

        par1 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
        if (StateCheck(pTarget, StateLabel.BAD_POISON, par1))
        {
            // Poison strength is the caster's level, and no caster is passed to SetStateParam.
            pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4);
            yield return WaitTime(0.4f);
        }
    }
}
