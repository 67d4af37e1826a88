using UnityEngine;
using lorriMex;

/// <summary>
/// The battle's rules: damage, hit chance, facing, turn order and the win and lose checks.
/// Every result is worked out from the units, the skill or item tables and DF.
/// </summary>
public static class MBattle
{
	// Bonus per allied unit standing next to the defender (the union bonus). The code holds no
	// figure for it, so the plainest step is taken: the same 5 points as DF.HEIGT_ATTACK_PARAM.
	private const int UNION_PARAM = 5;

	//===========================================================
	//	向き
	//===========================================================

	/// <summary>
	/// Facing from the unit toward a tile, by the dominant axis (the rule of GetLookDirect).
	/// </summary>
	public static eDirect GetDirect(CharaInfo pChara, int x, int y)
	{
		return pChara.GetLookDirect(x, y);
	}

	public static eDirect GetDirect(CharaInfo pChara, CharaInfo pTarget)
	{
		return pChara.GetLookDirect(pTarget);
	}

	/// <summary>
	/// Side of the defender that the attacker strikes: the defender's facing against the
	/// direction from the defender to the attacker. Same facing is the front, the opposite
	/// facing the back, any other the side.
	/// </summary>
	public static eAtkDirect GetAtkDirect(CharaInfo pAtk, CharaInfo pDef)
	{
		if (pAtk == null || pDef == null || pAtk == pDef) { return eAtkDirect.NONE; }
		if (pAtk.s.PosX == pDef.s.PosX && pAtk.s.PosY == pDef.s.PosY) { return eAtkDirect.NONE; }

		eDirect from = pDef.GetLookDirect(pAtk.s.PosX, pAtk.s.PosY);
		eDirect face = pDef.s.Direct;
		if (from == face) { return eAtkDirect.FRONT; }
		// eDirect runs clockwise U, R, D, L, so opposite facings are two steps apart.
		if (Mathf.Abs((int)from - (int)face) == 2) { return eAtkDirect.BACK; }
		return eAtkDirect.SIDE;
	}

	/// <summary>
	/// Facing an AI unit keeps when its action ends: toward the nearest unit of the other side
	/// (the higher hate wins a tie), so that its back is not left open.
	/// </summary>
	public static void SetAIDirect(CharaInfo pChara)
	{
		if (pChara == null) { return; }

		CharaInfo pNear = null;
		int near_len = int.MaxValue;
		_FindNear(pChara, GlobalParam.I.BattlePlayerList, ref pNear, ref near_len);
		_FindNear(pChara, GlobalParam.I.EnemyList, ref pNear, ref near_len);

		if (pNear == null) { return; }
		pChara.SetDirect(pChara.GetLookDirect(pNear), true);
	}

	private static void _FindNear(CharaInfo pChara, System.Collections.Generic.List<CharaInfo> list, ref CharaInfo pNear, ref int near_len)
	{
		for (int i = 0; i < list.Count; i++)
		{
			CharaInfo pTarget = list[i];
			if (!_IsAlive(pTarget) || pTarget == pChara || pTarget.s.UType == pChara.s.UType) { continue; }

			int len = Mathf.Abs(pTarget.s.PosX - pChara.s.PosX) + Mathf.Abs(pTarget.s.PosY - pChara.s.PosY);
			if (len < near_len || (len == near_len && pNear != null && pTarget.s.Hate > pNear.s.Hate))
			{
				pNear = pTarget;
				near_len = len;
			}
		}
	}

	//===========================================================
	//	位置のボーナス（背面・側面・高低差・包囲）
	//===========================================================

	/// <summary>
	/// Back, side, height and union bonuses count only for blows: a plain attack, or a physical
	/// or multi-hit skill. Magic and items take none.
	/// </summary>
	public static bool IsUnionParamEnable(SkillLabel skill_label, ItemLabel item_label)
	{
		if (item_label != ItemLabel.NONE) { return false; }
		if (skill_label == SkillLabel.NONE) { return true; }

		Skill pSkillDB = GlobalParam.I.GetSkillFunc(skill_label).GetDB();
		return pSkillDB.SkillType == SkillTypeLabel.PHYSICE || pSkillDB.SkillType == SkillTypeLabel.MULTIHIT;
	}

