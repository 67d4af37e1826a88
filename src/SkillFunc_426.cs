/*
 * Targets a trap and switches on trap display for the whole session. It changes only the global
 * TrapView flag and does not use the chosen map cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///　スキルセットされたらトラップの設置を確認できる
/// </summary>
public class SkillFunc_426 : SkillFuncBase
{

    /// <summary>
    /// 트랩 타게팅 여부
    /// </summary>
    public override bool GetType_TargetToTrap()
    {
        // Returning true makes the skill target traps, not characters or ground.
        return true;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {

        // The refresh runs only when the flag changes from false to true. Once it is true, later
        // casts do nothing.
        if (!lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.TrapView)
        {
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.TrapView = true;
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetMapObjectTrapView(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.TrapView);
        }

        yield break;
    }
}
