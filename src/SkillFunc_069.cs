/*
 * Gives the target a guts buff of m_ParamA and a per-turn HP heal of m_ParamB, each for 4 TURN
 * counts. The AI picks the skill while either state is missing and declines only when both are
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_069 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		//ステートを付与
		pTarget.SetStateParam( StateLabel.BUF_GUTS , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		pTarget.SetStateParam( StateLabel.BUF_TURN_HP_HEAL , m_ParamB , eTurnType.TURN , 4 , pUse , true );

		yield break;
	}

  //使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//浅め鉢巻きを付与
		if( pTarget.IsState( StateLabel.BUF_GUTS ) == false )
		{
			return true;
		}
    
		//ターン回復付与
		if( pTarget.IsState( StateLabel.BUF_TURN_HP_HEAL ) == false )
		{
			return true;
		}
  
  		return false;
  }
}
