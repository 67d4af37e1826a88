/*
 * Applies up to four bad states and two debuffs to the target regardless of hit_flag. Slow and
 * poison share the rate base m_ParamA, silence and paralysis m_ParamB, and max-HP-down and
 * heal-ban m_ParamC, with each state getting its own StateCheck call. Immunity to abnormal states
 * skips only the four bad states, and spirit 200 or more skips only the two debuffs, so one block
 * does not stop the other half. SkillViewFlag collects whether any visible result occurred, so the
 * miss message shows only when every part failed silently.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_643 : SkillFuncBase
{
    /// <summary>
    /// スキルテスト用　ダメージ表示の追加
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // 鈍重
        int per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);
        pDamageText.SetAddParam(StateLabel.BAD_SLOW, per);

        // 毒
        per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON);
        pDamageText.SetAddParam(StateLabel.BAD_POISON, per);

        // 沈黙
        per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        pDamageText.SetAddParam(StateLabel.BAD_SILENCE, per);

        // 麻痺
        per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, per);

        // 最大HPダウン
        per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_HP_P_DW, per);

        // 治癒禁止
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, per);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SkillViewFlag = false;

        int per;
        int per2;

        // Immunity counts as a shown result, so it sets SkillViewFlag and rules out the final miss
        // message.
        if (pTarget.IsInvalidAbnormal())
        {
            // 状態異常無効
            pTarget.SkillViewFlag = true;
            pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL, 0, false);
        }
        else
        {
            // 状態異常　鈍重・毒
            per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW);
            per2 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON);
            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.BAD_SLOW, per))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4);

                yield return WaitTime(0.4f);
            }

            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.BAD_POISON, per2))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.BAD_POISON, 0, eTurnType.TURN, 4);

                yield return WaitTime(0.4f);
            }

            // 状態異常　沈黙・麻痺
            per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
            per2 = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.BAD_SILENCE, per))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4);

                yield return WaitTime(0.4f);
            }

            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.BAD_PARALYZE, per2))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4);

                yield return WaitTime(0.4f);
            }

        }


        // 精霊值が200ならデバフを無効
        if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
        {
            pTarget.SkillViewFlag = true;
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF, 0, false);
        }
        else
        {
            // 最大HPの低下
            per = DF.GetDeBuffRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.NONE, per))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.DEB_HP_P_DW, m_ParamD, eTurnType.TURN, 4, pUse);

                // HPオーバーしてたら調整
                int back = pTarget.GetParam(eCharaParam.HP);
                if (pTarget.s.HpNow > back) pTarget.s.HpNow = back;

                pTarget.EffectPlay(DF.DEB_EFFECT_HP);
                yield return WaitTime(0.4f);
            }


            // 治癒禁止
            
            // 耐性チェック
            if (StateCheck(pTarget, StateLabel.NONE, per))
            {
                pTarget.SkillViewFlag = true;
                pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse);

                pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
                yield return WaitTime(0.4f);
            }
        }


        // Reached after both halves have run; the miss shows only when neither immunity, the
        // spirit block nor any successful check set the flag.
        if (pTarget.SkillViewFlag == false)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS, 0, false);
        }
    }
}
