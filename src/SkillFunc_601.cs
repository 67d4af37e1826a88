/*
 * Charms the target for two turns when the spirit check built from m_ParamA passes, ignoring
 * hit_flag. SkillViewFlag is cleared first and set only on success, so a failed check shows MISS.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 601
/// 魅了
/// </summary>
public class SkillFunc_601 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );

		//計測
		pDamageText.SetAddParam( StateLabel.OTH_CHRM, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//スキル表示フラグ
		pTarget.SkillViewFlag = false;

		//抵抗力
		int hit = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );

		//魅了に成功したか
		if( StateCheck( pTarget, StateLabel.NONE, hit ) == true  )
		{
			//スキル表示フラグ
			pTarget.SkillViewFlag = true;

			//魅了する
			pTarget.SetStateParam( StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2, null );

			//エフェクト
			pTarget.EffectPlay( DF.DEB_EFFECT_ETC, eEffecPos.BASE );

			yield return WaitTime( 0.4f );
		}

		//驚き
		if( pTarget.SkillViewFlag == false )
		{
			//MISS
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//魅了が付いてなかったら
		if( pTarget.IsState( StateLabel.OTH_CHRM ) == false )
		{
			return(true);
		}
		return( false );
	}
}
