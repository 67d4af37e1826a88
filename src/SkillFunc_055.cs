/*
 * Runs a multi-strike attack. SetSkillParam draws a strike count from m_ParamB and m_ParamC + 1,
 * rolls the skill's hit rate separately for each strike, and applies each landed strike's damage
 * through SetMultiHitDamage. GetSkillDamage gives a total estimate outside the strikes themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using lorriMex;

//（ランダムで攻撃力％）で（ランダム２〜６）回の連続攻撃が当たる
//当たらなければゼロ
public class SkillFunc_055 : SkillFuncBase
{
	//スキルの値を取得
	// pTarget == null 総ダメージ
	public override int GetSkillDamage( CharaInfo pUse , CharaInfo pTarget , CharaSkillInfo pSkill , bool Rand , bool aiRegi )
	{
      		// Only the non-random request returns a value: one strike's damage at m_ParamA
      		// multiplied by m_ParamB strikes, so 40 per strike with m_ParamB of 2 gives 80. A
      		// random request returns DF.DAMAGE_NONE.
      		if( Rand == false )
		{
			return MBattle.GetDamageAtk( pUse , pTarget , m_ParamA , pUse.GetSkillRegiType( pSkill.SkillLabel ) , eDamageTarget.HP , Rand , aiRegi ).damage * m_ParamB;
		}
		return DF.DAMAGE_NONE;
	}
  
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		CharaSkillInfo pSkillInfo = pUse.GetCharaSkillInfo( m_SkillDB.SkillLabel );
		Equip pArmsDB = pUse.GetEquipDB( eEquipSlot.WEAPON );
		int attack_num = SingletonMonoBehaviour<RandomTableManager>.I.GetRange( m_ParamB , m_ParamC + 1 );
		int hit = MBattle.GetHitSkill( pUse , pTarget , pSkillInfo );

		// Both characters animate at double speed during the strikes and are set back to 1 after
		// the loop, including when the Sode branch leaves it early.
		pUse.SetAnimationSpeed( 2f );
		pTarget.SetAnimationSpeed( 2f );

		int BestPoint = 0;
		for( int i = 0 ; i < attack_num ; i++ )
		{
			//ランダムで攻撃のアニメを切り替える
			int random_index = SingletonMonoBehaviour<RandomTableManager>.I.GetRange( 0 , 4 );
			pUse.SetAttackType( ( AnimeTypeLabel )( AnimeTypeLabel.EQUIP_ATTACK1 + random_index ) , true );

			pUse.SetAnime( eAnimatorTrigger.TriggerAttack );
			yield return WaitTime(pArmsDB.WaitTime / 2f);

			// A missed strike shows MISS. If SodeCheck returns something, the target runs Sode and
			// all remaining strikes are cancelled.
			if(! SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( hit ) )
			{
				pTarget.SetDamageView( StateLabel.VIEW_MISS , 0 , false , SystemTextLabel.NONE );
				if( pTarget.SodeCheck( pUse ) != null )
				{
					pTarget.Sode( pUse );
					break;
				}
			}
			else
			{
				pTarget.EffectPlay( pUse.GetAttackEffect() , eEffecPos.BASE );

				// ダメージ計算
				m_DamageInfo[ 0 ] = MBattle.GetDamageAtk( pUse , pTarget , m_ParamA , pUse.GetSkillRegiType( m_SkillDB.SkillLabel ) , eDamageTarget.HP , true , false );
				//まとめてダメージでSEを鳴らす
				int bp_temp = SetMultiHitDamage(pUse, pTarget, m_DamageInfo, m_SkillDB);
				if (!m_DamageInfo[0].IsDamageZero() && bp_temp > 0)
					BestPoint += bp_temp;

				//1回完全防御を剥がす
				if( pTarget.IsState( StateLabel.BUF_PERFECT_DEF_PYH ) )
				{
					// Each landed strike removes one charge of physical perfect defence, and the
					// state is deleted once none remain.
					pTarget.SubStateParam( StateLabel.BUF_PERFECT_DEF_PYH , 1 );
					if(pTarget.GetStateParamA( StateLabel.BUF_PERFECT_DEF_PYH ) <= 0)
					{
						pTarget.DelStateParam( StateLabel.BUF_PERFECT_DEF_PYH );
					}
				}

			}
			yield return WaitTime(0.1f);

			// 攻撃から切り替えるアニメを再生させる
			pUse.SetAnime( eAnimatorTrigger.TriggerAnimChange );
			pTarget.SetAnime( eAnimatorTrigger.TriggerAnimChange );
		}		

		pUse.SetAnimationSpeed( 1f );
		pTarget.SetAnimationSpeed( 1f );
	}
}
