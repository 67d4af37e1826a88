/*
 * Gives BUF_PERFECT_DEF_PYH with value m_ParamA, turn type FUNC, count 1 and no source character.
 * The AI uses it only while the target lacks it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 588
/// 完全物理防御
/// </summary>
public class SkillFunc_588 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
			//バフ
			pTarget.SetStateParam( StateLabel.BUF_PERFECT_DEF_PYH, m_ParamA, eTurnType.FUNC, 1, null );
			yield break;
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( pTarget.IsState( StateLabel.BUF_PERFECT_DEF_PYH ) == false )
		{
			return( true );
		}

		return( false );
	}
}
