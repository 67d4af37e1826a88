/*
 * Applies BUF_RES_SPIRIT_UP with value m_ParamA for m_ParamB turns, without a hit check. The AI
 * uses it only on a target that lacks that buff.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 583
/// 黒魔防御アップ
/// </summary>
public class SkillFunc_583 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//バフ
		pTarget.SetStateParam( StateLabel.BUF_RES_SPIRIT_UP, m_ParamA, eTurnType.TURN, m_ParamB, pUse );
		yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( pTarget.IsState( StateLabel.BUF_RES_SPIRIT_UP ) == false )
		{
			return( true );
		}

		return( false );
	}
}
