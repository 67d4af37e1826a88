/*
 * Gives the target an all-stats buff of m_ParamA. The AI uses it only where that buff is not
 * already active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// リタ　自己　ハイパー　自己召喚状態で　自己召喚状態５　攻撃力減少

public class SkillFunc_451 : SkillFuncBase
{
	/// <summary>
	/// スキルパラメータ設定
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// No hit or resistance roll is made, and hit_flag is ignored.
		pTarget.SetStateParam( StateLabel.BUF_ALL_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.BUF_ALL_UP ) == false ) return true;
		return false;
	}

}
