/*
 * On a hit, tries to poison the target for 4 turns, with the chance from m_ParamB against poison
 * resistance; AddDamageTest previews that chance.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// ポイズンアンプル
public class SkillFunc_244 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
        pDamageText.SetAddParam(StateLabel.BAD_POISON, rate);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (!hit_flag) { yield break; }

        int rate = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
        if (StateCheck(pTarget, StateLabel.BAD_POISON, rate))
        {
            // The user's level is passed as the state value, so a level 30 user passes 30.
            pTarget.SetStateParam(StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4, pUse, true);
            yield return WaitTime(0.4f);
        }
    }
}