	/// <summary>
	/// Works out the position bonuses of one blow and stores them on the units: the attacker's
	/// SetAtk (percent) and SetHit (points), the defender's SetDef (percent) and SetAvd (points).
	/// </summary>
	public static void SetUnionSet(CharaInfo pAtk, CharaInfo pDef, SkillLabel skill_label, ItemLabel item_label)
	{
		if (pAtk == null) { return; }
		pAtk.SetAtk = 0;
		pAtk.SetHit = 0;
		if (pDef == null) { return; }
		pDef.SetDef = 0;
		pDef.SetAvd = 0;

		// 背面・側面
		eAtkDirect direct = GetAtkDirect(pAtk, pDef);
		pAtk.DirectAtk = 0;
		pAtk.DirectHit = 0;
		if (direct == eAtkDirect.BACK) { pAtk.DirectAtk = DF.BACK_ATTACK_ATK_PARAM; pAtk.DirectHit = DF.BACK_ATTACK_HIT_PARAM; }
		if (direct == eAtkDirect.SIDE) { pAtk.DirectAtk = DF.SIDE_ATTACK_ATK_PARAM; pAtk.DirectHit = DF.SIDE_ATTACK_HIT_PARAM; }

		// 高低差: HEIGT_ATTACK_PARAM per step of height (HeightTop10 / 10) above the defender,
		// within MIN..MAX; bows and guns only gain from height, within BOW_MIN..BOW_MAX.
		pAtk.HeigtAtk = 0;
		MapInfo pAtkMap = Scene_Battle_Behaviour.R.battle.GetMapData(pAtk.s.PosX, pAtk.s.PosY);
		MapInfo pDefMap = Scene_Battle_Behaviour.R.battle.GetMapData(pDef.s.PosX, pDef.s.PosY);
		if (pAtkMap != null && pDefMap != null)
		{
			int height = (pAtk.GetMapHeightTop10(pAtkMap) - pDef.GetMapHeightTop10(pDefMap)) / 10 * DF.HEIGT_ATTACK_PARAM;
			EquipTypeLabel arms = pAtk.GetEquipDB(eEquipSlot.WEAPON).EquipType;
			if (arms == EquipTypeLabel.BOW || arms == EquipTypeLabel.BOWGUN)
			{
				pAtk.HeigtAtk = Mathf.Clamp(height, DF.HEIGT_ATTACK_PARAM_BOW_MIN, DF.HEIGT_ATTACK_PARAM_BOW_MAX);
			}
			else
			{
				pAtk.HeigtAtk = Mathf.Clamp(height, DF.HEIGT_ATTACK_PARAM_MIN, DF.HEIGT_ATTACK_PARAM_MAX);
			}
		}

		// 包囲: the attacker's allies around the defender, the defender's allies around itself.
		int around = pDef.GetEnemyCharaNum();
		if (around > 0 && Mathf.Abs(pAtk.s.PosX - pDef.s.PosX) + Mathf.Abs(pAtk.s.PosY - pDef.s.PosY) == 1) { around--; }
		pAtk.AddAtkNum = around;
		pDef.AddDefNum = pDef.GetPlayerCharaNum(pDef.s.PosX, pDef.s.PosY, (eCharaSize)pDef.GetParam(eCharaParam.CHARA_SIZE), pDef.s.Direct);

		if (!IsUnionParamEnable(skill_label, item_label)) { return; }

		pAtk.SetAtk = pAtk.DirectAtk + pAtk.HeigtAtk + pAtk.AddAtkNum * UNION_PARAM;
		pAtk.SetHit = pAtk.DirectHit + pAtk.AddAtkNum * UNION_PARAM;
		pDef.SetDef = pDef.AddDefNum * UNION_PARAM;
		pDef.SetAvd = pDef.AddDefNum * UNION_PARAM;
	}

