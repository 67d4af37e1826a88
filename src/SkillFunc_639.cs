/*
 * Lowers the target's resistances for the one action through SetOneSkill_Target, using m_ParamB,
 * then on a hit tries to paralyse it for 4 turns with a rate from m_ParamC and its paralysis
 * resistance. A target immune to abnormal states gets the immunity message and nothing else. The
 * test hook shows the paralysis rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_639 : SkillFuncBase
{
    /// <summary>
    /// 発動時に効果
    /// 攻撃は能力設定あり
    /// </summary>
    public override void SetOneSkill_Target(CharaInfo pTarget)
    {
        // 耐性ダウン
        pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamB, eTurnType.ONE, 1);
    }
    

    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // 麻痺
        int per = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, per);
    }     

	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) yield break;

        if (pTarget.IsInvalidAbnormal())
        {
            // 状態異常無効
            pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0, false);
            yield break;
        }

        int per;

        // 状態異常　麻痺
        per = DF.GetBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.BAD_PARALYZE);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, per))
        {
            pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4);

            yield return WaitTime(0.4f);
        }
    }
}
