/*
 * Drains MP from a hit target and may apply the MP debuff for 4 turns. The amount restored to the
 * user is m_ParamB percent of the first damage entry, shown as a negative MP damage number after a
 * blue fly-over effect; the debuff is then checked at a rate from m_ParamC and spirit resistance,
 * whether or not any MP was restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_645 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // MP低下
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_MPR0, per);
    }

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        // MP回復
        int heal_damage = (damage_info[0].damage * m_ParamB) / 100;
        if (damage_info[0].damage >= 1 && heal_damage == 0) heal_damage = 1;

        if (heal_damage > 0)
        {
            // エフェクト表示
            float time = 6.0f;
            yield return _IEffectPlay_Template(EffectLabel.BTL_172_DRAIN_BLUE_FLY, pTarget.FindPosition(), pUse.FindPosition(), time);

            // 被回復者に表示
            pUse.SetDamageView(StateLabel.VIEW_MP_DAMAGE, -heal_damage, false);
            // MP回復
            pUse.AddMP(heal_damage);

            // 対象にエフェクト表示
            pUse.EffectPlay(EffectLabel.BTL_052_HEAL_MP);
        }



        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // MP低下
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4);

            pTarget.EffectPlay(DF.DEB_EFFECT_MPR);
            yield return WaitTime(0.4f);
        }
    }
}
