/*
 * On a hit, tries an attack debuff of m_ParamC and then a water resistance debuff of m_ParamD. The
 * two are rolled one after the other against the same chance, derived by DF from m_ParamB and
 * REGI_SPIRIT, so they succeed or fail independently.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_352 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_ATK_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_RES_WATER_DW, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		if( !hit_flag ){ yield break; }
		// REGI_SPIRIT of 200 or more ends the skill with a back-debuff label before any chance is
		// computed.
		if( pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 ){
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) ){
			pTarget.SetStateParam( StateLabel.DEB_ATK_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay(DF.DEB_EFFECT_ATK,eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		if( StateCheck( pTarget, StateLabel.NONE, par ) ){
			pTarget.SetStateParam( StateLabel.DEB_RES_WATER_DW, m_ParamD, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI,eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
