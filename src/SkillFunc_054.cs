/*
 * Puts an attack buff at m_ParamA, an evasion debuff at m_ParamB and a heal-block state on the
 * target, each for 4 TURN counts, whatever hit_flag is. The preview always lists heal-block at 100
 * instead of a resist-based chance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//攻撃力上昇（％）回避力低下50％継続4Tこの技をくらった対象はHPを回復させることができない状態になる
public class SkillFunc_054 : SkillFuncBase
{
  	//ダメージ結果の表示
	public override void AddDamageTest( UIDamageTest pDamageText , CharaInfo pUse , CharaInfo pTarget )
	{
		pDamageText.SetAddParam( StateLabel.DEB_HP_HEAL_NG , 100 );
	}
  
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_ATK_P_UP , m_ParamA , eTurnType.TURN , 4 , pUse , true );
		pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW , m_ParamB , eTurnType.TURN , 4 , pUse , true );
		pTarget.SetStateParam( StateLabel.DEB_HP_HEAL_NG , 0 , eTurnType.TURN , 4 , pUse , true );

		yield break;
  }

  //使用AIのチェック
	public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
	{
		//まだかかっていなかったら
		if( pTarget.IsState( StateLabel.BUF_ATK_P_UP ) == false )
		{
			return true;
		}

		if( pTarget.IsState( StateLabel.DEB_AVD_P_DW ) == false )
		{
			return true;
		}
      
		// The AI does not check the heal-block state, so it declines once attack-up and
		// evasion-down are both present.
		return false;
	}
}
