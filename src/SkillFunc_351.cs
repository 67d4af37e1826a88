/*
 * On a hit, tries a defense debuff of m_ParamC and then a fire resistance debuff of m_ParamD. Each
 * is rolled separately against one chance that DF derives from m_ParamB and REGI_SPIRIT, so
 * either, both or neither may land.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_351 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_DEF_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_RES_FIRE_DW, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		if( !hit_flag ){ yield break; }
		// A target with REGI_SPIRIT of 200 or more is refused outright: it gets a back-debuff
		// label and no roll is made.
		if( pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 ){
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0);
			yield break;
		}
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) ){
			pTarget.SetStateParam( StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay(DF.DEB_EFFECT_DEF,eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		if( StateCheck( pTarget, StateLabel.NONE, par ) ){
			pTarget.SetStateParam( StateLabel.DEB_RES_FIRE_DW, m_ParamD, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI,eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
