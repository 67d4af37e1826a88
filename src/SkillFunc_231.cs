/*
 * AI check for an MP heal: rejected when the computed heal is zero, otherwise chosen when MP is
 * below a percentage threshold selected by the AI's HealBonus entry, or when missing MP exceeds
 * the heal size.
 */
using lorriMex;
using Debug = UnityEngine.Debug;

// ライフパーツ
public class SkillFunc_231 : SkillFuncBase
{
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        var pMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, pMode.HealNG);
        if (damage_info[0].IsDamageZero()) { return false; }

        var pAI = ExcelDBController.GetData(pUse.s.aiType);
        if (!pAI.HealBonus[pUse.isDying() ? 1 : 0])
        {
            if (pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100) { return true; }
        }
        else
        if (pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100) { return true; }

        // A heal's damage is negative; max MP 200, current 50 and damage -100 give 150 > 100, so
        // this returns true.
        if (pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow > -damage_info[0].damage) { return true; }
        return false;
    }
}
