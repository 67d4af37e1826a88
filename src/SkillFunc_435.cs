/*
 * Rolls a spirit-resisted debuff that lowers all stats by m_ParamB. The preview and the roll share
 * the rate from DF.GetDeBuffRegist on m_ParamA, and a failed roll shows a miss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.16 リタ　スリップ　３秒　７０％　部隊　全能力
public class SkillFunc_435 : SkillFuncBase
{

	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_ALL_P_DW, rate );
	}


	/// <summary>
	/// スキルダメージ処理
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Reset so that a failed roll falls through to the miss display.
		pTarget.SkillViewFlag = false;

		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );

		// Unlike the poison skills, StateCheck is passed StateLabel.NONE here, not the label being
		// applied.
		if( StateCheck( pTarget, StateLabel.NONE, rate ) )
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam( StateLabel.DEB_ALL_P_DW, m_ParamB, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_ALL, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		
		if( pTarget.SkillViewFlag == false )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS );
		}
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.DEB_ALL_P_DW ) == false ) return true;
		return false;
	}

}
