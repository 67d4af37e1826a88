/*
 * Applies BUF_DEF_P_UP of m_ParamA with count m_ParamB under eTurnType.TURN, whether or not the
 * skill hit. The AI offers it only while the target lacks that buff.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_561 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    pTarget.SetStateParam( StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, m_ParamB, pUse );
	    yield break;
	}

	//防力アップが付いていない場合は使う
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_DEF_P_UP ) )
		{
			return true;
		}
	    return false;
	}
}
