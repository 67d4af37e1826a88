/*
 * Silence rider on an attack. When hit_flag is false nothing happens; otherwise StateCheck rolls
 * the DF.GetMagicBadStateRegist value from m_ParamB, and success applies BAD_SILENCE for a count
 * of 4 with a 0.4 wait. The preview computes that value identically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//闇魔法(2ターン)
public class SkillFunc_311 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );
        pDamageText.SetAddParam( StateLabel.BAD_SILENCE, par );
    }
    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        //命中していたらステート付与
        if( hit_flag == false )
        {
            yield break;
        }
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE );
        if( StateCheck( pTarget, StateLabel.BAD_SILENCE, par ) == true )
        {
            // No source character is given to SetStateParam here, and a failed roll shows no
            // VIEW_MISS.
            pTarget.SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4 );
            yield return WaitTime( 0.4f );
        }
    }
}
