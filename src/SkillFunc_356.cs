/*
 * Handles a heal skill. The AI check asks the shared heal calculation what the skill would
 * restore, then decides whether casting is worth it. The effect coroutine applies nothing itself.
 * It only shows a heal-blocked indicator when the first damage entry carries heal_ng.
 */
using UnityEngine;
using System.Collections;

public class SkillFunc_356 : SkillFuncBase
{
    

    /// <summary>
    /// AI使用判定
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="pTarget"></param>
    /// <returns></returns>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        GameMode gm = ExcelDBController.GetData((GameModeLabel)GlobalParam.I.s.GameMode + 1);


        // Entries 0 and 1 are both read, and each can target HP or MP. A heal counts as a negative
        // damage value.
        DamageInfo[] dmg = GetHealSkillDamage(pUse, pTarget, m_SkillDB, gm.HealNG);

        if (dmg[0].IsDamageZero() && dmg[1].IsDamageZero())
        {
            return false;
        }
        AIType aitype = ExcelDBController.GetData((AITypeLabel)pUse.s.aiType);


        for (int i = 0; i < 2; ++i)
        {
            if (!dmg[i].IsDamageZero())
            {
                if (dmg[i].targetType == eDamageTarget.HP) //HP
                {
                    // HealBonus is indexed 1 while the user is dying and 0 otherwise. Without the
                    // bonus, the threshold is AI_HEAL_PAR2 percent of max; with it, the threshold
                    // is AI_HEAL_PAR1 percent.
                    if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] == false &&
                    pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100)
						return true;
				    if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] &&
					 pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100)
						return true;
					// Failing the thresholds, the AI still casts when the missing amount exceeds
					// the heal. For example, max 100, now 40 and damage -50 gives 60 > 50, so
					// true.
					if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -dmg[i].damage)
						return true;
				}
                else if (dmg[i].targetType == eDamageTarget.MP) //MP
                {
					if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] == false &&
					pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100)
						return true;
					if (aitype.HealBonus[(pUse.isDying() ? 1 : 0)] &&
					 pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100)
						return true;
					if (pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -dmg[i].damage)
						return true;
				}
            }
		}
        return false;
    }


    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Only entry 0's heal_ng flag is checked.
        if (damage_info[0].heal_ng)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0);
        }
        yield break;
    }
}
