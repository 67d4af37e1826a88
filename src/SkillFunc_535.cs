/*
 * Sets BUF_PERFECT_DEF_PYH of m_ParamA and BUF_PERFECT_DEF_MAG of m_ParamB on the target under
 * eTurnType.FUNC with count 1, whether or not the skill hit.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_535 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//このターンの間物理、魔法防御を完全防御状態にする
		pTarget.SetStateParam( StateLabel.BUF_PERFECT_DEF_PYH, m_ParamA, eTurnType.FUNC, 1 );
	    pTarget.SetStateParam( StateLabel.BUF_PERFECT_DEF_MAG, m_ParamB, eTurnType.FUNC, 1 );

	    yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses it when either of the two states is absent on the target.
		if( !pTarget.IsState( StateLabel.BUF_PERFECT_DEF_PYH ) )
		{
			return true;
		}
		if( !pTarget.IsState( StateLabel.BUF_PERFECT_DEF_MAG ) )
		{
			return true;
		}
	    return false;
	}
}
