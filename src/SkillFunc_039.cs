/*
 * Gives the target a hit-rate buff at m_ParamA and a critical-rate buff at m_ParamB, each for 4
 * TURN counts. The AI picks the skill while either buff is missing, checking hit-rate first, and
 * declines only when both are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//命中力+（％）,クリティカル率+（％）バフを付与
public class SkillFunc_039 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_HIT_P_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		pTarget.SetStateParam( StateLabel.BUF_CRT_UP , m_ParamB , eTurnType.TURN , 4 , pUse , true );

		yield break;
	}

	//使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//１つでもOFFのバフがあったら
		if( pTarget.IsState( StateLabel.BUF_HIT_P_UP ) == false )
		{
			return true;
		}

		if( pTarget.IsState( StateLabel.BUF_CRT_UP ) == false )
		{
			return true;
		}
      
		return false;
	}
}
