/*
 * After a hit, blocks the target's guarding through a spirit-resisted roll from m_ParamB. The UI
 * preview reports that same chance under DEB_GRD_NG.
 */
using System.Collections;

/// <summary>
/// G_RM_DBF_GUARD系
/// </summary>
public class SkillFunc_159 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.DEB_GRD_NG, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// No roll happens on a miss.
		if (hit_flag == false)
		{
			yield break;
		}

		// 状態異常抵抗計算
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, num))
		{
			// The state carries strength 0 and lasts 4 turns. The generic debuff effect then plays
			// and the coroutine waits 0.4 seconds.
			pTarget.SetStateParam(StateLabel.DEB_GRD_NG, 0, eTurnType.TURN, 4, pUse);
			pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
			yield return WaitTime(0.4f);
		}
	}
}
