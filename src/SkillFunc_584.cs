/*
 * Sets BUF_AVD_P_UP to m_ParamA and BUF_SPD_P_UP to m_ParamB for four turns each, without a hit
 * check.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 584
/// 敏捷・回避アップ
/// </summary>
public class SkillFunc_584 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//バフ
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse );

		yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI picks this while either buff is missing and skips it only when both are present.
		if( pTarget.IsState( StateLabel.BUF_AVD_P_UP ) == false )
		{
			return( true );
		}
		if( pTarget.IsState( StateLabel.BUF_SPD_P_UP ) == false )
		{
			return( true );
		}
		return( false );

	}
}
