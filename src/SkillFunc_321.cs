/*
 * Paralysis rider on an attack. When hit_flag is false nothing happens; otherwise StateCheck rolls
 * the DF.GetMagicBadStateRegist value from m_ParamB, and success applies BAD_PARALYZE for a count
 * of 4 with a 0.4 wait. The preview shows that same value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//麻痺魔法(3ターン)
public class SkillFunc_321 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
        pDamageText.SetAddParam( StateLabel.BAD_PARALYZE, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        //命中していたらステート付与
        if( hit_flag == false )
        {
            yield break;
        }
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE );
        if( StateCheck( pTarget, StateLabel.BAD_PARALYZE, par ) == true )
        {
            // As in the other riders, no source character is passed, and a failed roll gives no
            // VIEW_MISS feedback.
            pTarget.SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4 );
            yield return WaitTime( 0.4f );
        }
    }
}
