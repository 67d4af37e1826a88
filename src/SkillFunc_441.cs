/*
 * Puts a time-shift debuff on the target with value 0 and the FUNC turn type, with no hit or
 * resistance roll. The AI uses it only where that state is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// リタ　スローエイジ　１ターン　部隊　範囲４　物理　遠距離
public class SkillFunc_441 : SkillFuncBase
{

	/// <summary>
	/// スキルダメージ処理
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.DEB_TIME_SHIFT, 0, eTurnType.FUNC );
		yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( 	pTarget.IsState( StateLabel.DEB_TIME_SHIFT ) == false ) return true;
		return false;
	}

}
