/*
 * Removes the target's buffs, then tries to add a buff block (DEB_BUFF_NG) and a spirit-down.
 * SkillViewFlag starts false and turns true on any removal or applied state, so the miss view
 * appears only when nothing took effect. The debuff chance comes from ParamA, and the spirit-down
 * strength from ParamB. The AI check and score are both driven by GetDeleateBuffNum.
 */
using UnityEngine;
using System.Collections;
using lorriMex;

//全バフ解除・追加：全デバフ効果　・追加：状態異常バフ無効：３ターン追加：追加：バフ成功抵抗値デバフ
public class SkillFunc_690 : SkillFuncBase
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
		// The chance uses ParamA here, unlike other skills that use ParamB, and SetSkillParam
		// works out the same value.
		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_BUFF_NG, sc);				//バフ効果を消し続ける
		pDamageText.SetAddParam(StateLabel.DEB_RES_SPIRIT_DW, sc);		//精神ダウン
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
		// The flag is cleared before any step so that the last check sees only what this use did.
		pTarget.SkillViewFlag = false;

		//EnhancerDataを解除する
		if(pTarget.RemoveBuffStateAll(pUse.s.UType != pTarget.s.UType) == true)
		{
			pTarget.SkillViewFlag = true;
			pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}

		//精神力回避チェック
		if(pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
		{
			pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF);
			yield break;
		}

		var sc = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);

		//バフ効果を消し続ける
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			pTarget.SkillViewFlag = true;
			// The buff-block lasts 3 turns; the spirit-down below takes ParamB as its strength and
			// lasts 4.
			pTarget.SetStateParam(StateLabel.DEB_BUFF_NG, 0, eTurnType.TURN, 3, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}

		//精神ダウン
		if(StateCheck(pTarget, StateLabel.NONE, sc))
		{
			pTarget.SkillViewFlag = true;
			// The strength ParamB is passed as the state value; the other debuff passes 0.
			pTarget.SetStateParam(StateLabel.DEB_RES_SPIRIT_DW, m_ParamB, eTurnType.TURN, 4, pUse, true);
			pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}

		//演出も効果も無ければ回避
		if(pTarget.SkillViewFlag == false)
		{
			// Reached when no buff was removed and both state rolls failed.
			pTarget.SetDamageView(StateLabel.VIEW_MISS);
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
		// Returns false only when there is no buff to remove and the target already has both
		// debuffs.
		if(GetDeleateBuffNum(pTarget) > 0) return(true);				//削除数が一つでもあれば有効
		if(pTarget.IsState(StateLabel.DEB_BUFF_NG) == false) return(true);		//効果でなかったら有効
		if(pTarget.IsState(StateLabel.DEB_RES_SPIRIT_DW) == false) return(true);		//効果でなかったら有効
		return(false);
	}

	//****************************************************
	// 
	// ターゲット指定後のAIスコア
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	//
	//****************************************************
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		//バフ削除数を評価
		return(GetDeleateBuffNum(pTarget) * 10);
	}
}
