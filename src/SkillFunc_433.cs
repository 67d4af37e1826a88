/*
 * Gives the target a magic-attack buff from m_ParamA and an evasion debuff from m_ParamB. The AI
 * keeps choosing it while either state is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.16 リタ　エマリアル　５秒　Attack2０Defense　部隊　奇跡を見果日　天属性
public class SkillFunc_433 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MAT_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		// Both states land on the same target, so whoever gets the buff also gets this debuff.
		pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_MAT_P_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.DEB_AVD_P_DW ) == false ) return true;
		return false;
	}

}
