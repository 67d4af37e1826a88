/// <summary>
/// On a hit, heals the user by m_ParamB percent of the first damage entry after a drain effect
/// flies from target to user. For example, damage 250 at 20 gives 50, while damage 3 at 10
/// truncates to 0 and is raised to 1.
/// </summary>
public class SkillFunc_619 : SkillFuncBase
{
	//-------------------------------------
	// スキル発動
	//-------------------------------------
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag,  DamageInfo[] damage_info)
	{
		//ヒットしなかったので終了
		if (!hit_flag) yield break;

		//回復
		int heal_damage = (damage_info[0].damage * m_ParamB / 100);
		if (damage_info[0].damage >= 1 && heal_damage == 0)
		{
			heal_damage = 1;
		}

		//回復エフェクト
		if (0 < heal_damage)
		{
			float times = 3.0f;
			yield return _IEffectPlay_Template(EffectLabel.BTL_171_DRAIN_RED_FLY
						, pTarget.FindPosition(eEffecPos.BASE)
		             	, pUse.FindPosition(eEffecPos.BASE)
						, times);

			pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, -heal_damage);
			pUse.AddHP(heal_damage);

			pUse.EffectPlay(EffectLabel.BTL_046_HEAL_S, eEffecPos.BASE);
		}
	}
}
