/*
 * After the action, grants the user OTH_MORTALCHAIN for one turn when the target's HP is 0 or
 * less, the user's ReActiveFlag is 0 and the state is not already present.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using Debug = UnityEngine.Debug;

// HONEY MORTALCHAIN
public class SkillFunc_249 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (pUse.s.ReActiveFlag == 0 &&
            pTarget.s.HpNow <= 0 &&
            !pUse.IsState(StateLabel.OTH_MORTALCHAIN))
        {
            pUse.SetStateParam(StateLabel.OTH_MORTALCHAIN, 1, eTurnType.TURN, 1, null, true);
        }
        yield break;
    }
}
