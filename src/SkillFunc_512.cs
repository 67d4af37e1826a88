/*
 * Revives a dead ally with a chance and a heal that both grow with the OTH_DEAD turn count. The
 * preview, the heal estimate and the real effect all read that count.
 */
using lorriMex;
using UnityEngine;

public class SkillFunc_512 : SkillFuncBase
{
    public override bool GetType_DamageFuncSkip()
    {
        return true;
    }
    public override int GetResurrectionPer(CharaInfo pTarget)
    {
        // Chance is m_ParamA per dead turn: m_ParamA 20 after 3 turns gives 60.
        return m_ParamA * pTarget.GetStateTurn(StateLabel.OTH_DEAD);
    }

    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        pDamageText.SetAddParam(StateLabel.OTH_REVIVE, GetResurrectionPer(pTarget));
    }

    public override DamageInfo[] GetHealSkillDamage(CharaInfo pUse, CharaInfo pTarget, Skill pSkillDB, bool head_ng_enable)
    {
        // Both result slots are created or reset, but only slot 0 carries the heal.
        for (int i = 0; i < 2; i++)
        {
            if (m_DamageInfo[i] == null)
            {
                m_DamageInfo[i] = new DamageInfo();
            }
            m_DamageInfo[i].Initialize();
        }
        // Heal is m_ParamB percent of the HP parameter per dead turn: HP 500, m_ParamB 10 and 3
        // turns give 150.
        m_DamageInfo[0].damage = pTarget.GetParam(eCharaParam.HP) * (m_ParamB * pTarget.GetStateTurn(StateLabel.OTH_DEAD)) / 100;
        m_DamageInfo[0].targetType = pSkillDB.DamageTarget[0];
        return m_DamageInfo;
    }

    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        CharaInfo charaInfo = pTargetMap.GetCharaInfo();
        if (charaInfo == null)
        {
            return false;
        }
        // Only a dead character on the user's own side qualifies.
        if (pUse.s.UType != charaInfo.s.UType)
        {
            return false;
        }
        return charaInfo.s.BattleFlag == eBattleChara.DEAD;
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (RandomTableManager.I.CheckRandomPercent(GetResurrectionPer(pTarget)))
        {
            // The dead turn count is read before ResetStatus so the heal uses the count the chance
            // was rolled from.
            int deadTime = pTarget.GetStateTurn(StateLabel.OTH_DEAD);
            pTarget.ResetStatus(false);
            pTarget.s.BattleFlag = eBattleChara.MAP;
            int num = pTarget.GetParam(eCharaParam.HP) * (m_ParamB * deadTime) / 100;
            pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, num, false, SystemTextLabel.NONE);
            pTarget.s.HpNow = 0;
            pTarget.AddHP(-num);
            // Hate from the heal is counted as a positive amount.
            pUse.TmpHateAdd += Mathf.Abs(num);
            pTarget.SetStatusIcon();
        }
        else
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false, SystemTextLabel.NONE);
        }
        yield break;
    }
}
