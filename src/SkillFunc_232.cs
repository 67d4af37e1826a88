/*
 * Revives a fallen ally with chance m_ParamA. TargetCheck accepts only dead characters on the
 * user's own side. SetSkillParam rolls the chance, puts the target back on the map and sets its HP
 * from the HP entry of damage_info. GetType_DamageFuncSkip returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using Debug = UnityEngine.Debug;

// 命の歯車
public class SkillFunc_232 : SkillFuncBase
{
    public override bool GetType_DamageFuncSkip()
    {
        return true;
    }

    public override int GetResurrectionPer(CharaInfo pTarget)
    {
        return m_ParamA;
    }

    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // The preview shows the fixed revive chance, which does not depend on the target.
        pDamageText.SetAddParam(StateLabel.OTH_REVIVE, GetResurrectionPer(pTarget));
    }

    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        CharaInfo pTarget = pTargetMap.GetCharaInfo(true);
        if (pTarget == null) { return false; }
        if (pUse.s.UType != pTarget.s.UType) { return false; }

        return (pTarget.s.BattleFlag == eBattleChara.DEAD);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (RandomTableManager.I.CheckRandomPercent(GetResurrectionPer(pTarget)))
        {
            pTarget.ResetStatus();
            pTarget.s.BattleFlag = eBattleChara.MAP;
            pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[(int)eDamageTarget.HP].damage, false, SystemTextLabel.NONE);
            // HP is zeroed and the negated heal is added, so damage -300 calls AddHP(300) starting
            // from 0.
            pTarget.s.HpNow = 0;
            pTarget.AddHP(-damage_info[(int)eDamageTarget.HP].damage);
            // The user's temporary hate grows by the size of the heal.
            pUse.TmpHateAdd += Mathf.Abs(damage_info[(int)eDamageTarget.HP].damage);
            pTarget.SetStatusIcon();
        }
        else
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
        yield break;
    }
}
