/// <summary>
/// On a hit, drains HP and MP back to the user based on the first damage entry: m_ParamC percent of
/// it as HP and m_ParamD percent as MP. A drain effect flies from target to user with a times value
/// of 3.0. Only after it finishes are both heals and their negative damage views applied.
/// </summary>
public class SkillFunc_614 : SkillFuncBase
{ 
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag,  DamageInfo[] damage_info)
	{
		if (!hit_flag)
		{
			yield break;
		}

		//回復
    	int heal_damage_hp = (damage_info[0].damage * m_ParamC / 100);
    	// Integer division truncates, so any damage of at least 1 still drains at least 1. For
    	// example, damage 7 at 10 gives 0, which is raised to 1, while damage 0 stays 0.
    	if( damage_info[0].damage >= 1 && heal_damage_hp == 0)
    	{
    		heal_damage_hp = 1;
    	}

		int heal_damage_mp = (damage_info[0].damage * m_ParamD / 100);
		if (damage_info[0].damage >= 1 && heal_damage_mp == 0)
		{
			heal_damage_mp = 1;
		}
			
		//回復エフェクト
		if (0 < heal_damage_hp || 0 < heal_damage_mp)
		{
			float times = 3.0f;
			yield return _IEffectPlay_Template(EffectLabel.BTL_173_DRAIN_ALL_FLY
				, pTarget.FindPosition(eEffecPos.BASE)
				, pUse.FindPosition(eEffecPos.BASE)
				, times);
			
			pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, -heal_damage_hp);
			pUse.AddHP(heal_damage_hp);
			
			pUse.SetDamageView(StateLabel.VIEW_MP_DAMAGE, -heal_damage_mp);
			pUse.AddMP(heal_damage_mp);
			
			pUse.EffectPlay(EffectLabel.BTL_046_HEAL_S, eEffecPos.BASE);
		}
	}
}
