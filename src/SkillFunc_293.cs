/*
 * Silence skill. AddDamageTest previews a chance, and SetSkillParam rolls that same value from
 * DF.GetMagicBadStateRegist (built from m_ParamA) through StateCheck. GetAIUseCheck lets the AI
 * pick the skill only for a target that is not yet in BAD_SILENCE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//暗闇(2ターン)
public class SkillFunc_293 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
        pDamageText.SetAddParam( StateLabel.BAD_SILENCE, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        // SkillViewFlag on the target starts false so that a failed roll reaches the VIEW_MISS
        // popup below instead of giving no feedback at all.
        pTarget.SkillViewFlag = false;
        int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
        if( StateCheck( pTarget, StateLabel.BAD_SILENCE, par ) == true )
        {
            pTarget.SkillViewFlag = true;

            pTarget.SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4, pUse );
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
        if( pTarget.IsState( StateLabel.BAD_SILENCE ) == false )
        {
            return true;
        }
        return false;
    }
}
