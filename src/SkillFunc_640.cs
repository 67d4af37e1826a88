/*
 * On a hit, tries to lower the target's attack by m_ParamC and to forbid guarding, each for 4
 * turns and each on its own StateCheck call with one shared rate from m_ParamB. Targets with
 * spirit 200 or more show the blocked-debuff message and take neither. The test hook displays the
 * shared rate for both states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_640 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // 攻撃力ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_ATK_P_DW, per);

        // 防御禁止
        pDamageText.SetAddParam(StateLabel.DEB_GRD_NG, per);
    }

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        // 精霊值が200ならデバフを無効
        if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0, false);
            yield break;
        }


        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        // 攻撃力の低下
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_ATK_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_ATK);
            yield return WaitTime(0.4f);
        }

        // 防御禁止
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_GRD_NG, 0, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }
    }
}
