/// <summary>
/// Acts by side and does not check hit_flag. On an ally of the same UType, it plays a green buff
/// effect and grants hit up by m_ParamA and evasion up by m_ParamB for 2 turns. On an opponent with
/// positive Hate, it plays the hate effect and sets Hate to 0. GetAIUseCheck mirrors this.
/// </summary>
public class SkillFunc_629 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag,  DamageInfo[] damage_info)
	{
		//---------------------------------------------
		//味方の時……
		//---------------------------------------------
		if (pUse.s.UType == pTarget.s.UType)
		{
			// ステートエフェクト付与
			pTarget.EffectPlay(EffectLabel.BTL_027_BUFF_GREEN, eEffecPos.BASE);

			// ステータスアップ付与
			pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamA, eTurnType.TURN, 2, pUse);
			pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 2, pUse);

			//演出時間
			yield return WaitTime(0.4f);
		}

		//---------------------------------------------
		//敵の時………ヘイト判定
		//---------------------------------------------
		if (pUse.s.UType != pTarget.s.UType && 0 < pTarget.s.Hate)
		{
			// ステートエフェクト付与
			pTarget.EffectPlay(DF.DEB_EFFECT_HATE, eEffecPos.BASE);
			
			// ヘイトをリセット
			pTarget.s.Hate = 0;
			
			//演出時間
			yield return WaitTime(0.4f);
		}
	}
	
	//-----------------------------------------------
	// AIでの使用判定
	//-----------------------------------------------
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		//味方チェック
		if (pUse.s.UType == pTarget.s.UType)
		{
			if (!pTarget.IsState(StateLabel.BUF_HIT_P_UP)) return (true);
			if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP)) return (true);
		}
		
		//敵でヘイトを持っていたら
		if (pUse.s.UType != pTarget.s.UType && 0 < pTarget.s.Hate) return (true);
		
		return (false);
	}
}
