/*
 * Grants the target BUF_REF_PYH with strength m_ParamA and a count of 4 under eTurnType.TURN, with
 * no resistance roll; the AI uses it only while the target lacks that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//物理半減2
public class SkillFunc_297 : SkillFuncBase 
{
	//== 効果 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_REF_PYH, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}

	//== AI関連 ==
	//AI使用チェック
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{		
		//対象にステートが付与されていなければ使用可能		
		if( pTarget.IsState( StateLabel.BUF_REF_PYH ) == false )
		{
			return true;
		}
		return false;
	}
}
