/*
 * Clears the bad states selected by m_ParamB from the target. The AI weighs those states against
 * the target's missing HP, and the skill scores 10 per bad state, so three states give 30.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//対象の状態異常を正常に戻し、HPを半分回復させる
public class SkillFunc_042 : SkillFuncBase
{
	public override IEnumerator	SetSkillParam( CharaInfo pUse , CharaInfo pTarget , bool hit_flag , DamageInfo[] damage_info )
	{
		//HPが癒やされない場合
		if( damage_info[ 0 ].heal_ng && GetBadStateNum( m_ParamB , pTarget ) <= 0 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL , 0 , false , SystemTextLabel.NONE );
		}

		BadStateHeal( m_ParamB , pTarget );

		yield break;
  }
   
  //使用AIのチェック
  public override bool GetAIUseCheck( CharaInfo pUse , CharaInfo pTarget )
  {
		AIType pData = ExcelDBController.GetData( pUse.s.aiType );

		//状態異常になっていたら
	    if( GetBadStateNum( m_ParamB , pTarget ) > 0 )
	    {
		    return true;
	    }

		//通常時20％以下
		if( pData.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] == false )
		{
			if( pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR2 / 100 )
			{
			     return true;
			}
		}

		//瀕死時５０％以下
		if( pData.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] == true )
		{
			if( pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR1 / 100 )
			{
			     return true;
			}
		}
		
		//回復体力が減っていたら
		if( pTarget.GetParam( eCharaParam.HP ) - pTarget.s.HpNow > -m_ParamA )
		{
			return true;
		}
        
    return false;
  }
 
  //スキルのスコア基礎値
	public override int GetBestScore( CharaInfo pUse , CharaInfo pTarget )
	{
		//状態異常の回復数が多いほど優先度高い
		return GetBadStateNum( m_ParamB , pTarget ) * 10;
	}
}
