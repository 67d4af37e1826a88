/*
 * Tries to apply DEB_ALL_P_DW to the target, sized by m_ParamB and gated by a StateCheck roll on
 * the DF.GetDeBuffRegist value from m_ParamA and REGI_SPIRIT. The AI uses the skill only while the
 * target lacks that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//精神抵抗デバフ
public class SkillFunc_295 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
        pDamageText.SetAddParam( StateLabel.DEB_ALL_P_DW, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        // The flag is reset on the target first; only a successful roll sets it, so a failed roll
        // ends in the VIEW_MISS popup below.
        pTarget.SkillViewFlag = false;
        int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
        if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
        {
            pTarget.SkillViewFlag = true;

            // m_ParamB is the strength and 4 the count under eTurnType.TURN, with pUse passed
            // along as in the other debuffs.
            pTarget.SetStateParam( StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 4, pUse );
            pTarget.EffectPlay( DF.DEB_EFFECT_ALL, eEffecPos.BASE );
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
        if( pTarget.IsState( StateLabel.DEB_ALL_P_DW ) == false )
        {
            return true;
        }
        return false;
    }

}
