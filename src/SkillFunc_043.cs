/*
 * Gives the target a hide buff with value 0, FUNC type, for one count and with no source. The AI
 * picks the skill only when the target is not already hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//自分に探られても見つからないシルクバフを付与
//味方対象
public class SkillFunc_043 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_HIDE , 0 , eTurnType.FUNC , 1 , null , true );

		yield break;
  }

	//使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		if( pTarget.IsState( StateLabel.BUF_HIDE ) == false )
		{
			return true;
		}

    return false;
	}  
}
