/*
 * Grants the target BUF_MPR_UP at m_ParamA for 4 TURN counts. The AI picks this skill only when
 * the target's MP is below half and the buff is absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//最大魔力の半分以下
//自分にマジックバフを付与 3ターン
public class SkillFunc_025 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MPR_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );

		yield break;
  }

	//使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		// Halving uses integer division: a max MP of 101 gives 50, so MpNow 50 is rejected and 49
		// passes.
		if( pTarget.s.MpNow >= pTarget.GetParam( eCharaParam.MP ) / 2 )
		{
			return false;
		}

		if( pTarget.IsState( StateLabel.BUF_MPR_UP ) == false )
		{
			return true;
		}

    return false;
	}
}
