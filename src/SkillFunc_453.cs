/*
 * Grants three states together: an attack buff of m_ParamA, plus abnormal-state immunity and
 * BUF_SLAYER_DOG, both with value 0. The AI keeps using it while any one of the three is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.05.16 リタ　スラヤー　物理　中距離　５　中空
// 2022.05.16 リタ　バファスカ　５秒　異常無効＋　攻撃＋１０－％４０死亡　スレイヤー解除

public class SkillFunc_453 : SkillFuncBase
{

	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		// No roll is made, and hit_flag is ignored.
		pTarget.SetStateParam( StateLabel.BUF_INVALID_ABNORMAL, 0, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_SLAYER_DOG, 0, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_ATK_P_UP ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_INVALID_ABNORMAL ) == false ) return true;
		if( 	pTarget.IsState( StateLabel.BUF_SLAYER_DOG ) == false ) return true;
		return false;
	}

}
