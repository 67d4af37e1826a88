/*
 * Single-target debuff that applies OTH_CHRM for 2 turns on a hit. Its chance comes from ParamB
 * and spirit resistance, in both the preview and the roll. The AI uses it only on a target that
 * does not already have the state.
 */
using UnityEngine;
using System.Collections;

//単体デバフ：TP消費増
public class SkillFunc_694 : SkillFuncBase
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
		// The preview shows OTH_CHRM with the same chance that SetSkillParam rolls.
		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.OTH_CHRM, sc);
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

		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

		//TP消費増
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			// The state carries no strength value (0) and lasts 2 turns.
			pTarget.SetStateParam(StateLabel.OTH_CHRM, 0, eTurnType.TURN, 2, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}

	//****************************************************
	// 
	// ターゲット指定後のスキルを使用するか なるべく軽い処理でチェック(範囲化が行われた後は火を吹いても使用する)
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	//
	//****************************************************
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// A target that already has the state is skipped, so the AI does not reapply it.
		if(pTarget.IsState(StateLabel.OTH_CHRM) == false) return(true);
		return(false);
	}
}
