/*
 * Puts two debuffs on a target that is hit: HP heal blocked (DEB_HP_HEAL_NG) and DEB_MPR0.
 * AddDamageTest previews both with one chance, which comes from ParamB and the target's spirit
 * resistance. SetSkillParam shows the back-debuff view and stops when spirit resistance is 200 or
 * more. Otherwise it rolls each state on its own, for 4 turns each, with an effect and a 0.4
 * second wait.
 */
using UnityEngine;
using System.Collections;

//HP回復禁止・通常回復効力半減
public class SkillFunc_689 : SkillFuncBase
{
	//****************************************************
	// 
	// 追加になるダメージなどのテスト
	// 
	// 引数：pDamageText  設定するUIDamageTest
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	//
	//****************************************************
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// One chance value is shown for both states, because SetSkillParam rolls both against the
		// same value.
		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, sc);
		pDamageText.SetAddParam(StateLabel.DEB_MPR0, sc);
	}

	//****************************************************
	// 
	// スキル効果情報の設定
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	// 引数：hit_flag     命中判定の結果
	// 引数：damage_info  ダメージ処理の結果(変更しないこと)
	//
	//****************************************************
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		if(hit_flag == false) yield break;

		//精神力回避チェック 200以上は状態異常を食らわない
		if(pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF);
			yield break;
		}

		// The chance is worked out the same way as in the preview, so what the preview shows
		// matches the roll.
		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

		//HP回復無効状態
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			// The state carries no strength value (0) and lasts 4 turns.
			pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}

		//MP最大値半減
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			// This is a separate StateCheck roll, so this state can land while the HP-heal block
			// failed, or the other way around.
			pTarget.SetStateParam(StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_MPR, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
