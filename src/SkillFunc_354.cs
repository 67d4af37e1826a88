/*
 * On a hit, tries slow and then poison on the target, each for 4 turns with its own chance: slow
 * from m_ParamB and poison from m_ParamC, each adjusted by DF for the matching bad state. A target
 * that rejects abnormal states gets a label and no roll.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_354 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
		par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamC, eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		if( !hit_flag ){ yield break; }
		//バットステータスは無効とかでダメよ
		if( pTarget.IsInvalidAbnormal() ){
			pTarget.SetDamageView( StateLabel.VIEW_BACK_ABNORMAL, 0);
			yield break;
		}
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW );
		if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) ){
			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4 );
			yield return WaitTime(0.4f);
		}
		par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamC, eCharaParam.BAD_POISON );
		if( StateCheck( pTarget, StateLabel.BAD_POISON, par ) ){
			// Poison strength is the user's level, so a level 12 user applies 12.
			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4 );
			yield return WaitTime(0.4f);
		}
	}
}
