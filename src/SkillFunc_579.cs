/*
 * Gives the target a parry buff with value m_ParamA lasting m_ParamB turns, whatever hit_flag
 * says. The AI skips it when PARRY is zero or less or the buff is already on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 579
/// パリィ 一定時間
/// </summary>
public class SkillFunc_579 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
			//パリィ付与
			pTarget.SetStateParam( StateLabel.BUF_PARRY, m_ParamA, eTurnType.TURN, m_ParamB, pUse );

			yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//パリィ成功率が0なら使わない
		if( pTarget.GetParam( eCharaParam.PARRY ) <= 0 )
		{
			return( false );
		}

		//パリィを張っていたら使わない
		if(  pTarget.IsState( StateLabel.BUF_PARRY ) == true )
		{
			return( false );
		}
		return( true );
	}
}
