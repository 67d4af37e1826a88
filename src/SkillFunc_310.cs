/*
 * Slow rider on an attack. SetSkillParam exits at once on a miss; otherwise it rolls StateCheck
 * with the DF.GetMagicBadStateRegist value built from m_ParamB and applies BAD_SLOW for a count of
 * 4. The preview shows the same value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//亜光魔法(5ターン)
public class SkillFunc_310 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
        pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        //命中していたらステート付与
        if( hit_flag == false )
        {
            yield break;
        }
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
        if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) == true )
        {
            // pUse is not passed here, unlike the debuff skills, and a failed roll shows no miss
            // popup.
            pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4 );
            yield return WaitTime( 0.4f );
        }
    }
}
