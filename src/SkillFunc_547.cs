/*
 * Rolls two independent debuffs on the target: DEB_MDF_P_DW, then DEB_SPD_P_DW, each of m_ParamB
 * under eTurnType.FUNC with count 1. Both rolls use the same DF.GetDeBuffRegist value for
 * m_ParamA, and the preview flashes both states with it. hit_flag is never read.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_547 : SkillFuncBase
{
	//ダメージ計算前に特殊処理をさせるための関数
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );

	    //補正の文字点滅
	    pDamageText.SetAddParam( StateLabel.DEB_MDF_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_SPD_P_DW, par );
	}

	//スキル枠の効果発動
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//特防と素早さを２連続で試行
		if( pTarget.GetParam( eCharaParam.REGI_SPIRIT ) >= 200 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0 );
			yield break;
		}

		// SkillViewFlag records whether either roll succeeded. Each roll passes or fails on its
		// own, so zero, one or two debuffs can land, and VIEW_MISS shows only when both fail.
		pTarget.SkillViewFlag = false;

		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam( StateLabel.DEB_MDF_P_DW, m_ParamB, eTurnType.FUNC, 1 );
			pTarget.EffectPlay( DF.DEB_EFFECT_MDF, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetStateParam( StateLabel.DEB_SPD_P_DW, m_ParamB, eTurnType.FUNC, 1 );
			pTarget.EffectPlay( DF.DEB_EFFECT_SPD, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}

	//いずれかのダウンが付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses it while either debuff is missing on the target.
		if( !pTarget.IsState( StateLabel.DEB_MDF_P_DW ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.DEB_SPD_P_DW ) )
		{
			return true;
		}

        return false;
	}
}
