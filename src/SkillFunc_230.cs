/*
 * Cures the target's bad states chosen by m_ParamB. The AI check also weighs the HP heal that
 * GetHealSkillDamage computes, and GetBestScore ranks targets by how many bad states can be cured.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// ポーションパック
public class SkillFunc_230 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The blocked-heal text shows only when healing is barred and there is also nothing to
        // cure.
        if (damage_info[(int)eDamageTarget.HP].heal_ng && GetBadStateNum(m_ParamB, pTarget) <= 0)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0, false, SystemTextLabel.NONE);
        }
        BadStateHeal(m_ParamB, pTarget);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Any curable bad state is enough reason to use the skill.
        if (GetBadStateNum(m_ParamB, pTarget) > 0) { return true; }

        var pMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, pMode.HealNG);
        if (damage_info[(int)eDamageTarget.HP].IsDamageZero()) { return false; }

        var pAI = ExcelDBController.GetData(pUse.s.aiType);
        // HealBonus is indexed 1 when the user is dying, else 0. A false entry applies the
        // DF.AI_HEAL_PAR2 threshold, and a true entry applies DF.AI_HEAL_PAR1.
        if (!pAI.HealBonus[pUse.isDying() ? 1 : 0])
        {
            if (pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100) { return true; }
        }
        else
        if (pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100) { return true; }

        // Heals are negative, so the negation gives their size; max HP 1000, current 700 and
        // damage -200 give 300 > 200, so the skill is chosen.
        if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_info[(int)eDamageTarget.HP].damage) { return true; }
        return false;
    }

    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        // 10 points per curable bad state.
        return GetBadStateNum(m_ParamB, pTarget) * 10;
    }
}