	//===========================================================
	//	命中
	//===========================================================

	/// <summary>
	/// Hit chance in percent: the attacker's HIT plus its position bonus, less the defender's
	/// AVD plus its position bonus. It is not clamped; callers clamp it to 0..100.
	/// </summary>
	public static int GetHitAtk(CharaInfo pAtk, CharaInfo pDef, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
	{
		if (pAtk == null || pDef == null) { return 0; }

		SetUnionSet(pAtk, pDef, skill_label, item_label);
		int hit = pAtk.GetParam(eCharaParam.HIT, pDef) + pAtk.SetHit;
		int avd = pDef.GetParam(eCharaParam.AVD, pAtk) + pDef.SetAvd;
		return hit - avd;
	}

	/// <summary>
	/// Hit chance of a skill by its SkillHit type: physical and physical-state skills roll as
	/// blows, magic as HIT against AVD without position bonuses, PARAM_A and PARAM_B take the
	/// skill's own figure, and the rest always land.
	/// </summary>
	public static int GetHitSkill(CharaInfo pAtk, CharaInfo pDef, CharaSkillInfo pCharaSkill)
	{
		if (pAtk == null || pDef == null || pCharaSkill == null) { return 0; }

		SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pCharaSkill.SkillLabel);
		Skill pSkillDB = pSkillFunc.GetDB();

		switch (pSkillDB.SkillHit)
		{
			case eSkillHit.PHYSICS:
			case eSkillHit.STATE_PHY:
				return GetHitAtk(pAtk, pDef, pCharaSkill.SkillLabel, ItemLabel.NONE);
			case eSkillHit.MAGIC:
				return pAtk.GetParam(eCharaParam.HIT, pDef) - pDef.GetParam(eCharaParam.AVD, pAtk);
			case eSkillHit.PARAM_A:
				return pSkillFunc.GetParamA(pCharaSkill);
			case eSkillHit.PARAM_B:
				return pSkillFunc.GetParamB(pCharaSkill);
		}
		return 100;
	}

	/// <summary>
	/// Hit chance of an item, by the same SkillHit rule as skills; PARAM_A and PARAM_B take the
	/// item table's figures.
	/// </summary>
	public static int GetHitItem(CharaInfo pAtk, CharaInfo pDef, ItemLabel item_label)
	{
		if (pAtk == null || pDef == null) { return 0; }

		ItemFuncBase pItemFunc = GlobalParam.I.GetItemFunc(item_label, pAtk);
		Item pItemDB = pItemFunc.GetDB();

		switch (pItemDB.SkillHit)
		{
			case eSkillHit.PHYSICS:
			case eSkillHit.STATE_PHY:
				return GetHitAtk(pAtk, pDef, SkillLabel.NONE, item_label);
			case eSkillHit.MAGIC:
				return pAtk.GetParam(eCharaParam.HIT, pDef) - pDef.GetParam(eCharaParam.AVD, pAtk);
			case eSkillHit.PARAM_A:
				return pItemDB.ParamA;
			case eSkillHit.PARAM_B:
				return pItemDB.ParamB;
		}
		return 100;
	}

	//===========================================================
	//	ダメージ
	//===========================================================

