/*
 * Buffs a target with BUF_ALL_P_UP, whose strength is m_ParamB, and with BUF_SLAYER_CAT, both for
 * four turns. GetAIUseCheck first accepts any target that lacks either buff. When both are
 * present, it allows the cast only if the heal computed for the target is non-zero and the
 * target's MP is low or not yet full enough.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_393 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_SLAYER_CAT, 0, eTurnType.TURN, 4, pUse);
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // A missing buff is always reason enough to cast. The MP checks below run only when both
        // buffs are already present.
        if ( !pTarget.IsState(StateLabel.BUF_ALL_P_UP) ){ return true; }
        if ( !pTarget.IsState(StateLabel.BUF_SLAYER_CAT) ){ return true; }

        // The game mode record is read at the GameMode index plus one. Its HealNG value is passed
        // to the heal estimate.
        GameMode pGameMode = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
        DamageInfo[] ret = GetHealSkillDamage( pUse, pTarget, m_SkillDB, pGameMode.HealNG );
        // If the estimated heal is zero, casting would restore nothing, so the AI declines.
        if ( ret[0].IsDamageZero() ){ return false; }

        // HealBonus is indexed 1 when the user isDying(false) and 0 otherwise. The two thresholds
        // below therefore depend on the user's own state.
        AIType ai_def = ExcelDBController.GetData(pUse.s.aiType);
        //체력회복시의 사용여부
        if ( !ai_def.HealBonus[((pUse.isDying(false))? 1 : 0)] && pTarget.s.MpNow  < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR2 / 100 )
        {
            return true;
        }

        //회복시보너스가 있을시의 사용여부
        if ( ai_def.HealBonus[((pUse.isDying(false))? 1 : 0)] && pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP) * DF.AI_HEAL_PAR1 / 100  )
        {
            return true;
        }

        // damage is negated, so a heal held as a negative number compares as positive. For
        // example, max MP 100, MpNow 40 and damage -30 give 60 > 30, so the AI casts.
        if ( (pTarget.GetParam(eCharaParam.MP) - pTarget.s.MpNow) > -ret[0].damage )
        {
            return true;
        }

        return false;
    }
}
