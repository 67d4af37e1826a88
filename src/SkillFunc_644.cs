/*
 * Raises the user's magic for the one action through SetOneSkill with m_ParamB, then on a hit
 * tries to lower the target's spirit resistance by m_ParamD for 4 turns, checked at a rate from
 * m_ParamC. There is no spirit-200 block here, so only StateCheck decides. The test hook shows
 * that rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_644 : SkillFuncBase
{
    /// <summary>
    /// 発動時に効果
    /// </summary>
    public override void SetOneSkill(CharaInfo pUse)
    {
        // 魔力アップ
        pUse.SetStateParam(StateLabel.ONE_MAT_P_UP_BAD, m_ParamB, eTurnType.ONE, 1);
    }


    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
        // 魂属性ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_RES_SPIRIT_DW, per);
    }

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        // 魂属性ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.DEB_RES_SPIRIT_DW, m_ParamD, eTurnType.TURN, 4);

            pTarget.EffectPlay(DF.DEB_EFFECT_REGI);
            yield return WaitTime(0.4f);
        }
    }
}