	/// <summary>
	/// Damage of one blow, before crits, guards and parries (those are rolled in DamageMath).
	/// power is a percentage (100 = a plain attack). The code gives no damage formula, so this one
	/// is chosen: the attack stat squared over the defence stat, which is why GetParam keeps both
	/// at 1 or more; each side's position bonus scales its stat. The element then scales it by
	/// (200 - resistance) percent, the rule
	/// DF uses for state resistance, so 100 is neutral and above 200 heals. aiRegi is set for
	/// the enemy AI's estimates, which do not read the target's resistance. The estimate and the
	/// real blow give the same figure, so Rand changes nothing here. A perfect physical defence
	/// (BUF_PERFECT_DEF_PYH) makes it 0.
	/// </summary>
	public static DamageInfo GetDamageAtk(CharaInfo pAtk, CharaInfo pDef, int power, eCharaParam regi_type, eDamageTarget target_type = eDamageTarget.HP, bool Rand = true, bool aiRegi = false)
	{
		DamageInfo pInfo = _GetDamage(pAtk, pDef, power, regi_type, target_type, eCharaParam.ATK, eCharaParam.DEF, SkillLabel.NONE, ItemLabel.NONE, aiRegi);
		if (pDef != null) { _PerfectDef(pDef, SkillTypeLabel.PHYSICE, pInfo); }
		return pInfo;
	}

	private static DamageInfo _GetDamage(CharaInfo pAtk, CharaInfo pDef, int power, eCharaParam regi_type, eDamageTarget target_type, eCharaParam atk_type, eCharaParam def_type, SkillLabel skill_label, ItemLabel item_label, bool aiRegi)
	{
		DamageInfo pInfo = new DamageInfo();
		pInfo.Initialize();
		if (pAtk == null || pDef == null || target_type == eDamageTarget.NONE) { return pInfo; }
		pInfo.targetType = target_type;

		SetUnionSet(pAtk, pDef, skill_label, item_label);
		long atk = (long)pAtk.GetParam(atk_type, pDef) * (100 + pAtk.SetAtk) / 100;
		long def = (long)pDef.GetParam(def_type, pAtk) * (100 + pDef.SetDef) / 100;
		if (atk < 1) { atk = 1; }
		if (def < 1) { def = 1; }

		long damage = atk * atk / def * power / 100;
		if (power > 0 && damage < 1) { damage = 1; }

		int regi = aiRegi ? rLibValue.COMMON_100 : pDef.GetParam(regi_type, pAtk);
		damage = damage * (rLibValue.COMMON_200 - regi) / rLibValue.COMMON_100;

		pInfo.damage = (int)damage;
		return pInfo;
	}

	/// <summary>
	/// Damage of a skill on the unit at a tile; an empty tile gets two empty slots.
	/// </summary>
	public static DamageInfo[] GetDamageSkill(CharaInfo pAtk, MapInfo pTargetMap, CharaSkillInfo pCharaSkill, bool Rand, bool aiRegi = false)
	{
		CharaInfo pDef = (pTargetMap == null) ? null : pTargetMap.GetCharaInfo();
		return GetDamageSkill(pAtk, pDef, pCharaSkill, Rand, aiRegi);
	}

	/// <summary>
	/// Both damage slots of a skill, from the table's DamageTarget and DamageParam. Heal skills
	/// take GetHealSkillDamage. A _MATH param is a power percentage through the damage formula
	/// (ATK against DEF, or MAT against MDF for magic), a plain param a fixed amount, and ETC the
	/// skill's own GetSkillDamage. A perfect defence of the matching kind makes it 0.
	/// </summary>
	public static DamageInfo[] GetDamageSkill(CharaInfo pAtk, CharaInfo pDef, CharaSkillInfo pCharaSkill, bool Rand, bool aiRegi = false)
	{
		DamageInfo[] ret = _NewDamageInfo();
		if (pAtk == null || pDef == null || pCharaSkill == null) { return ret; }

		SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pCharaSkill.SkillLabel);
		pSkillFunc.SetLv(pCharaSkill.GetLv());
		Skill pSkillDB = pSkillFunc.GetDB();

		if (pSkillDB.SkillType == SkillTypeLabel.HEAL)
		{
			return _CopyHeal(ret, pSkillFunc.GetHealSkillDamage(pAtk, pDef, pSkillDB, _HealNG()));
		}

