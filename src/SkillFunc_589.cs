/*
 * Attempts instant death, ignoring hit_flag. If the death check built from m_ParamA passes, the
 * target's current HP is set to zero and BlockGatsu is set; otherwise MISS is shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 589
/// 即死
/// </summary>
public class SkillFunc_589 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview uses the same check and parameter as the real attempt, under the MES_DEAD
		// label.
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );

		//計測
		pDamageText.SetAddParam( StateLabel.MES_DEAD, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//スキル表示フラグ
		pTarget.SkillViewFlag = false;

		//抵抗力
		int hit = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );

		//成功したか
		if( StateCheck( pTarget, StateLabel.MES_DEAD, hit ) == true  )
		{
			//スキル表示フラグ
			pTarget.SkillViewFlag = true;
			pTarget.s.HpNow = 0;
			// BlockGatsu is set in the same step as the HP drop to zero.
			pTarget.BlockGatsu = true;

			pTarget.EffectPlay( EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		//驚き
		if( pTarget.SkillViewFlag == false )
		{
			//MISS
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}
}
