/*
 * Applies BUF_ATK_P_UP, BUF_MAT_P_UP and BUF_TURN_HP_HEAL with values m_ParamA, m_ParamB and
 * m_ParamC for four turns each, ignoring hit_flag.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 586
/// 攻撃魔攻・自動回復
/// </summary>
public class SkillFunc_586 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
			//バフ
			pTarget.SetStateParam( StateLabel.BUF_ATK_P_UP,     m_ParamA, eTurnType.TURN, 4, pUse );
			pTarget.SetStateParam( StateLabel.BUF_MAT_P_UP,     m_ParamB, eTurnType.TURN, 4, pUse );
			pTarget.SetStateParam( StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse );
			yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses this while any one of the three states is missing. It returns false only
		// when all three are present.
		if( pTarget.IsState( StateLabel.BUF_ATK_P_UP ) == false )
		{
			return( true );
		}
		if( pTarget.IsState( StateLabel.BUF_MAT_P_UP ) == false )
		{
			return( true );
		}
		if( pTarget.IsState( StateLabel.BUF_TURN_HP_HEAL ) == false )
		{
			return( true );
		}

		return( false );
	}
}
