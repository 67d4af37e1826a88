/*
 * Tries two debuffs on the target, DEB_ALL_P_DW (m_ParamB) and DEB_RES_SPIRIT_DW (m_ParamC), each
 * for a count of 2. Separate StateCheck rolls share the DF.GetDeBuffRegist value from m_ParamA,
 * and the preview shows that value for both. The AI uses the skill while either state is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//精神抵抗デバフ
public class SkillFunc_313 : SkillFuncBase
{
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
        pDamageText.SetAddParam( StateLabel.DEB_ALL_P_DW, par );
        pDamageText.SetAddParam( StateLabel.DEB_RES_SPIRIT_DW, par );
    }

    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        // REGI_SPIRIT of 200 or more blocks both debuffs outright and shows VIEW_BACK_DEBUFF
        // instead of rolling.
        if( pTarget.GetParam( eCharaParam.REGI_SPIRIT ) >= 200 ) 
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0 );
			yield break;
		}
		pTarget.SkillViewFlag = false;

		//抵抗チェック
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam( StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 2, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_ALL, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		// This roll runs even if the first one failed. Each success waits 0.4, and only two
		// failures leave SkillViewFlag false for the miss popup.
		if( StateCheck( pTarget, StateLabel.NONE, par ) == true )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam( StateLabel.DEB_RES_SPIRIT_DW, m_ParamC, eTurnType.TURN, 2, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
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
		//対象にステートが付与されていなければ使用可能
		if( pTarget.IsState( StateLabel.DEB_RES_SPIRIT_DW ) == false )
		{
			return true;
		}
		return false;
	}
}
