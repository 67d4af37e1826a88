/*
 * On a hit, drains HP for the user and may charm the target for 2 turns. The heal is m_ParamB
 * percent of the first damage entry, raised to 1 when a positive hit truncates to 0, and plays a
 * red fly-over before the user gains HP. The charm check uses a rate from m_ParamC and spirit
 * resistance and runs whether or not anything was drained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_655 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
        // 魅了
        int per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.OTH_CHRM, per);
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
            // The coroutine waits for the fly-over template to finish before showing the number
            // and adding HP.
            yield return _IEffectPlay_Template(EffectLabel.BTL_171_DRAIN_RED_FLY, pTarget.FindPosition(), pUse.FindPosition(), time);

            // 被回復者に表示
            pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, -heal_damage, false);
            // HP回復
            pUse.AddHP(heal_damage);

            // 対象にエフェクト表示
            pUse.EffectPlay(EffectLabel.BTL_046_HEAL_S);
        }


        


        // 魅了
        int per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }
    }
}
