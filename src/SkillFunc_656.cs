/*
 * Lowers the target's resistances for the one action via SetOneSkill_Target with m_ParamD, then on
 * a hit checks a turn-HP-gain debuff at a rate from m_ParamB and spirit resistance. On success the
 * debuff lasts 4 turns with strength m_ParamC, and this call also passes the user's level, unlike
 * the other SetStateParam calls here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_656 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // ターン回復ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        pDamageText.SetAddParam(StateLabel.DEB_TURN_HP_GAIN, per);
    }

    /// <summary>
    /// 発動時に効果
    /// 攻撃は能力設定あり
    /// </summary>
    public override void SetOneSkill_Target(CharaInfo pTarget)
    {
        // 耐性ダウン
        pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamD, eTurnType.ONE, 1);
    }


    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        // ターン回復ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_TURN_HP_GAIN, m_ParamC, pUse.s.Lv, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }
    }
}
