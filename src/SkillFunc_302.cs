/*
 * AI gate for a heal skill; the effect step itself only shows VIEW_BACK_HEAL when
 * damage_info[0].heal_ng is set.
 */
using System.Collections;
using System.Collections.Generic;
//回復
public class SkillFunc_302 : SkillFuncBase 
{
	//== AI関連 ==
	//AI使用チェック
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		//回復ダメージを取得
        GameMode pGame = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
        DamageInfo[] pDamege = GetHealSkillDamage( pUse, pTarget, m_SkillDB ,pGame.HealNG);
		//回復量が０なら使わない
		if( pDamege[0].IsDamageZero() == true )
		{
			return false;
		}
		// HealBonus is indexed 1 when the user is dying and 0 otherwise. A false entry uses the
		// DF.AI_HEAL_PAR2 threshold and a true entry uses DF.AI_HEAL_PAR1, each as an integer
		// percent of max HP.
		AIType pAIType = ExcelDBController.GetData(pUse.s.aiType);
		//回復しても、HPがあまり変化しない場合、回復を使わない
		if( pAIType.HealBonus[pUse.isDying() ? 1 : 0] == false && 		
			pTarget.s.HpNow < ( pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR2 / 100 ) )
		{
			return true;
		}else
		if( pAIType.HealBonus[pUse.isDying() ? 1 : 0] == true && 
			pTarget.s.HpNow < ( pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR1 / 100 ) )
		{
			return true;
		}
		//残HPより上回っていたら使ってよし
		if( pTarget.GetParam( eCharaParam.HP ) - pTarget.s.HpNow > -pDamege[0].damage )
		{
			// Otherwise the heal is used when missing HP exceeds the negated damage. For example,
			// max HP 500, HpNow 200 and damage -150 give 300 > 150, so the result is true.
			return true;
		}
		return false;
	}

	//== スキルその他判定 ==
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( damage_info[0].heal_ng == true )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL, 0 );
		}
		yield break;
	}

}
