/*
 * Grants the target a magic-reflect buff with value m_ParamA. The AI uses it only on targets that
 * do not already have it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.16 リタ　リフレクトマ　５秒　７０％　魔法　反射　幻妖戦　魔属性
public class SkillFunc_434 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_REF_MAG, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_REF_MAG ) == false ) return true;
		return false;
	}

}