		bool magic = pSkillDB.SkillType == SkillTypeLabel.MAGIC;
		eCharaParam regi_type = pAtk.GetSkillRegiType(pCharaSkill.SkillLabel);
		for (int i = 0; i < 2; i++)
		{
			eDamageTarget target_type = pSkillDB.DamageTarget[i];
			if (target_type == eDamageTarget.NONE) { continue; }

			eDamageParam param_type = pSkillDB.DamageParam[i];
			if (param_type == eDamageParam.PARAM_A_MATH || param_type == eDamageParam.PARAM_B_MATH)
			{
				int power = pSkillFunc.GetDamageParam(pCharaSkill, i, Rand);
				ret[i] = _GetDamage(pAtk, pDef, power, regi_type, target_type,
					magic ? eCharaParam.MAT : eCharaParam.ATK, magic ? eCharaParam.MDF : eCharaParam.DEF,
					pCharaSkill.SkillLabel, ItemLabel.NONE, aiRegi);
			}
			else if (param_type == eDamageParam.PARAM_A || param_type == eDamageParam.PARAM_B)
			{
				ret[i].targetType = target_type;
				ret[i].damage = pSkillFunc.GetDamageParam(pCharaSkill, i, Rand);
			}
			else if (param_type == eDamageParam.ETC)
			{
				ret[i].targetType = target_type;
				ret[i].damage = pSkillFunc.GetSkillDamage(pAtk, pDef, pCharaSkill, Rand, aiRegi);
			}
		}

