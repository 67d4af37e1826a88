/*
 * Single-target debuff that lowers all stats (DEB_ALL_P_DW) for 4 turns with strength ParamC. Its
 * chance comes from ParamB and spirit resistance, both in the preview and in the roll. Unlike the
 * HP-heal-block skill, there is no stop at a spirit resistance of 200 or more.
 */
using UnityEngine;
using System.Collections;

//単体デバフ：全てステータスダウン４ターン
public class SkillFunc_693 : SkillFuncBase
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
		// The same chance formula as SetSkillParam, so the preview matches the roll.
		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, sc);	//全てステータスダウンする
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

		//全てステータスダウン
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			// ParamC sets the strength, while ParamB only sets the chance above.
			pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamC, eTurnType.TURN, 4, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
