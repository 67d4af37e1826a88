/*
 * Applies BUF_ATK_P_UP of m_ParamA to the target with count m_ParamB under eTurnType.TURN, whether
 * or not the skill hit. The AI offers it only while that buff is absent.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_545 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, m_ParamB, pUse );

	    yield break;
	}

	//攻撃力アップが付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_ATK_P_UP ) )
		{
			return true;
		}
	    return false;
	}
}
