using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_405 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Only one duel pair may exist, so all earlier duel states are cleared before the new pair
        // is bound.
        Scene_Battle_Behaviour.R.battle.TaimanDelStateAll();    //태만에 걸려 있는 경우 태만을 계속 남아서는 안되므로 모두 지우는 처리를 행함
        // Both the target and the user get the duel state, so the duel links them.
        pTarget.SetStateParam(StateLabel.BUF_TAIMAN, m_ParamA, eTurnType.TURN, 4 , pUse);
        pUse.SetStateParam(StateLabel.BUF_TAIMAN, m_ParamA, eTurnType.TURN, 4 , pUse);

        yield break;
    }
}
