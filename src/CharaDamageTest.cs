/*
 * Computes and holds the hit rate, critical rate and HP/MP damage for one attacker and defender
 * pair, for a normal attack, a skill or an item, with MBattle supplying the raw numbers. Results
 * use sentinel values: DF.DAMAGE_NONE when a pool takes no damage, DF.DAMAGE_QUESTION when a skill
 * hides its damage, and -1, DF.HIT_NONE or DF.CRI_NONE for the rates. GetDamageHP and GetDamageMP
 * turn the damage sentinels into 0. Call Initialize before reuse, because the item path leaves cri
 * untouched.
 */
using UnityEngine;
using lorriMex;

public class CharaDamageTest
{
	/// <summary>
	/// Set to true by each SetParam method and cleared by Initialize.
	/// </summary>
	public bool setParam;

	public int damage_hp;
	public int damage_mp;

	public int hit;
	public int cri;

	public bool backAttack;
	public bool sideAttack;

	//----
	public void Initialize()
	{
		setParam = false;
		damage_hp = DF.DAMAGE_NONE;
		damage_mp = DF.DAMAGE_NONE;
		// -1 marks a rate that has not been computed.
		hit = -1;
		cri = -1;

		backAttack = false;
		sideAttack = false;
	}

	//ダメージ値取得(HP)
	public int GetDamageHP()
	{
		int ret = damage_hp;
		// Either sign of a sentinel counts: DAMAGE_NONE, -DAMAGE_NONE, DAMAGE_QUESTION and
		// -DAMAGE_QUESTION all give 0, while a plain value such as 25 is returned unchanged.
		if (ret == DF.DAMAGE_NONE ||
			ret == -DF.DAMAGE_NONE)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_QUESTION ||
			ret == -DF.DAMAGE_QUESTION)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_NONE ||
			ret == -DF.DAMAGE_NONE)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_QUESTION ||
			ret == -DF.DAMAGE_QUESTION)
		{
			ret = 0;
		}
		return ret;
	}
	//ダメージ値取得(MP)
	public int GetDamageMP()
	{
		int ret = damage_mp;
		if (ret == DF.DAMAGE_NONE ||
			ret == -DF.DAMAGE_NONE)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_QUESTION ||
			ret == -DF.DAMAGE_QUESTION)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_NONE ||
			ret == -DF.DAMAGE_NONE)
		{
			ret = 0;
		}
		if (ret == DF.DAMAGE_QUESTION ||
			ret == -DF.DAMAGE_QUESTION)
		{
			ret = 0;
		}
		return ret;
	}

	//通常攻撃パラメータセット
	public void SetParamAtk(CharaInfo pAtk, CharaInfo pDef, int damageParam)
	{
		setParam = true;

		//背面側面
		eAtkDirect eAtkDirect = MBattle.GetAtkDirect(pAtk, pDef);
		// The back and side flags are set only when direction applies to this action; otherwise
		// both stay false.
		if (MBattle.IsUnionParamEnable(SkillLabel.NONE, ItemLabel.NONE))
		{
			backAttack = eAtkDirect == eAtkDirect.BACK;
			sideAttack = eAtkDirect == eAtkDirect.SIDE;
		}
		else
		{
			backAttack = false;
			sideAttack = false;
		}

		//命中率
		hit = MBattle.GetHitAtk(pAtk, pDef, SkillLabel.NONE, ItemLabel.NONE);
		// Clamped to 0..100, so 130 becomes 100. A defender with perfect evasion then gets 0 no
		// matter what the clamp gave.
		if (hit > 100) { hit = 100; }
		if (hit < 0) { hit = 0; }
		if (pDef.IsState(StateLabel.BUF_PERFECT_ATK_AVD)) { hit = 0; }

		//会心率
		cri = pAtk.GetParam(eCharaParam.CRI, null, false);
		// The bonus against a dying defender is added before clamping, so a rate of 90 plus a
		// bonus of 20 ends at 100.
		if (pAtk.IsPassiveSkillToEquip(SkillLabel.SKILL_478_FARUQ_CRUEl) &&
			pDef.isDying(false) == true)
		{
			cri += pAtk.GetSkillParamA(SkillLabel.SKILL_478_FARUQ_CRUEl);
		}
		if (cri > 100) { cri = 100; }
		if (cri < 0) { cri = 0; }

		//ダメージ
		DamageInfo d = MBattle.GetDamageAtk(pAtk, pDef, damageParam, pAtk.GetAttackRegiType(), eDamageTarget.HP, false, false);
		damage_hp = d.damage;
		damage_mp = DF.DAMAGE_NONE;

		// Aura caps damage above 1 at 1; damage of 0, 1 or below passes through unchanged.
		if (pDef != null && pDef.IsState(StateLabel.BUF_BATTLE_AURA) && damage_hp > 1)
		{
			damage_hp = 1;
		}
	}


	//技パラメータセット
	public void SetParamSkill(CharaInfo pAtk, MapInfo pDefMap, CharaSkillInfo pCharaSkill)
	{
		// The defender is whatever unit GetCharaInfo finds on the cell, which may be null; the
		// aura checks in the target method test for null.
		SetParamSkill(pAtk, pDefMap.GetCharaInfo(true), pCharaSkill);
		return;
	}

	//技パラメータセット
	public void SetParamSkill(CharaInfo pAtk, CharaInfo pDef, CharaSkillInfo pCharaSkill)
	{
		setParam = true;

		SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pCharaSkill.SkillLabel);
		Skill pSkill = pSkillFunc.GetDB();



		//背面側面
		eAtkDirect eAtkDirect = MBattle.GetAtkDirect(pAtk, pDef);
		if (MBattle.IsUnionParamEnable(pCharaSkill.SkillLabel, ItemLabel.NONE))
		{
			backAttack = eAtkDirect == eAtkDirect.BACK;
			sideAttack = eAtkDirect == eAtkDirect.SIDE;
		}
		else
		{
			backAttack = false;
			sideAttack = false;
		}

		//命中率
		hit = MBattle.GetHitSkill(pAtk, pDef, pCharaSkill);
		if (hit > 100) { hit = 100; }
		if (hit < 0) { hit = 0; }
		// Debuff and state skills replace the clamped rate with the HIT_NONE sentinel.
		if (pSkill.SkillType == SkillTypeLabel.DEBUFF) { hit = DF.HIT_NONE; }
		if (pSkill.SkillType == SkillTypeLabel.STATE) { hit = DF.HIT_NONE; }

		//会心率
		cri = pAtk.GetParam(eCharaParam.CRI, null, false);
		if (cri > 100) { cri = 100; }
		if (cri < 0) { cri = 0; }

		//会心率は本来の値を使う(技側でクリティカルが設定されていない場合は-1で計算しない)
		pSkillFunc.SetLv(pCharaSkill.GetLv());
		if (pSkillFunc.GetDB().CriticalFlag == false)
		{
			cri = -1;
		}
		if (pSkill.SkillType == SkillTypeLabel.DEBUFF) { cri = DF.CRI_NONE; }
		if (pSkill.SkillType == SkillTypeLabel.STATE) { cri = DF.CRI_NONE; }

		//ダメージ
		DamageInfo[] d = MBattle.GetDamageSkill(pAtk, pDef, pCharaSkill, false, false);
		damage_hp = DF.DAMAGE_NONE;
		damage_mp = DF.DAMAGE_NONE;
		// Reads only the first two damage entries. An entry that is not none fills the pool it
		// targets, and a later entry for the same pool overwrites an earlier one.
		for (int i = 0; i < 2; i++)
		{
			if (d[i].IsDamageNone() == false)
			{
				if (d[i].targetType == eDamageTarget.HP) { damage_hp = d[i].damage; }
				if (d[i].targetType == eDamageTarget.MP) { damage_mp = d[i].damage; }
			}
		}

		if (pDef != null && pDef.IsState(StateLabel.BUF_BATTLE_AURA))
		{
			// The DAMAGE_NONE check keeps the sentinel from being capped to 1 and so turned into
			// real damage.
			if (damage_hp != DF.DAMAGE_NONE && damage_hp > 1)
			{
				damage_hp = 1;
			}
			if (damage_mp != DF.DAMAGE_NONE && damage_mp > 1)
			{
				damage_mp = 1;
			}
		}

		// Runs after the aura cap, so capped damage of 1 is hidden as well. A value of 0 or
		// DAMAGE_NONE is left as it is.
		if (pSkillFunc.ViewDmgQuestion() == true)
		{
			if (damage_hp != DF.DAMAGE_NONE)
			{
				if (damage_hp != 0)
				{
					damage_hp = DF.DAMAGE_QUESTION;
				}
			}

			if (damage_mp != DF.DAMAGE_NONE)
			{
				if (damage_mp != 0)
				{
					damage_mp = DF.DAMAGE_QUESTION;
				}
			}
		}
	}

	//アイテムパラメータセット
	public void SetParamItem(CharaInfo pAtk, MapInfo pDefMap, ItemLabel item_label)
	{
		SetParamItem(pAtk, pDefMap.GetCharaInfo(true), item_label);
		return;
	}

	//アイテムパラメータセット
	public void SetParamItem(CharaInfo pAtk, CharaInfo pDef, ItemLabel item_label)
	{
		// Unlike the attack and skill paths, no critical rate is computed here, so cri keeps its
		// value from Initialize or an earlier call.
		setParam = true;

		eAtkDirect eAtkDirect = MBattle.GetAtkDirect(pAtk, pDef);
		if (MBattle.IsUnionParamEnable(SkillLabel.NONE, item_label))
		{
			backAttack = eAtkDirect == eAtkDirect.BACK;
			sideAttack = eAtkDirect == eAtkDirect.SIDE;
		}
		else
		{
			backAttack = false;
			sideAttack = false;
		}

		//命中率
		hit = MBattle.GetHitItem(pAtk, pDef, item_label);
		if (hit > 100) { hit = 100; }
		if (hit < 0) { hit = 0; }

		//ダメージ
		DamageInfo[] d = MBattle.GetDamageItem(pAtk, pDef, item_label, false);
		damage_hp = DF.DAMAGE_NONE;
		damage_mp = DF.DAMAGE_NONE;
		for (int i = 0; i < 2; i++)
		{
			if (d[i].IsDamageNone() == false)
			{
				if (d[i].targetType == eDamageTarget.HP) { damage_hp = d[i].damage; }
				if (d[i].targetType == eDamageTarget.MP) { damage_mp = d[i].damage; }
			}
		}
		
		if (pDef != null && pDef.IsState(StateLabel.BUF_BATTLE_AURA))
		{
			if (damage_hp != DF.DAMAGE_NONE && damage_hp > 1)
			{
				damage_hp = 1;
			}
			if (damage_mp != DF.DAMAGE_NONE && damage_mp > 1)
			{
				damage_mp = 1;
			}
		}
	}
}
