/*
 * Drains HP from a hit target and may lower its wind resistance. The heal is m_ParamB percent of
 * the first damage entry and goes to the user after a fly-over effect; the debuff then gets its
 * own StateCheck against a rate derived from m_ParamC and the target's spirit resistance, lasting
 * 4 turns at strength m_ParamD. The test hook shows that same rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_634 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // 風属性ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_RES_WIND_DW, per);
    }
    

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        // HP回復
        int heal_damage = (damage_info[0].damage * m_ParamB) / 100;
        if (damage_info[0].damage >= 1 && heal_damage == 0) heal_damage = 1;

        if (heal_damage > 0)
        {
            // エフェクト表示
            float time = 6.0f;
            yield return _IEffectPlay_Template(EffectLabel.BTL_171_DRAIN_RED_FLY, pTarget.FindPosition(), pUse.FindPosition(), time);

            // 被回復者に表示
            pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, -heal_damage, false);
            // HP回復
            pUse.AddHP(heal_damage);

            // 対象にエフェクト表示
            pUse.EffectPlay(EffectLabel.BTL_046_HEAL_S);
        }


        // 成功判定
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_RES_WIND_DW, m_ParamD, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_REGI);
            yield return WaitTime(0.4f);
        }
    }
}
