/*
 * SetOneSkill puts ONE_HIT_P_DW from m_ParamB on the user. On a hit, the target faces a
 * spirit-resisted defence debuff of m_ParamD, rolled at the rate derived from m_ParamC. The
 * preview shows that same rate, and a failed roll shows nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// テシウス　転げ落ち　２　雷　物理近距離　５５～
// 2022.05.13 ラッシ　物理近距離　６０％２秒　防御力マイナス　日
public class SkillFunc_457 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override void SetOneSkill( CharaInfo pUse )
	{
		pUse.SetStateParam( StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE );
	}

	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget  )

	{
		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_DEF_P_DW, rate );
	}


	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// Only the debuff roll needs a hit; SetOneSkill is not affected by it.
		if( hit_flag == false ) yield break;

		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamC, eCharaParam.REGI_SPIRIT );

		if( StateCheck( pTarget, StateLabel.NONE, rate ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_DEF_P_DW, m_ParamD, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_DEF, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
