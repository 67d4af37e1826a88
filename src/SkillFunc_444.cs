/*
 * On a hit only, rolls a spirit-resisted hit-rate debuff, with the rate from m_ParamB and the
 * amount from m_ParamC. A failed roll ends silently, with no miss display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.13 氷属性　２／８　遠距離　武器　進呪い　８０％　命中３秒
public class SkillFunc_444 : SkillFuncBase
{
	public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget  )

	{
		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_HIT_P_DW, rate );
	}
	

	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// A missed attack skips the roll, although the preview still lists the rate.
		if( hit_flag == false ) yield break;

		int rate = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		if( StateCheck( pTarget, StateLabel.NONE, rate ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_HIT, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
	}
}
