/*
 * Tries near-death and then poison, ignoring hit_flag. Each uses a magic bad-state check: m_ParamA
 * against death and m_ParamB against poison. A target for which IsInvalidAbnormal is true gets
 * VIEW_BACK_ABNORMAL and nothing else. MISS shows only when neither effect lands.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 594
/// 戦闘不能＆毒
/// </summary>
public class SkillFunc_594 : SkillFuncBase
{
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The death value is previewed under MES_NEAR_DEAD, the same label SetSkillParam passes to
		// StateCheck.
		int hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );

		//計測1
		pDamageText.SetAddParam( StateLabel.MES_NEAR_DEAD, hit );

		//毒

		hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON );

		//計測2
		pDamageText.SetAddParam( StateLabel.BAD_POISON, hit );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		//悪い状態異常が無効化されてるか？（レジストが100％表示）
		if( pTarget.IsInvalidAbnormal() == true )
		{
			//操作不可、戦闘不能、スタン、沈黙、即死、ドレイン、操作奪取、速度ダウンが効かない
			pTarget.SetDamageView( StateLabel.VIEW_BACK_ABNORMAL, 0 );
			// This return comes before SkillViewFlag is reset, so no MISS is shown alongside the
			// back display.
			yield break;
		}

		//スキル表示フラグ
		pTarget.SkillViewFlag = false;

		//抵抗力
		int hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );

		//成功したか
		if( StateCheck( pTarget, StateLabel.MES_NEAR_DEAD, hit ) && pTarget.isDying( false ) == false  )
		{
			//スキル表示フラグ
			pTarget.SkillViewFlag = true;

			//戦闘不能になる
			pTarget.s.HpNow = pTarget.GetParam( eCharaParam.HP ) * DF.DYING_PAR / 100;

			// Current HP was just set to max HP times DF.DYING_PAR over 100 with integer rounding.
			// For example, 500 and 10 give 50. The step is skipped when isDying(false) is already
			// true.
			pTarget.EffectPlay( EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}

		//抵抗力
		hit = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON );

		//成功したか
		if( StateCheck( pTarget, StateLabel.BAD_POISON, hit ) == true  )
		{
			//スキル表示フラグ
			pTarget.SkillViewFlag = true;

			// Poison takes the user's Lv as its value and lasts four turns.
			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4, null );

			yield return WaitTime( 0.4f );
		}

		//驚き
		if( pTarget.SkillViewFlag == false )
		{
			//MISS
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
		}
	}

	//AIで使ってもいいか
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//戦闘不能でなければ
		if( pTarget.isDying( false ) == false )
		{
			//使う
			return( true );
		}
		// The AI may use this only while isDying(false) is false, the same guard the near-death
		// step uses.
		return( false );
	}
}
