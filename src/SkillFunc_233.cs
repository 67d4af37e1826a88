/*
 * Removes every debuff from the target and shows a message when any was removed. The AI uses the
 * skill when GetDeleateDebuffNum finds removable debuffs and scores 10 per debuff found.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// キュアリング
public class SkillFunc_233 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The message shows only when RemoveDebuffStateAll reports a removal.
        if (pTarget.RemoveDebuffStateAll())
        {
            pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0, false, SystemTextLabel.NONE);
        }
        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (GetDeleateDebuffNum(pTarget) > 0) { return true; }
        return false;
    }

    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        return GetDeleateDebuffNum(pTarget) * 10;
    }
}
