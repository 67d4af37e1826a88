/*
 * Gives the target BUF_DROP_ITEM_UP (m_ParamA) and BUF_DROP_GOLD_UP (m_ParamB) for a count of 4,
 * with no roll. The AI picks the skill while either buff is absent and skips it only when the
 * target already has both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ドロップ増減
public class SkillFunc_309 : SkillFuncBase 
{
	//== 効果 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_DROP_ITEM_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_DROP_GOLD_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		yield break;
	}

	//== AI関連 ==
	//AI使用チェック
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{		
		//対象にステートが付与されていなければ使用可能
		if( pTarget.IsState( StateLabel.BUF_DROP_ITEM_UP ) == false )
		{
			return true;
		}
		//対象にステートが付与されていなければ使用可能
		if( pTarget.IsState( StateLabel.BUF_DROP_GOLD_UP ) == false )
		{
			return true;
		}
		return false;
	}
}
