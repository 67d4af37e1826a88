/*
 * Strips the target's buffs, then tries to lower its status resistance and to block new buffs,
 * each for 4 turns. SkillViewFlag is cleared first and set by every step that shows a result, so a
 * miss message appears only when nothing happened. A spirit value of 200 or more stops the debuffs
 * after the buff removal has already run. The AI hook wants the skill while any part still
 * applies, and the score counts removable buffs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_638 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // 状態異常耐性ダウン
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_RES_ABNORMAL_DW, per);

        pDamageText.SetAddParam(StateLabel.DEB_BUFF_NG, per);
    }


    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        // バフ解除
        if (pTarget.RemoveBuffStateAll(pUse.s.UType != pTarget.s.UType))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE, 0, false);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }

        // 精霊值が200ならデバフを無効
        if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0, false);
            yield break;
        }

        // 成功判定
        int per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.DEB_RES_ABNORMAL_DW, m_ParamB, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_REGI);
            yield return WaitTime(0.4f);
        }

        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetStateParam(StateLabel.DEB_BUFF_NG, 0, eTurnType.TURN, 4, pUse);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }


        // Not reached on the spirit-200 early exit, which shows its own message instead.
        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false);
        }
    }
    
        /// <summary>
        /// 使用チェック
        /// ここにない場合は true としてください
        /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // バフの解除
        if (GetDeleateBuffNum(pTarget) > 0) return true;

        // デバフのチェック
        if (!pTarget.IsState(StateLabel.DEB_RES_ABNORMAL_DW)) return true;

        // バフ禁止
        if (!pTarget.IsState(StateLabel.DEB_BUFF_NG)) return true;

        return false;
    }

    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        // バフの解除
        return GetDeleateBuffNum(pTarget) * 10;
    }
}
