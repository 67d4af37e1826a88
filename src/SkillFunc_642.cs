/*
 * On a hit, tries to charm the target for 2 turns, with a rate DF derives from m_ParamC and spirit
 * resistance; success plays the generic debuff effect and waits 0.4 seconds before the coroutine
 * ends. The test hook shows that rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_642 : SkillFuncBase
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

        int per;

        per = DF.GetMagicBadStateRegist(pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT);
        // 耐性チェック
        if (StateCheck(pTarget, StateLabel.NONE, per))
        {
            pTarget.SetStateParam(StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2);

            pTarget.EffectPlay(DF.DEB_EFFECT_ETC);
            yield return WaitTime(0.4f);
        }
    }
}
