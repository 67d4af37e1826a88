/*
 * Tries to apply DEB_MPR0 to the target, gated by the DF.GetDeBuffRegist value from m_ParamA
 * against REGI_SPIRIT. The preview and the effect compute that value the same way, so the chance
 * shown is the chance rolled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//精神耐性
public class SkillFunc_294 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
        pDamageText.SetAddParam( StateLabel.DEB_MPR0, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        pTarget.SkillViewFlag = false;
        int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
        // StateCheck gets StateLabel.NONE here rather than the applied state. On success the state
        // is set with a value of 0 and a count of 4, the MPR effect plays, and a 0.4 wait follows.
        if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
        {
            pTarget.SkillViewFlag = true;

            pTarget.SetStateParam( StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse );
            pTarget.EffectPlay( DF.DEB_EFFECT_MPR, eEffecPos.BASE );
            yield return WaitTime( 0.4f );
        }


        if( pTarget.SkillViewFlag == false )
        {
            pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
        }
    }

    //== AI関連 ==
    //AI使用チェック
    public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
    {
        //対象にステートが付与されていなければ使用可能		
        if( pTarget.IsState( StateLabel.DEB_MPR0 ) == false )
        {
            return true;
        }
        return false;
    }
}
