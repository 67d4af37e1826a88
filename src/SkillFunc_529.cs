/*
 * Tries to put DEB_MPR0 on a hit target. AddDamageTest flashes the DF.GetDeBuffRegist value for
 * m_ParamB and REGI_SPIRIT in the preview, and SetSkillParam recomputes that same value for
 * StateCheck.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_529 : SkillFuncBase
{
	//ダメージ計算前に特殊処理をさせるための関数
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

	    //補正の文字点滅
	    pDamageText.SetAddParam( StateLabel.DEB_MPR0, par );
	}

	//スキル枠の効果発動
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A miss ends before any roll. On success the state is set with count 4, the effect plays
		// and 0.4 seconds pass; a failure returns without waiting.
		if( !hit_flag )
		{
			yield break;
		}

		//耐性込みの最終的な抵抗値を計算
		int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_MPR, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
