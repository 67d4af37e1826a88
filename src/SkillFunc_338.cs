/*
 * Applies a speed debuff for 4 turns when a roll succeeds against a chance that DF computes from
 * m_ParamA and REGI_SPIRIT; the preview shows that same chance. SkillViewFlag records success, and
 * a miss label is shown otherwise.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_338 : SkillFuncBase {
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_SPD_P_DW, par );
	}
	
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		pTarget.SkillViewFlag = false;
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT );
		if( StateCheck( pTarget, StateLabel.NONE, par ) ){
			pTarget.SkillViewFlag = true;
			// Only the chance uses m_ParamA; the strength applied is m_ParamB, so both must be set
			// in the skill data.
			pTarget.SetStateParam( StateLabel.DEB_SPD_P_DW, m_ParamB, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay(DF.DEB_EFFECT_SPD,eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
		if( !pTarget.SkillViewFlag ){ pTarget.SetDamageView(StateLabel.VIEW_MISS); }
	}
	
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){
		if( !pTarget.IsState( StateLabel.DEB_SPD_P_DW )){ return true; }
		return false;
	}
}
