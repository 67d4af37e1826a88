/*
 * Heals the target and adds an HP buff of m_ParamB for 4 turns, skipping normal damage
 * calculation. The amount healed is the negation of damage_info[0].damage. The buff is applied
 * even when healing is refused.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_355 : SkillFuncBase {
	/// <summary>
	/// ダメージ計算しない場合はtrue
	/// </summary>
	public override bool GetType_DamageFuncSkip(){ return true; }

	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SetStateParam( StateLabel.BUF_HP_P_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		if( damage_info[0].heal_ng  ){
			pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL, 0);
		}else{
			pTarget.SetDamageView( StateLabel.VIEW_HP_HEAL, damage_info[0].damage);
			pTarget.AddHP(-damage_info[0].damage);
		}
		yield break;
	}
	
	/// <summary>
	/// 使うかどうか
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		 GameMode game_mode_data = ExcelDBController.GetData( (GameModeLabel)lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode+1);
		DamageInfo[] info = GetHealSkillDamage( pUse, pTarget, m_SkillDB, game_mode_data.HealNG );
		//回復量が０の場合は使わない
		if( info[0].IsDamageZero() ){ return false; }

		AIType pAIType = ExcelDBController.GetData(pUse.s.aiType);
		//指定の確率でHP減ってたらbreak
		if( !pAIType.HealBonus[pUse.isDying(false)?1:0] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP)*DF.AI_HEAL_PAR2/100 ){ return true; }
		//回復優先
		if(  pAIType.HealBonus[pUse.isDying(false)?1:0] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP)*DF.AI_HEAL_PAR1/100 ){ return true; }
		//HPが全快じゃない場合回復
		if(  pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -info[0].damage ){ return true; }

		return false;
	}
}
