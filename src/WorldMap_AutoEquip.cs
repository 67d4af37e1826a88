/*
 * Equips a character automatically for one of four goals (ATK, DEF, MAT or MDF) by unequipping
 * everything and then filling the weapon, shield, body and accessory slots in turn. For each slot,
 * a candidate list is narrowed step by step: all equippable items, then items fit for the slot,
 * then double-weapon, shield or shield-compatible subsets, then types the character has mastery
 * in. The narrower lists are tried first, and the first list that yields a pick decides the slot.
 * Every pick scores candidates with SetSortParam into each item's sort_param, sorts the list with
 * SortParamSort and equips the first item. The weapon chosen first drives the later slots through
 * its type, TwoHand flag and DoubleWeapon flag. The four lists, the mastery flags and the
 * character reference are shared state, so Initialize must run before any other call.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GetChange and SetAutoEquip both dereference m_pChara, which only Initialize assigns, and
/// SetAutoEquip draws every candidate from the list Initialize fills.
/// </summary>
public class WorldMap_AutoEquip 
{
	/// <summary>
	/// Every item from the base list whose equip label is not NONE. Only Initialize fills it, so
	/// SetAutoEquip picks only from items present at that time.
	/// </summary>
	List<ItemInfo> m_EquipList1 = new List<ItemInfo>(512);
	/// <summary>
	/// Candidates for the slot being filled, rebuilt by CreateAutoEquipList1_2 for each slot.
	/// GetNo1Param also re-sorts it in place.
	/// </summary>
	List<ItemInfo> m_EquipList2 = new List<ItemInfo>(512);
	/// <summary>
	/// A narrower subset of m_EquipList2 or of its own source, overwritten by each Set…List2_3 call
	/// and by SetMasteryList calls that target it.
	/// </summary>
	List<ItemInfo> m_EquipList3 = new List<ItemInfo>(512);
	/// <summary>
	/// The mastery-only subset of m_EquipList3. It is tried before m_EquipList3, so a non-empty
	/// mastery list always supplies the pick even when an unmastered item scores higher.
	/// </summary>
	List<ItemInfo> m_EquipList4 = new List<ItemInfo>(512);
	/// <summary>
	/// Indexed by the integer value of EquipTypeLabel, so every EquipType read from the database
	/// must be below 17. Entries Initialize does not set stay false, and only a true entry lets a
	/// type through SetMasteryList.
	/// </summary>
	bool[] m_Mastery = new bool[17];
	/// <summary>
	/// Decides whether a non-shield weapon may be taken into the SHIELD slot. Either of two passive
	/// skills sets it.
	/// </summary>
	bool m_DoubleWeapon;

	CharaInfo m_pChara;
	/// <summary>
	/// Mastery and double-weapon flags are read from passive skills only here, so after a skill
	/// change Initialize must be called again before SetAutoEquip sees it.
	/// </summary>
	public void Initialize(CharaInfo pChara,List<ItemInfo> pBaseList)
	{
		m_pChara = pChara;
		// Clearing first makes a repeated Initialize replace the candidate pool instead of
		// appending to it.
		m_EquipList1.Clear();
		for (int i = 0; i < pBaseList.Count; i++) {
			ItemInfo pInfo = pBaseList[i];
			if (pInfo.equip != EquipLabel.NONE) {
				m_EquipList1.AddEx(pInfo);
			}
		}
		// Each flag pairs one equipment type with its mastery passive. SILD is set by either of
		// two skills, and BODY_HEAVY is the only armor type given a flag.
		m_Mastery[(int)EquipTypeLabel.NIFE] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY);
		m_Mastery[(int)EquipTypeLabel.SOWD] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY);
		m_Mastery[(int)EquipTypeLabel.WSWD] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY);
		m_Mastery[(int)EquipTypeLabel.ROD] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_255_WIZARD_RODMASTERY);
		m_Mastery[(int)EquipTypeLabel.CLUB] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_128_PRIEST_MACEMASTERY);
		m_Mastery[(int)EquipTypeLabel.FIST] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_156_MONK_GLOVEMASTERY);
		m_Mastery[(int)EquipTypeLabel.SPEA] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY);
		m_Mastery[(int)EquipTypeLabel.BOW] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_029_ARCHER_BOWMASTERY);
		m_Mastery[(int)EquipTypeLabel.BOWGUN] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY);
		m_Mastery[(int)EquipTypeLabel.SILD] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_014_KNIGHT_SHIELDMASTERY) || m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS);
		m_Mastery[(int)EquipTypeLabel.BODY_HEAVY] = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY);
		m_DoubleWeapon = m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON) || m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID);
	}
	/// <summary>
	/// True when any slot differs from the TmpEquipInfo snapshot. Slots are compared in order up to
	/// eEquipSlot.Num.
	/// </summary>
	public bool GetChange()
	{
		for (int i = 0; i < (int)eEquipSlot.Num;i++) {
			if (m_pChara.TmpEquipInfo[i].Equals(m_pChara.s.EquipInfo[i]) == false) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Fills slots in a fixed order: weapon, then the shield slot only for a one-handed weapon,
	/// then body, then accessory. Within each slot, the first GetNo1ParamSet call that returns true
	/// decides the item. An auto_equip_type matching none of the four modes leaves every slot
	/// cleared before SetEquipRuneList runs.
	/// </summary>
	public void SetAutoEquip(eAutoEquip auto_equip_type)
	{
		bool flag;
		//装備を外す
		for (int i = 0; i < (int)eEquipSlot.Num; i++) {
			// Because every slot is reset first, a slot for which no candidate qualifies ends the
			// method reset rather than holding its earlier item.
			m_pChara.s.EquipInfo[i].Initialize();
		}
		//ここから装備選択
		if (auto_equip_type == eAutoEquip.ATK)
		{
			flag = false;
			// With the double-weapon skill, ATK mode first tries only dual-wieldable weapons, but
			// only when at least two exist. With fewer it falls through to the full weapon list
			// below.
			CreateAutoEquipList1_2(eEquipSlot.WEAPON);
			if (flag == false && m_DoubleWeapon) {
				SetDoubleWeaponList2_3();
				if (m_EquipList3.Count >= 2) {
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						// EquipTypeLabel.Num makes SetSortParam score each weapon by its own type,
						// because no main weapon exists yet to key type enchantments on.
						flag = GetNo1ParamSet(m_EquipList4, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
					}
				}
			}
			// This runs when dual-wield was not tried or found nothing: mastered weapon types
			// first, then any weapon scored by ATK.
			if (flag == false) {
				SetMasteryList(m_EquipList2, m_EquipList3);
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
			}
			// Reads slot 0 back after the weapon step. Its EquipType, TwoHand and DoubleWeapon
			// values steer every later slot in this mode.
			Equip pEquip = ExcelDBController.GetData(m_pChara.s.EquipInfo[0].Label4);
			EquipTypeLabel weapon_type = pEquip.EquipType;
			if (pEquip.TwoHand == false) {
				flag = false;
				// In ATK mode, the off-hand first tries a second dual-wieldable weapon scored by
				// ATK, provided the main weapon allows it. Only then does it fall back to real
				// shields scored by DEF. weapon_type passes the main weapon's type, so type
				// enchantments are counted for that type.
				CreateAutoEquipList1_2(eEquipSlot.SHIELD);
				if (flag == false && m_DoubleWeapon && pEquip.DoubleWeapon) {
					SetDoubleWeaponList2_3();
					if (m_EquipList3.Count >= 1) {
						SetMasteryList(m_EquipList3, m_EquipList4);
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK, false);
						}
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK, false);
						}
					}
				}
				if (flag == false) {
					// CreateAutoEquipList1_2 has already dropped shields when the equipped
					// weapon's Sld flag is false. In that case this list is empty and the slot
					// stays unfilled.
					SetShieldList2_3();
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
				}
			}
			flag = false;
			// Body armor follows the same mastery-then-all pattern, always scored by DEF in this
			// mode.
			CreateAutoEquipList1_2(eEquipSlot.BODY);
			SetMasteryList(m_EquipList2, m_EquipList3);
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.BODY, eCharaParam.DEF, false);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.BODY, eCharaParam.DEF, false);
			}
			flag = false;
			// Accessory stats are tried in this priority order with param_check true, so a stat is
			// skipped unless its top item totals above zero. For example, if no accessory adds ATK
			// but one adds 4 HIT, the ATK call returns false and the HIT ranking equips that item.
			// Each call re-sorts m_EquipList2, so the remaining sort_param values come from the
			// last stat tried.
			CreateAutoEquipList1_2(eEquipSlot.ACCE);
			if (m_EquipList2.Count >= 1) {
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.ATK, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.HIT, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.DEF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.SPD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.AVD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MPR, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MDF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MAT, true);
				}
			}
		}
		// DEF mode first checks whether any usable shield exists. Only if one does is the weapon
		// chosen from weapons whose Sld flag allows a shield.
		if (auto_equip_type == eAutoEquip.DEF)
		{
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.SHIELD);
			SetShieldList2_3();
			// The shield count must be read here, before SetShieldEnableWeaponList2_3 overwrites
			// m_EquipList3 with weapons.
			bool flag2 = m_EquipList3.Count >= 1;
			CreateAutoEquipList1_2(eEquipSlot.WEAPON);
			if (!flag && flag2) {
				SetShieldEnableWeaponList2_3();
				SetMasteryList(m_EquipList3, m_EquipList4);
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList4, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
			}
			// If no shield-compatible weapon was equipped, any weapon is taken, so a weapon that
			// rules out shields can still end up in slot 0.
			if (flag == false) {
				SetMasteryList(m_EquipList2, m_EquipList3);
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK, false);
				}
			}
			Equip pEquip = ExcelDBController.GetData(m_pChara.s.EquipInfo[0].Label4);
			EquipTypeLabel weapon_type = pEquip.EquipType;
			if (pEquip.TwoHand == false) {
				flag = false;
				// DEF mode reverses ATK mode's off-hand order. Real shields scored by DEF come
				// first, and a second weapon is tried only if no shield was equipped.
				CreateAutoEquipList1_2(eEquipSlot.SHIELD);
				if (flag == false) {
					SetShieldList2_3();
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
				}
				if (flag == false && m_DoubleWeapon && pEquip.DoubleWeapon) {
					SetDoubleWeaponList2_3();
					if (m_EquipList3.Count >= 1) {
						SetMasteryList(m_EquipList3, m_EquipList4);
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK, false);
						}
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK, false);
						}
					}
				}
			}
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.BODY);
			SetMasteryList(m_EquipList2, m_EquipList3);
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.BODY, eCharaParam.DEF, false);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.BODY, eCharaParam.DEF, false);
			}
			flag = false;
			// DEF mode ranks accessories by DEF and AVD before the offensive stats.
			CreateAutoEquipList1_2(eEquipSlot.ACCE);
			if (m_EquipList2.Count >= 1) {
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.DEF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.AVD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.ATK, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.HIT, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.SPD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MPR, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MDF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MAT, true);
				}
			}
		}
		// MAT mode mirrors ATK mode but scores weapons and off-hand weapons by MAT. Shields are
		// still ranked by DEF.
		if (auto_equip_type == eAutoEquip.MAT)
		{
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.WEAPON);
			if (flag == false && m_DoubleWeapon) {
				SetDoubleWeaponList2_3();
				if (m_EquipList3.Count >= 2) {
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList4, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.MAT, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.MAT, false);
					}
				}
			}
			if (flag == false) {
				SetMasteryList(m_EquipList2, m_EquipList3);
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.MAT, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.MAT, false);
				}
			}
			Equip pEquip = ExcelDBController.GetData(m_pChara.s.EquipInfo[0].Label4);
			EquipTypeLabel weapon_type = pEquip.EquipType;
			if (pEquip.TwoHand == false) {
				flag = false;
				CreateAutoEquipList1_2(eEquipSlot.SHIELD);
				if (flag == false && m_DoubleWeapon && pEquip.DoubleWeapon) {
					SetDoubleWeaponList2_3();
					if (m_EquipList3.Count >= 1) {
						SetMasteryList(m_EquipList3, m_EquipList4);
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.MAT, false);
						}
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.MAT, false);
						}
					}
				}
				if (flag == false) {
					SetShieldList2_3();
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.DEF, false);
					}
				}
			}
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.BODY);
			SetMasteryList(m_EquipList2, m_EquipList3);
			if (flag == false) {
				// DEF_MDF ranks body armor by the sum of its DEF and MDF totals.
				flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.BODY, eCharaParam.DEF_MDF, false);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.BODY, eCharaParam.DEF_MDF, false);
			}
			flag = false;
			// Unlike the other modes, there is no count guard here. GetNo1Param returns null for
			// an empty list, so every call returns false and the slot stays empty.
			CreateAutoEquipList1_2(eEquipSlot.ACCE);
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MAT, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MPR, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MDF, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.AVD, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.DEF, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.SPD, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.ATK, true);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.HIT, true);
			}
		}
		// MDF mode has DEF mode's structure. It ranks weapons by ATK_MAT, and shields and body
		// armor by MDF.
		if (auto_equip_type == eAutoEquip.MDF)
		{
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.SHIELD);
			SetShieldList2_3();
			bool flag2 = m_EquipList3.Count >= 1;
			CreateAutoEquipList1_2(eEquipSlot.WEAPON);
			if (flag2) {
				SetShieldEnableWeaponList2_3();
				SetMasteryList(m_EquipList3, m_EquipList4);
				if (flag == false) {
					// ATK_MAT sums the ATK and MAT totals, as built in SetSortParam.
					flag = GetNo1ParamSet(m_EquipList4, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK_MAT, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK_MAT, false);
				}
			}
			if (flag == false) {
				SetMasteryList(m_EquipList2, m_EquipList3);
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList3, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK_MAT, false);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, EquipTypeLabel.Num, eEquipSlot.WEAPON, eCharaParam.ATK_MAT, false);
				}
			}
			Equip pEquip = ExcelDBController.GetData(m_pChara.s.EquipInfo[0].Label4);
			EquipTypeLabel weapon_type = pEquip.EquipType;
			if (pEquip.TwoHand == false) {
				flag = false;
				CreateAutoEquipList1_2(eEquipSlot.SHIELD);
				if (flag == false) {
					SetShieldList2_3();
					SetMasteryList(m_EquipList3, m_EquipList4);
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.MDF, false);
					}
					if (flag == false) {
						flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.MDF, false);
					}
				}
				if (flag == false && m_DoubleWeapon && pEquip.DoubleWeapon) {
					SetDoubleWeaponList2_3();
					if (m_EquipList3.Count >= 1) {
						SetMasteryList(m_EquipList3, m_EquipList4);
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList4, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK_MAT, false);
						}
						if (flag == false) {
							flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.SHIELD, eCharaParam.ATK_MAT, false);
						}
					}
				}
			}
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.BODY);
			SetMasteryList(m_EquipList2, m_EquipList3);
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList3, weapon_type, eEquipSlot.BODY, eCharaParam.MDF, false);
			}
			if (flag == false) {
				flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.BODY, eCharaParam.MDF, false);
			}
			flag = false;
			CreateAutoEquipList1_2(eEquipSlot.ACCE);
			if (m_EquipList2.Count >= 1) {
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MDF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MPR, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.AVD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.DEF, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.MAT, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.SPD, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.ATK, true);
				}
				if (flag == false) {
					flag = GetNo1ParamSet(m_EquipList2, weapon_type, eEquipSlot.ACCE, eCharaParam.HIT, true);
				}
			}
		}
		// Runs once after all slots are decided, including when auto_equip_type matched no mode.
		m_pChara.SetEquipRuneList();
	}
	
	//DoubleWeaponListを作る
	void SetDoubleWeaponList2_3()
	{
		// Keeps non-shield items from m_EquipList2 that are flagged DoubleWeapon. An empty
		// m_EquipList2 gives an empty result, which the callers' count checks catch.
		m_EquipList3.Clear();
		for (int i = 0; i < m_EquipList2.Count;i++) {
			Equip pEquip = ExcelDBController.GetData(m_EquipList2[i].equip);
			if (pEquip.EquipType != EquipTypeLabel.SILD && pEquip.DoubleWeapon) {
				m_EquipList3.AddEx(m_EquipList2[i]);
			}
		}
	}
	//ShieldListを作る
	void SetShieldList2_3()
	{
		// The output serves two purposes: DEF and MDF modes use its count to test whether any
		// shield is available, and every mode uses it to pick the shield.
		m_EquipList3.Clear();
		for (int i = 0; i < m_EquipList2.Count; i++) {
			Equip pEquip = ExcelDBController.GetData(m_EquipList2[i].equip);
			if (pEquip.EquipType == EquipTypeLabel.SILD) {
				m_EquipList3.AddEx(m_EquipList2[i]);
			}
		}
	}
	//盾装備の場合に装備できる武器
	void SetShieldEnableWeaponList2_3()
	{
		// Keeps non-shield items whose Sld flag is set. The output follows m_EquipList2's current
		// order, which an earlier sort may have changed. That order does not matter, because every
		// pick re-sorts.
		m_EquipList3.Clear();
		for (int i = 0; i < m_EquipList2.Count; i++) {
			Equip pEquip = ExcelDBController.GetData(m_EquipList2[i].equip);
			if (pEquip.EquipType != EquipTypeLabel.SILD && pEquip.Sld) {
				m_EquipList3.AddEx(m_EquipList2[i]);
			}
		}
	}
	//inListに対してMasteryリストのみでリスト作る
	void SetMasteryList(List<ItemInfo> inList,List<ItemInfo> outList)
	{
		// outList is cleared before inList is read, so the two must be different lists. Passing
		// the same list would empty it and return nothing.
		outList.Clear();
		for (int i = 0; i < inList.Count;i++) {
			Equip pEquip = ExcelDBController.GetData(inList[i].equip);
			if (m_Mastery[(int)pEquip.EquipType]) {
				outList.AddEx(inList[i]);
			}
		}
	}

	//ｍ_EquiInfoに装備をセットする
	bool GetNo1ParamSet(List<ItemInfo> pList, EquipTypeLabel weapon_type, eEquipSlot slot_type, eCharaParam param_type, bool param_check)
	{
		// Returns true only after equipping, which lets callers chain calls on the flag so the
		// first success ends the search. With param_check, a top score of zero or less counts as
		// no pick; for example, a best accessory scoring 0 for MPR returns false and the next stat
		// is tried. The last argument tells ChangeEqipItem whether the item's money is positive.
		ItemInfo pInfo = GetNo1Param(pList, weapon_type, param_type);
		if (pInfo == null) {
			return false;
		}
		if (param_check && pInfo.sort_param <= 0) {
			return false;
		}
		m_pChara.ChangeEqipItem(slot_type, pInfo, pInfo.money > 0);
		return true;
	}
	//装備リストの中から指定したパラメーから一番良い装備を取り出す
	ItemInfo GetNo1Param(List<ItemInfo> pList, EquipTypeLabel weapon_type, eCharaParam param_type)
	{
		// Scores every item for the requested stat, then sorts the caller's list in place. The
		// list order and each item's sort_param therefore change as a side effect. Index 0 is the
		// item SortParamSort places first.
		if (pList.Count <= 0) {
			return null;
		}
		for (int i = 0;i < pList.Count; i++) {
			SetSortParam(weapon_type, pList[i], param_type);
		}
		pList.Sort(SortParamSort);
		return pList[0];
	}
	/// <summary>
	/// Compares by sort_param, then by equip label, then by whether an item has any rune. Next it
	/// checks two runes against one, which applies only when the other item's single rune sits in
	/// e_rune1. Finally it compares e_rune1's OperationParam, then e_rune2's. Each rule returns at
	/// the first difference, with direction given by MCompare's constants. Only a full tie returns
	/// 0, and List.Sort is not stable, so fully tied items can come out in either order.
	/// </summary>
	int SortParamSort(ItemInfo rInfo,ItemInfo lInfo)
	{
		if (rInfo.sort_param < lInfo.sort_param)
		{
			return MCompare.LEFT_UP;
		}
		if (rInfo.sort_param > lInfo.sort_param)
		{
			return MCompare.LEFT_DOWN;
		}
		if (rInfo.equip > lInfo.equip) {
			return MCompare.LEFT_UP;
		}
		if (rInfo.equip < lInfo.equip) {
			return MCompare.LEFT_DOWN;
		}
		if (rInfo.e_rune1 != RuneLabel.NONE || rInfo.e_rune2 != RuneLabel.NONE) {
			if (lInfo.e_rune1 == RuneLabel.NONE && lInfo.e_rune2 == RuneLabel.NONE) {
				return MCompare.LEFT_DOWN;
			}
		}
		if (lInfo.e_rune1 != RuneLabel.NONE || lInfo.e_rune2 != RuneLabel.NONE) {
			if (rInfo.e_rune1 == RuneLabel.NONE && rInfo.e_rune2 == RuneLabel.NONE) {
				return MCompare.LEFT_UP;
			}
		}
		if (rInfo.e_rune1 != RuneLabel.NONE && rInfo.e_rune2 != RuneLabel.NONE &&
			lInfo.e_rune1 != RuneLabel.NONE && lInfo.e_rune2 == RuneLabel.NONE) {
			return MCompare.LEFT_DOWN;
		}
		if (lInfo.e_rune1 != RuneLabel.NONE && lInfo.e_rune2 != RuneLabel.NONE &&
			rInfo.e_rune1 != RuneLabel.NONE && rInfo.e_rune2 == RuneLabel.NONE) {
			return MCompare.LEFT_UP;
		}
		
		// This is reached when score and label tie and neither rune-count rule decided. Items
		// without a rune still look up RuneLabel.NONE here.
		int a = ExcelDBController.GetData(rInfo.e_rune1).OperationParam;
		int b = ExcelDBController.GetData(lInfo.e_rune1).OperationParam;
		if (a < b) {
			return MCompare.LEFT_UP;
		}
		if (a > b) {
			return MCompare.LEFT_DOWN;
		}
		int c = ExcelDBController.GetData(rInfo.e_rune2).OperationParam;
		int d = ExcelDBController.GetData(lInfo.e_rune2).OperationParam;
		if (c < d) {
			return MCompare.LEFT_UP;
		}
		if (c > d) {
			return MCompare.LEFT_DOWN;
		}
		return 0;
	}
	//m_EquipList1に対して現在装備しているものと一緒。消費アイテムなどを除外
	void CreateAutoEquipList1_2(eEquipSlot slot)
	{
		// For SHIELD, the currently equipped weapon both widens and narrows the slot test. With
		// the double-weapon skill and a DoubleWeapon main weapon, dual-wieldable non-shield
		// weapons qualify; shields drop out when the weapon's Sld flag is false. The result for
		// SHIELD therefore depends on what slot WEAPON holds at call time.
		m_EquipList2.Clear();
		Equip pWeapon = m_pChara.GetEquipDB(eEquipSlot.WEAPON);
		for (int i = 0; i < m_EquipList1.Count; i++) {
			ItemInfo pInfo = m_EquipList1[i];
			Equip pEquip = ExcelDBController.GetData(pInfo.equip);
			bool flag = pEquip.EquipSlot == slot;
			if (slot == eEquipSlot.SHIELD) {
				if (m_DoubleWeapon && pWeapon.DoubleWeapon &&
					pEquip.EquipType != EquipTypeLabel.SILD &&
					pEquip.DoubleWeapon) {
					flag = true;
				}
				if (pEquip.EquipType == EquipTypeLabel.SILD && pWeapon.Sld == false) {
					flag = false;
				}
			}
			// The slot enum value is also the index into EquipInfo. An item matching what that
			// slot currently holds is excluded, and CheckEquip must accept the equipment.
			if (flag && m_pChara.CheckEquip(pEquip) && pInfo.Equals(m_pChara.s.EquipInfo[(int)slot]) == false) {
				GlobalParam.I.SetEqipNum(pInfo);
				// SetEqipNum is called on each remaining item first. The item is kept only if its
				// money is nonzero or GetSubEquipHave reports more than zero.
				if (pInfo.money != 0 || pInfo.GetSubEquipHave() > 0) {
					m_EquipList2.AddEx(m_EquipList1[i]);
				}
			}
		}
	}
	//各装備のパラメータを決定します
	void SetSortParam(EquipTypeLabel weapon_type,ItemInfo pInfo,eCharaParam param_type)
	{
		// The score for one stat is written into pInfo.sort_param, overwriting any score from an
		// earlier ranking.
		Equip pEquip = ExcelDBController.GetData(pInfo.equip);
		if (weapon_type == EquipTypeLabel.Num) {
			//武器情報でないなら、装備は自分で調べる
			weapon_type = pEquip.EquipType;
		}
		int param = 0;
		// ATK_MAT matches both this block and the MAT block, so the weapon-type bonus and ALL_UP
		// enchantments are added twice. Example: Atk 10, Mat 6, a weapon-type bonus of 3 and one
		// ALL_UP rune of 2 give 10+3+2 + 6+3+2 = 26.
		if (param_type == eCharaParam.ATK || param_type == eCharaParam.ATK_MAT) {
			param += pEquip.Atk;
			param += GetWeaponTypeParam(weapon_type, pInfo);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ATK_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		}
		if (param_type == eCharaParam.MAT || param_type == eCharaParam.ATK_MAT) {
			param += pEquip.Mat;
			param += GetWeaponTypeParam(weapon_type, pInfo);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_MAT_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		}
		// DEF_MDF likewise matches this block and the MDF block. The SKILL_406 passive adds its
		// param A to DEF and its param B to MDF, and only for shields.
		if (param_type == eCharaParam.DEF || param_type == eCharaParam.DEF_MDF) {
			param += pEquip.Def;
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS) && pEquip.EquipType == EquipTypeLabel.SILD) {
				param += m_pChara.GetSkillParamA(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS);
			}
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_DEF_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		}
		if (param_type == eCharaParam.MDF || param_type == eCharaParam.DEF_MDF) {
			param += pEquip.Mdf;
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS) && pEquip.EquipType == EquipTypeLabel.SILD) {
				param += m_pChara.GetSkillParamB(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS);
			}
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_MDF_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		} else if (param_type == eCharaParam.HIT) {
			param += pEquip.Hit;
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_454_NISRIIN_SPEARARTS) && pEquip.EquipType == EquipTypeLabel.SPEA) {
				param += m_pChara.GetSkillParamA(SkillLabel.SKILL_454_NISRIIN_SPEARARTS);
			}
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_514_SABER_MACEARTS) && pEquip.EquipType == EquipTypeLabel.CLUB) {
				param += m_pChara.GetSkillParamA(SkillLabel.SKILL_514_SABER_MACEARTS);
			}
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_HIT_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		} else if (param_type == eCharaParam.AVD) {
			param += pEquip.Avd;
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_454_NISRIIN_SPEARARTS) && pEquip.EquipType == EquipTypeLabel.SPEA) {
				param += m_pChara.GetSkillParamB(SkillLabel.SKILL_454_NISRIIN_SPEARARTS);
			}
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_AVD_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		} else if (param_type == eCharaParam.SPD) {
			param += pEquip.Spd;
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_514_SABER_MACEARTS) && pEquip.EquipType == EquipTypeLabel.CLUB) {
				param += m_pChara.GetSkillParamB(SkillLabel.SKILL_514_SABER_MACEARTS);
			}
			if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY) && pEquip.EquipType == EquipTypeLabel.BODY_HEAVY) {
				param += m_pChara.GetSkillParamA(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY);
			}
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_SPD_UP);
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_ALL_UP);
		} else if (param_type == eCharaParam.MPR) {
			// Unlike the other stats, MPR adds no ENCHANT_ALL_UP bonus. A param_type not listed
			// here scores 0.
			param += pEquip.MPR;
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_MPR_UP);
		}
		pInfo.sort_param = param;
	}

	//武器種に応じたマスタリーとエンチャントの値を返す
	int GetWeaponTypeParam(EquipTypeLabel weapon_type, ItemInfo pInfo)
	{
		// Two bonuses apply per type. The mastery skill's param A is keyed by the item's own type,
		// while the type enchantment is keyed by weapon_type. Example: an off-hand NIFE scored
		// beside a SOWD main weapon gets the knife mastery bonus but counts ENCHANT_WEAPON_SOWD
		// runes, not ENCHANT_WEAPON_NIFE. For weapon-slot picks both keys are the item's type,
		// because SetSortParam replaced Num.
		EquipTypeLabel pEquipType = ExcelDBController.GetData(pInfo.equip).EquipType;
		int param = 0;
		if (pEquipType == EquipTypeLabel.NIFE && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY);
		}
		if (weapon_type == EquipTypeLabel.NIFE) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_NIFE);
		}
		if (pEquipType == EquipTypeLabel.SOWD && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY);
		}
		if (weapon_type == EquipTypeLabel.SOWD) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_SOWD);
		}
		if (pEquipType == EquipTypeLabel.WSWD && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY);
		}
		if (weapon_type == EquipTypeLabel.WSWD) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_WSWD);
		}
		if (pEquipType == EquipTypeLabel.ROD && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_255_WIZARD_RODMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_255_WIZARD_RODMASTERY);
		}
		if (weapon_type == EquipTypeLabel.ROD) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_ROD);
		}
		if (pEquipType == EquipTypeLabel.CLUB && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_128_PRIEST_MACEMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_128_PRIEST_MACEMASTERY);
		}
		if (weapon_type == EquipTypeLabel.CLUB) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_CLUB);
		}
		if (pEquipType == EquipTypeLabel.FIST && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_156_MONK_GLOVEMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_156_MONK_GLOVEMASTERY);
		}
		if (weapon_type == EquipTypeLabel.FIST) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_FIST);
		}
		if (pEquipType == EquipTypeLabel.SPEA && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY);
		}
		if (weapon_type == EquipTypeLabel.SPEA) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_SPEA);
		}
		if (pEquipType == EquipTypeLabel.BOW && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_029_ARCHER_BOWMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_029_ARCHER_BOWMASTERY);
		}
		if (weapon_type == EquipTypeLabel.BOW) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_BOW);
		}
		if (pEquipType == EquipTypeLabel.BOWGUN && m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY)) {
			param += m_pChara.GetSkillParamA(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY);
		}
		if (weapon_type == EquipTypeLabel.BOWGUN) {
			param += GetEquipEnchantParam(pInfo, EnchantCategoryLabel.ENCHANT_WEAPON_GUN);
		}
		return param;
	}
	//指定した装備のエンチャント値を返す
	int GetEquipEnchantParam(ItemInfo pInfo,EnchantCategoryLabel label)
	{
		// Sums Param[0] of every matching rune across five sources: the item's two enchant runes
		// and the equipment's Exprm entries 0 to 2, so Exprm needs at least three entries.
		// Example: e_rune1 with ATK_UP and Param[0] of 5, plus Exprm[1] with ATK_UP and 3, give 8
		// for ENCHANT_ATK_UP and 0 for every other category.
		int param = 0;
		Rune pUsedRune = ExcelDBController.GetData(pInfo.e_rune1);
		if (pUsedRune.EnchantCategory == label) {
			param += pUsedRune.Param[0];
		}
		pUsedRune = ExcelDBController.GetData(pInfo.e_rune2);
		if (pUsedRune.EnchantCategory == label) {
			param += pUsedRune.Param[0];
		}
		Equip pEquip = ExcelDBController.GetData(pInfo.equip);
		pUsedRune = ExcelDBController.GetData(pEquip.Exprm[0]);
		if (pUsedRune.EnchantCategory == label) {
			param += pUsedRune.Param[0];
		}

		pUsedRune = ExcelDBController.GetData(pEquip.Exprm[1]);
		if (pUsedRune.EnchantCategory == label) {
			param += pUsedRune.Param[0];
		}
		pUsedRune = ExcelDBController.GetData(pEquip.Exprm[2]);
		if (pUsedRune.EnchantCategory == label) {
			param += pUsedRune.Param[0];
		}
		return param;
	}
	
}
