/*
 * After a hit, rolls a spirit-resisted chance from m_ParamB and, on success, strips the target's
 * buffs. The preview lists that chance under the buff-removal label.
 */
using System.Collections;

/// <summary>
/// G_RM_DBF_BUF_OFF系
/// </summary>
public class SkillFunc_154 : SkillFuncBase
{
	/// <summary>
	/// スキル攻撃時のUI表記[_A]
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		pDamageText.SetAddParam(StateLabel.MES_BUFF_REMOVE, num);
	}

	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Misses skip the roll entirely.
		if (hit_flag == false)
		{
			yield break;
		}

		// 状態異常抵抗計算
		int num = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
		if (StateCheck(pTarget, StateLabel.NONE, num))
		{
			// The message, effect and 0.4 second wait happen only when RemoveBuffStateAll reports
			// a removal. The flag passed is true when user and target have different UType.
			if (pTarget.RemoveBuffStateAll( pUse.s.UType != pTarget.s.UType ))
			{
				pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE, 0, false);
				pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
				yield return WaitTime(0.4f);
			}
		}
	}
}