		for (int i = 0; i < 2; i++) { _PerfectDef(pDef, pSkillDB.SkillType, ret[i]); }
		return ret;
	}

	/// <summary>
	/// Both damage slots of an item, by the same rule as skills, with the item's figures for this
	/// user (ItemFunc GetDamageParam and GetSkillDamage). Those figures have no roll, so the
	/// estimate and the real use agree and Rand changes nothing.
	/// </summary>
	public static DamageInfo[] GetDamageItem(CharaInfo pAtk, CharaInfo pDef, ItemLabel item_label, bool Rand = true)
	{
		DamageInfo[] ret = _NewDamageInfo();
		if (pAtk == null || pDef == null || item_label == ItemLabel.NONE) { return ret; }

		ItemFuncBase pItemFunc = GlobalParam.I.GetItemFunc(item_label, pAtk);
		Item pItemDB = pItemFunc.GetDB();

		if (pItemDB.SkillType == SkillTypeLabel.HEAL)
		{
			return _CopyHeal(ret, pItemFunc.GetHealSkillDamage(pAtk, pDef, pItemDB, _HealNG()));
		}

		bool magic = pItemDB.SkillType == SkillTypeLabel.MAGIC;
		eCharaParam regi_type = pAtk.GetItemRegiType(item_label);
		for (int i = 0; i < 2; i++)
		{
			eDamageTarget target_type = pItemDB.DamageTarget[i];
			if (target_type == eDamageTarget.NONE) { continue; }

			eDamageParam param_type = pItemDB.DamageParam[i];
			if (param_type == eDamageParam.PARAM_A_MATH || param_type == eDamageParam.PARAM_B_MATH)
			{
				ret[i] = _GetDamage(pAtk, pDef, pItemFunc.GetDamageParam(), regi_type, target_type,
					magic ? eCharaParam.MAT : eCharaParam.ATK, magic ? eCharaParam.MDF : eCharaParam.DEF,
					SkillLabel.NONE, item_label, false);
			}
			else if (param_type == eDamageParam.PARAM_A || param_type == eDamageParam.PARAM_B)
			{
				ret[i].targetType = target_type;
				ret[i].damage = pItemFunc.GetDamageParam();
			}
			else if (param_type == eDamageParam.ETC)
			{
				ret[i].targetType = target_type;
				ret[i].damage = pItemFunc.GetSkillDamage(pAtk, pDef, false);
			}
		}

		for (int i = 0; i < 2; i++) { _PerfectDef(pDef, pItemDB.SkillType, ret[i]); }
		return ret;
	}

	// HealNG of the game mode in play (its row is GameMode + 1, as in the skill funcs).
	private static bool _HealNG()
	{
		return ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1)).HealNG;
	}

	// GetHealSkillDamage fills the func's own shared buffer, so its two slots are copied out.
	private static DamageInfo[] _CopyHeal(DamageInfo[] ret, DamageInfo[] heal)
	{
		for (int i = 0; i < 2; i++) { ret[i].Copy(heal[i]); }
		return ret;
	}

	private static DamageInfo[] _NewDamageInfo()
	{
		DamageInfo[] ret = new DamageInfo[2];
		for (int i = 0; i < 2; i++)
		{
			ret[i] = new DamageInfo();
			ret[i].Initialize();
		}
		return ret;
	}

	// 完全防御: physical (and multi-hit) damage is blocked by BUF_PERFECT_DEF_PYH, magic by
	// BUF_PERFECT_DEF_MAG; the battle spends one charge per blow that hits.
	private static void _PerfectDef(CharaInfo pDef, SkillTypeLabel skill_type, DamageInfo damage_info)
	{
		bool block = false;
		if ((skill_type == SkillTypeLabel.PHYSICE || skill_type == SkillTypeLabel.MULTIHIT) && pDef.IsState(StateLabel.BUF_PERFECT_DEF_PYH)) { block = true; }
		if (skill_type == SkillTypeLabel.MAGIC && pDef.IsState(StateLabel.BUF_PERFECT_DEF_MAG)) { block = true; }

		if (block && !damage_info.IsDamageNone() && damage_info.damage > 0) { damage_info.damage = 0; }
	}

	/// <summary>
	/// The rolls of a blow that has hit, in order: the defender's parry (the blow is lost), its
	/// shield guard (GDM percent gets through), its defending stance (half), the attacker's
	/// critical (times CDM tenths; CDM falls back to 10, so it is read in tenths) and the battle
	/// aura (at most 1). Only damage above 0 between opposing sides is touched; heals pass.
	/// miss_flag reports a parry, critical_flag a critical.
	/// </summary>
	public static DamageInfo[] DamageMath(CharaInfo pAtk, CharaInfo pDef, bool critical_ok, bool guard_ok, DamageInfo[] damage_info, out bool miss_flag, out bool critical_flag)
	{
		miss_flag = false;
		critical_flag = false;
		if (pAtk == null || pDef == null || damage_info == null) { return damage_info; }

		bool damage = false;
		for (int i = 0; i < damage_info.Length; i++)
		{
			if (damage_info[i] != null && !damage_info[i].IsDamageNone() && damage_info[i].damage > 0) { damage = true; }
		}
		if (!damage || pAtk.s.UType == pDef.s.UType) { return damage_info; }

		int rate = 100;

		if (guard_ok)
		{
			// パリィ
			int parry = pDef.DmgTest_Parry(pDef.s.UType, SkillLabel.NONE, ItemLabel.NONE);
			if (parry > 0 && RandomTableManager.I.CheckRandomPercent(parry))
			{
				for (int i = 0; i < damage_info.Length; i++)
				{
					if (!damage_info[i].IsDamageNone() && damage_info[i].damage > 0) { damage_info[i].damage = DF.DAMAGE_NONE; }
				}
				pDef.SetDirect(pDef.GetLookDirect(pAtk), true);
				pDef.SetDamageView(StateLabel.VIEW_PARRY, 0);
				pDef.EffectPlay(EffectLabel.BTL_252_PARRY, eEffecPos.BASE);
				miss_flag = true;
				return damage_info;
			}

			// シールドガード
			int guard = pDef.DmgTest_ShieldGrd(pAtk, pDef.s.UType, SkillLabel.NONE, ItemLabel.NONE);
			if (guard > 0 && RandomTableManager.I.CheckRandomPercent(guard))
			{
				rate = rate * pDef.GetParam(eCharaParam.GDM, pAtk) / 100;
				pDef.SetDirect(pDef.GetLookDirect(pAtk), true);
				pDef.SetAnime(eAnimatorTrigger.TriggerGuard);
				pDef.SetMessageView(StateLabel.VIEW_GUARD);
			}
		}

		// 防御: the code gives no figure for the stance, so half is taken.
		if (pDef.isGuard())
		{
			rate = rate / 2;
			pDef.SetDirect(pDef.GetLookDirect(pAtk), true);
			pDef.SetDamageView(StateLabel.VIEW_GUARD, 0);
		}

		// クリティカル
		if (critical_ok)
		{
			int cri = pAtk.GetParam(eCharaParam.CRI, pDef);
			if (pAtk.IsPassiveSkillToEquip(SkillLabel.SKILL_478_FARUQ_CRUEl) && pDef.isDying(false))
			{
				cri += pAtk.GetSkillParamA(SkillLabel.SKILL_478_FARUQ_CRUEl);
			}
			if (RandomTableManager.I.CheckRandomPercent(Mathf.Clamp(cri, 0, 100)))
			{
				rate = rate * pAtk.GetParam(eCharaParam.CDM, pDef) / 10;
				critical_flag = true;
			}
		}

		for (int i = 0; i < damage_info.Length; i++)
		{
			if (damage_info[i].IsDamageNone() || damage_info[i].damage <= 0) { continue; }

			damage_info[i].damage = damage_info[i].damage * rate / 100;

			// バトルオーラ
			if (pDef.IsState(StateLabel.BUF_BATTLE_AURA) && damage_info[i].damage > 1) { damage_info[i].damage = 1; }
		}
		return damage_info;
	}

	//===========================================================
	//	パッシブ
	//===========================================================

	/// <summary>
	/// Sum of the skill's ParamA over every unit on the map, alive, that has the passive
	/// equipped (an aura that lasts while its holder stands).
	/// </summary>
	public static int GetPassiveSkillToEquipAliveParamA(SkillLabel skill_label)
	{
		return _GetPassiveAlive(GlobalParam.I.BattlePlayerList, skill_label) + _GetPassiveAlive(GlobalParam.I.EnemyList, skill_label);
	}

	private static int _GetPassiveAlive(System.Collections.Generic.List<CharaInfo> list, SkillLabel skill_label)
	{
		int param = 0;
		for (int i = 0; i < list.Count; i++)
		{
			CharaInfo pChara = list[i];
			if (!_IsAlive(pChara) || !pChara.IsPassiveSkillToEquip(skill_label)) { continue; }
			param += pChara.GetSkillParamA(skill_label);
		}
		return param;
	}

	//===========================================================
	//	ターン・勝敗
	//===========================================================

	/// <summary>
	/// Spends the unit's current action and, with change_seq, hands over: the battle ends when a
	/// win or lose check passes, otherwise the start sequence picks the next fastest unit in
	/// GlobalParam's order (and starts a new turn when no unit is left).
	/// </summary>
	public static void NextChara(CharaInfo pChara, bool change_seq = true)
	{
		if (pChara != null && pChara.s.FuncNum < pChara.s.FuncMax)
		{
			pChara.s.FuncNum++;
		}

		GlobalParam.I.CreateBattleOrderList();

		if (!change_seq) { return; }
		if (EndCheck(true)) { return; }

		Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaStart);
	}

	/// <summary>
	/// Whether the battle is over by the stage's conditions. Win conditions (WinAct/WinVal) are
	/// joined by LogicalOperation, AND or else OR; any lose condition loses. A win is checked
	/// first. ALL: every unit of the other side is down; DEAD: the unit with that label (enemy
	/// label to win, chara label to lose) is down; TURN: the turn has passed the value; EVENT:
	/// the script flag of that number is set. With change_seq the result or lose sequence starts.
	/// </summary>
	public static bool EndCheck(bool change_seq)
	{
		Stage pStageDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow);

		bool win = false;
		bool first = true;
		for (int i = 0; pStageDB.WinAct != null && i < pStageDB.WinAct.Length; i++)
		{
			if (pStageDB.WinAct[i] == eWinLose.NONE) { continue; }
			bool check = _CheckWinLose(pStageDB.WinAct[i], pStageDB.WinVal[i], eUType.ENEMY);
			if (first) { win = check; first = false; continue; }

			eLogicalOperation op = eLogicalOperation.OR;
			if (pStageDB.LogicalOperation != null && i - 1 < pStageDB.LogicalOperation.Length) { op = pStageDB.LogicalOperation[i - 1]; }
			win = (op == eLogicalOperation.AND) ? (win && check) : (win || check);
		}

		bool lose = false;
		for (int i = 0; pStageDB.LoseAct != null && i < pStageDB.LoseAct.Length; i++)
		{
			if (pStageDB.LoseAct[i] == eWinLose.NONE) { continue; }
			if (_CheckWinLose(pStageDB.LoseAct[i], pStageDB.LoseVal[i], eUType.PLAYE)) { lose = true; }
		}

		if (!win && !lose) { return false; }

		if (change_seq)
		{
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)(win ? eBattleState.Result : eBattleState.Lose));
		}
		return true;
	}

	// down_side is the side whose units must fall for the condition.
	private static bool _CheckWinLose(eWinLose act, int val, eUType down_side)
	{
		System.Collections.Generic.List<CharaInfo> list = (down_side == eUType.ENEMY) ? GlobalParam.I.EnemyList : GlobalParam.I.BattlePlayerList;
		switch (act)
		{
			case eWinLose.ALL:
				for (int i = 0; i < list.Count; i++)
				{
					if (_IsAlive(list[i])) { return false; }
				}
				return true;

			case eWinLose.DEAD:
				for (int i = 0; i < list.Count; i++)
				{
					CharaInfo pChara = list[i];
					if (pChara == null) { continue; }
					int label = (down_side == eUType.ENEMY) ? (int)pChara.s.ELabel : (int)pChara.s.CLabel;
					if (label == val && _IsAlive(pChara)) { return false; }
				}
				return true;

			case eWinLose.TURN:
				return GlobalParam.I.s.Turn > val;

			case eWinLose.EVENT:
				return val >= 0 && val < GlobalParam.I.s.Scp_EventFlag4.Length && GlobalParam.I.s.Scp_EventFlag4[val] != 0;
		}
		return false;
	}

	private static bool _IsAlive(CharaInfo pChara)
	{
		return pChara != null && pChara.s.BattleFlag == eBattleChara.MAP && pChara.s.HpNow > 0;
	}

	/// <summary>
	/// Takes a unit out of the battle once its tile has been cleared: it leaves the map and the
	/// turn order, and its model is removed.
	/// </summary>
	public static void DellChara(CharaInfo pChara)
	{
		if (pChara == null) { return; }

		pChara.s.BattleFlag = eBattleChara.OFF;
		if (pChara.s.PosX >= 0 || pChara.s.PosY >= 0)
		{
			pChara.s.PosX = -1;
			pChara.s.PosY = -1;
		}
		pChara.HpBarSetActive(false);
		pChara.SetMapCharaActive(false);
		pChara.DestroyMapCharaController();

		GlobalParam.I.CreateBattleOrderList();
	}

	/// <summary>
	/// Shows the unit under the cursor in the left info panels, or hides them on an empty tile.
	/// </summary>
	public static void SetCursorCharaInfo(int x, int y)
	{
		CharaInfo pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(x, y);
		Battle_UIMain pUIMain = Scene_Battle_Behaviour.R.uiMain;

		pUIMain.charaInfoL.SetParam(pChara, 0, 0);
		pUIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, pChara, true);
	}
}
