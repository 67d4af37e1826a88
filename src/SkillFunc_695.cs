/*
 * Single-target paralysis. Its chance comes from GetBadStateRegist, using ParamB and the target's
 * BAD_PARALYZE resistance instead of spirit resistance. On a hit with a successful roll, it sets
 * BAD_PARALYZE for 2 turns.
 */
using UnityEngine;
using System.Collections;

//単体状態異常 麻痺
public class SkillFunc_695 : SkillFuncBase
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
		var sc = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, sc);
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

		var sc = DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);

		//麻痺
		if(StateCheck(pTarget, StateLabel.BAD_PARALYZE, sc))
		{
			// No user is passed and no effect is played here, only the 0.4 second wait.
			pTarget.SetStateParam(StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 2);
			yield return WaitTime(0.4f);
		}
	}
}
