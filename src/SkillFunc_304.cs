/*
 * Applies BUF_DEF_P_UP (m_ParamA) and BUF_MDF_P_UP (m_ParamB) to the target for a count of 2, with
 * no roll. The AI picks the skill while either buff is missing and skips it only when the target
 * already holds both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//防御魔法バフ
public class SkillFunc_304 : SkillFuncBase 
{
	//== 効果 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 2, pUse );
		pTarget.SetStateParam( StateLabel.BUF_MDF_P_UP, m_ParamB, eTurnType.TURN, 2, pUse );
		yield break;
	}


	//== AI関連 ==
	//AI使用チェック
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{		
		//対象にステートが付与されていなければ使用可能
		if( pTarget.IsState( StateLabel.BUF_DEF_P_UP ) == false )
		{
			return true;
		}
		//対象にステートが付与されていなければ使用可能
		if( pTarget.IsState( StateLabel.BUF_MDF_P_UP ) == false )
		{
			return true;
		}
		return false;
	}
}
