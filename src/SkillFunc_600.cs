/*
 * Applies BUF_ALL_P_UP with value m_ParamA for four turns, without a hit check. The AI uses it
 * only on a target without that buff.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 600
/// 全能力バフ
/// </summary>
public class SkillFunc_600 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//バフ
		pTarget.SetStateParam( StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );

		yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//バフを張ってない
		if(  pTarget.IsState( StateLabel.BUF_ALL_P_UP ) == false )
		{
			return( true );
		}
		return( false );
	}
}
