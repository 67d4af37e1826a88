using UnityEngine;
using System.Collections;

/// <summary>
/// Applies BUF_ATK_P_UP from m_ParamB and BUF_MAT_P_UP from m_ParamC to the target for 4 turns.
/// Once both are active, the AI still weighs the MP restoration that the shared heal calculation
/// reports for this skill.
/// </summary>
public class SkillFunc_388 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MAT_P_UP, m_ParamC, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {

        if (!pTarget.IsState(StateLabel.BUF_ATK_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_MAT_P_UP))
        {
            return true;
        }
        // This part is reached only when both buffs are already present.
        GameMode gm = ExcelDBController.GetData((GameModeLabel)GlobalParam.I.s.GameMode + 1);

        DamageInfo[] dmg = GetHealSkillDamage(pUse, pTarget, m_SkillDB, gm.HealNG);

        // Only entry 0 is read, and it is treated as MP even though its targetType is not checked.
        if (dmg[0].IsDamageZero())
        {
            return false;
        }

        AIType aitype = ExcelDBController.GetData((AITypeLabel)pUse.s.aiType);

        // These are the same MP thresholds as the HP/MP heal skill. HealBonus is indexed 1 while
        // dying, which chooses between AI_HEAL_PAR1 and AI_HEAL_PAR2 percent of max MP.
        if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] == false &&
        pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100)
            return true;
        if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] &&
         pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100)
            return true;
        // Failing the thresholds, the AI casts when missing MP exceeds the restored amount. For
        // example, max 80, now 30 and damage -40 gives 50 > 40, so true.
        if (pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -dmg[0].damage)
            return true;


        return false;
    }
}
