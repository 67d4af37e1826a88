/*
 * Handles a character's equipment, runes, jobs, knockback and ranged-attack lists, all working on
 * the shared save data in s. Equipment sits in s.EquipInfo, indexed by eEquipSlot. The equip,
 * change and check methods keep the weapon and shield slots consistent with each other.
 * SetEquipRuneList rebuilds FuncRuneList, which GetEquipEnchantParam then reads, so enchant-based
 * answers (attack element, knockback immunity) are only current after that rebuild. The job checks
 * share the scratch array m_JobCheck and decide from its first two entries. IKnockBack is a
 * coroutine that holds m_IsKnockBackBusy true for its whole run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

/// <summary>
/// キャラデータ
/// </summary>
public partial class CharaInfo
{
	#region 装備ユーティリティ

	/// <summary>
	/// 盾ラベルの取得
	/// </summary>
	EquipLabel _GetSildLabel()
	{
		// A missing shield entry reads as NONE, so callers can test for a held shield by its label
		// alone.
		CharaEquipInfo shild_info = GetEquipData(eEquipSlot.SHIELD);
		if (shild_info == null) return EquipLabel.NONE;
		return shild_info.Label4;
	}
	/// <summary>
	/// 装備情報チェック
	/// </summary>
	public bool CheckEquip(Equip pEquipDB)
	{
		// Enemies skip every restriction, so even a null equipment record passes for them.
		if (s.UType == eUType.ENEMY) return true;

		// For everyone else a null record or a NONE label fails, while EQUIP_NOWEAPON passes
		// whatever the job.
		if (pEquipDB == null || pEquipDB.EquipLabel == EquipLabel.NONE) return false;
		if (pEquipDB.EquipLabel == EquipLabel.EQUIP_NOWEAPON) return true;


		// Each mastery passive unlocks one equipment type before the job table is consulted, so a
		// passive can allow a type the job table refuses; two different passives each unlock CLUB,
		// and two each unlock SPEA.
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY) && pEquipDB.EquipType == EquipTypeLabel.NIFE) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY) && pEquipDB.EquipType == EquipTypeLabel.SOWD) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY) && pEquipDB.EquipType == EquipTypeLabel.WSWD) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_255_WIZARD_RODMASTERY) && pEquipDB.EquipType == EquipTypeLabel.ROD) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_128_PRIEST_MACEMASTERY) && pEquipDB.EquipType == EquipTypeLabel.CLUB) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_514_SABER_MACEARTS) && pEquipDB.EquipType == EquipTypeLabel.CLUB) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_156_MONK_GLOVEMASTERY) && pEquipDB.EquipType == EquipTypeLabel.FIST) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY) && pEquipDB.EquipType == EquipTypeLabel.SPEA) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_454_NISRIIN_SPEARARTS) && pEquipDB.EquipType == EquipTypeLabel.SPEA) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_029_ARCHER_BOWMASTERY) && pEquipDB.EquipType == EquipTypeLabel.BOW) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY) && pEquipDB.EquipType == EquipTypeLabel.BOWGUN) return true;

		// This passive opens all nine weapon types listed, but not SILD or BODY_HEAVY, which still
		// need their own passives or the job table.
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_538_MOB_WEAPONALL))
		{
			if (pEquipDB.EquipType == EquipTypeLabel.NIFE) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.SOWD) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.WSWD) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.ROD ) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.CLUB) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.FIST) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.SPEA) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.BOW ) return true;
			if (pEquipDB.EquipType == EquipTypeLabel.BOWGUN) return true;
		}

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_014_KNIGHT_SHIELDMASTERY) && pEquipDB.EquipType == EquipTypeLabel.SILD) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS) && pEquipDB.EquipType == EquipTypeLabel.SILD) return true;

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY) && pEquipDB.EquipType == EquipTypeLabel.BODY_HEAVY) return true;

		// Three consecutive JobLabel values share one entry of the Job array: values 1, 2 and 3
		// give index 0, and value 4 gives index 1. NONE is refused first, so the index is never
		// negative.
		JobLabel main_job = GetMainJob();
		if (main_job == JobLabel.NONE) return false;

		return pEquipDB.Job[((int)main_job - 1) / 3];
	}
	/// <summary>
	/// 装備情報の取得
	/// </summary>
	public CharaEquipInfo GetEquipData(eEquipSlot EquipParts)
	{
		// When the WEAPON slot is empty it returns GlobalParam.I.Fist instead of null, so weapon
		// lookups such as Sld, LenMin or ElementType still get an object; any other slot can
		// return null.
		CharaEquipInfo equip_info = s.EquipInfo[(int)EquipParts];

		if (EquipParts == eEquipSlot.WEAPON)
		{
			// 何も装備していなかったら
			if (equip_info == null || equip_info.Label4 == EquipLabel.NONE)
				return GlobalParam.I.Fist;
		}

		return equip_info;
	}
	/// <summary>
	/// ※一時的に作った装備データからデータ取得
	/// </summary>
	public CharaEquipInfo GetTmpEquipData(eEquipSlot EquipParts)
	{
		// Same lookup and fist fallback, but it reads TmpEquipInfo and leaves s.EquipInfo
		// untouched.
		CharaEquipInfo equip_info = TmpEquipInfo[(int)EquipParts];

		if (EquipParts == eEquipSlot.WEAPON)
		{
			// 何も装備していなかったら
			if (equip_info == null || equip_info.Label4 == EquipLabel.NONE)
				return GlobalParam.I.Fist;
		}

		return equip_info;
	}
	/// <summary>
	/// 装備情報を外部データからリターン
	/// </summary>
	public Equip GetEquipDB(eEquipSlot EquipParts)
	{
		// Returns null only when GetEquipData does, which can happen only for a non-weapon slot.
		CharaEquipInfo equip_data = GetEquipData(EquipParts);
		if (equip_data == null) return null;

		return ExcelDBController.GetData(equip_data.Label4);
	}
	/// <summary>
	/// 装備種類情報を外部データからリターン
	/// </summary>
	public EquipTypeLabel GetEquipType(eEquipSlot EquipParts)
	{
		// 装備装備コードリターン
		CharaEquipInfo equip_info = GetEquipData(EquipParts);
		// It goes through GetEquipData, so an empty weapon slot reports the fist's equipment type.
		if (equip_info == null) return EquipTypeLabel.NONE;

		// DBのコード種類をリターン
		return ExcelDBController.GetData(equip_info.Label4).EquipType;
	}
	/// <summary>
	/// 装備魔法リストのセット
	/// 各アイテムのルーンの効果を見る用
	/// </summary>
	public void SetEquipRuneList()
	{
		// The list is rebuilt from scratch from three sources: each item's fixed Exprm runes, the
		// runes set in each slot's Rune4, and the faith runes. It has to be rerun after a change
		// to equipment, runes, faith or level before enchant values are read again.
		FuncRuneList.Clear();

		// 装備品
		for (int i = 0; i < s.EquipInfo.Length; i++)
		{
			// This reads s.EquipInfo directly rather than through GetEquipData, so an empty weapon
			// slot adds no runes, not even the fist's.
			if (s.EquipInfo[i] != null)
			{
				// 現在装備中の装備情報
				Equip equip_data = ExcelDBController.GetData(s.EquipInfo[i].Label4);

				// セットしている装備品の魔法情報
				for (int k = 0; k < equip_data.Exprm.Length; k++)
				{
					if (equip_data.Exprm[k] != RuneLabel.NONE)
						FuncRuneList.AddEx(equip_data.Exprm[k]);
				}

				// セットしているルーンの魔法情報
				for (int k = 0; k < s.EquipInfo[i].Rune4.Length; k++)
				{
					if (s.EquipInfo[i].Rune4[k] != RuneLabel.NONE)
						FuncRuneList.AddEx(s.EquipInfo[i].Rune4[k]);
				}
			}
		}


		// 女神の恩恵の魔術を取る
		if (s.FaithGodLabel != FaithLabel.NONE)
		{
			// 現在装備中の装備情報
			Faith faith_magic = ExcelDBController.GetData(s.FaithGodLabel);

			// 女神の恩恵の魔術情報
			for (int i = 0; i < faith_magic.EnchantMagicAbility.Length; i++)
			{
				if (faith_magic.EnchantMagicAbility[i] != RuneLabel.NONE)
				{
					// Faith slot 0 always counts. Every later slot needs s.Lv of at least
					// DF.GOD_2SLOT_OPEN, and below that level it is skipped while the loop goes
					// on.
					if (i > 0)
					{
						// 2つ目のスロットは開放しているかどうか
						if (s.Lv < DF.GOD_2SLOT_OPEN) continue;
					}

					FuncRuneList.AddEx(faith_magic.EnchantMagicAbility[i]);
				}
			}
		}
	}
	/// <summary>
	/// 魔法パッシブ情報取得 SaveData[(int)eHidden.RARE_MAGIC_LIST] の合算リターン
	/// index = EnchantCategoryLabel ラベルと合わせてある
	/// Param と AddParam も同じで合わさってある
	/// </summary>
	public int GetEquipEnchantParam(int no, EnchantCategoryLabel label)
	{
		// The no argument picks which Param column to read. When the category allows duplication,
		// the values are summed, so 5 and 3 give 8. Otherwise the extreme value wins: 5 and 3 give
		// 5, and -2 and -4 give -4. With no matching rune the result is 0.
		int ans = 0;

		// 魔法の種類の「重複可能」確認用
		EnchantCategory ec_func = ExcelDBController.GetData(label);

		// 魔法のリスト取る
		for (int i = 0; i < FuncRuneList.Count; i++)
		{
			// Each rune in FuncRuneList is looked up, and runes of any other enchant category are
			// ignored.
			Rune ecp = ExcelDBController.GetData(FuncRuneList[i]);

			// ラベルと属性種類が同じだったら
			if (ecp.EnchantCategory == label)
			{
				// 重複してもOKだったら足し算
				if (ec_func.Duplication)
				{
					ans += ecp.Param[no];
				}
				else
				{
					// プラスだったら比べて大きい方リターン
					if (ecp.Param[no] > 0 && ans < ecp.Param[no]) ans = ecp.Param[no];

					// マイナスだったら比べて小さい方リターン
					if (ecp.Param[no] < 0 && ans > ecp.Param[no]) ans = ecp.Param[no];
				}
			}
		}

		return ans;
	}
	/// <summary>
	/// 装備を持っているとして持ち情報に追加
	/// </summary>
	public void GetEqipItem()
	{
		// Counts each non-empty slot as one held item, passing the slot's first two Rune4 entries
		// with it.
		for (int i = 0; i < s.EquipInfo.Length; i++)
		{
			if (s.EquipInfo[i] != null)
			{
				if (s.EquipInfo[i].Label4 != EquipLabel.NONE)
				{
					// ルーンはセーブ情報の0番目が装備情報、1番目が装備しているアイテム情報
					GlobalParam.I.AddHave(s.EquipInfo[i].Label4,
															1,
															s.EquipInfo[i].Rune4[0],
															s.EquipInfo[i].Rune4[1]);
				}
			}
		}
	}
	/// <summary>
	/// 装備を外した時と、装備を置き換えた時用
	/// ※エネミーには使いません
	/// </summary>
	public void ChangeEqipItemToGet(eEquipSlot slot, EquipLabel set_label)
	{
		// NPC and guest characters skip the inventory bookkeeping entirely, but their slot is
		// still reset below. For other characters, the old item's count changes by -1 with its two
		// runes and the new item's by +1 with no runes.
		if (s.NpcFlag == false && s.GuestFlag == false)
		{
			if (s.EquipInfo[(int)slot] != null)
			{
				if (s.EquipInfo[(int)slot].Label4 != EquipLabel.NONE)
				{
					// ルーンはセーブ情報の0番目が装備情報、1番目が装備しているアイテム情報
					GlobalParam.I.AddHave(s.EquipInfo[(int)slot].Label4,
															-1,
															s.EquipInfo[(int)slot].Rune4[0],
															s.EquipInfo[(int)slot].Rune4[1]);
				}
			}

			if (set_label != EquipLabel.NONE)
			{
				// 新しく装備した物を持ち物に加える
				GlobalParam.I.AddHave(set_label, 1, RuneLabel.NONE, RuneLabel.NONE);
			}
		}

		// After Initialize only Label4 is set, so the new entry carries no runes and no buy flag.
		s.EquipInfo[(int)slot].Initialize();
		s.EquipInfo[(int)slot].Label4 = set_label;
	}
	/// <summary>
	/// 装備変更
	/// </summary>
	public void ChangeEqipItem(eEquipSlot slot, CharaEquipInfo pItenInfo)
	{
		// Clearing first means a null argument simply empties the slot.
		s.EquipInfo[(int)slot].Initialize();
		if (pItenInfo == null) return;
		_ChangeEqipItem(slot, pItenInfo.Label4, pItenInfo.Rune4[0], pItenInfo.Rune4[1], pItenInfo.buy);
	}
	public void ChangeEqipItem(eEquipSlot slot, ItemInfo pItenInfo, bool buy = false)
	{
		s.EquipInfo[(int)slot].Initialize();
		if (pItenInfo == null) return;
		_ChangeEqipItem(slot, pItenInfo.equip, pItenInfo.e_rune1, pItenInfo.e_rune2, buy);
	}
	/// <summary>
	/// Writes the label, buy flag and two runes into the slot, then enforces the pairing rules
	/// between weapon and shield. Both public overloads funnel into this method.
	/// </summary>
	void _ChangeEqipItem(eEquipSlot slot, EquipLabel equip , RuneLabel e_rune1, RuneLabel e_rune2, bool buy)
	{
		s.EquipInfo[(int)slot].Initialize();
		// A NONE label leaves the slot cleared, which is how unequipping works.
		if (equip == EquipLabel.NONE) return;

		s.EquipInfo[(int)slot].buy   = buy;
		s.EquipInfo[(int)slot].Label4 = equip;
		s.EquipInfo[(int)slot].Rune4[0] = e_rune1;
		s.EquipInfo[(int)slot].Rune4[1] = e_rune2;

		Equip equip_db = ExcelDBController.GetData(equip);
		// When the weapon is equipped with Sld false, any held shield is cleared, since this
		// weapon cannot be used with one.
		if (slot == eEquipSlot.WEAPON)
		{
			// 防具はこの武器では装備出来ない
			if (equip_db.Sld == false)
			{
				if (_GetSildLabel() != EquipLabel.NONE) s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
			}

			// This is read only after the step above, so it reflects any clearing already done.
			Equip shild_db = GetEquipDB(eEquipSlot.SHIELD);
			// With either dual-wield passive, the shield slot may hold a second weapon (anything
			// that isn't SILD). That off-hand weapon is removed unless both it and the main weapon
			// are DoubleWeapon. A real SILD is never touched by this block.
			if (IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON) ||
				IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID))
			{
				// 武器が双剣ではない武器を装備して盾が他の武器なら防具を消す
				if (equip_db.DoubleWeapon == false && shild_db != null
					&& shild_db.EquipLabel != EquipLabel.NONE && shild_db.EquipType != EquipTypeLabel.SILD)
				{
					s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
				}

				// 武器が武器が双剣装備で盾が武器の場合盾を消す
				if (equip_db.DoubleWeapon == true && shild_db != null
					&& shild_db.EquipLabel != EquipLabel.NONE && shild_db.EquipType != EquipTypeLabel.SILD)
				{
					if (shild_db.DoubleWeapon == false)
					{
						s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
					}
				}
			}
		}

		// 盾を装備した時、武器が両手持ちだったら武器を外す
		if (slot == eEquipSlot.SHIELD && GetEquipDB(eEquipSlot.WEAPON).Sld == false)
		{
			// The fist fallback supplies the weapon record when no weapon is held. Equipping a
			// shield clears the weapon whenever that record's Sld is false.
			s.EquipInfo[(int)eEquipSlot.WEAPON].Initialize();
		}
	}
	/// <summary>
	/// 攻撃の属性種類を取得
	/// </summary>
	public eCharaParam GetAttackRegiType()
	{
		// Resolved in priority order: weapon-attribute buff states first, then an enchant value of
		// 1, 2 or 3, then the weapon's own element. For example, a FIRE weapon with an enchant
		// value of 2 attacks as REGI_WATER.
		if (IsState(StateLabel.BUF_WEAPON_ATTR_FIRE))  return eCharaParam.REGI_FIRE;
		if (IsState(StateLabel.BUF_WEAPON_ATTR_WATER)) return eCharaParam.REGI_WATER;
		if (IsState(StateLabel.BUF_WEAPON_ATTR_WIND))  return eCharaParam.REGI_WIND;

		// The enchant value comes from FuncRuneList, so it needs SetEquipRuneList to have run
		// after the last equipment change.
		if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_ATTR) == 1) return eCharaParam.REGI_FIRE;
		if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_ATTR) == 2) return eCharaParam.REGI_WATER;
		if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_ATTR) == 3) return eCharaParam.REGI_WIND;

		// An empty weapon slot contributes the fist's element.
		Equip weapon = GetEquipDB(eEquipSlot.WEAPON);
		if (weapon.ElementType == ElementTypeLabel.PHYSICS) return eCharaParam.REGI_PHYSICS;
		if (weapon.ElementType == ElementTypeLabel.FIRE) return eCharaParam.REGI_FIRE;
		if (weapon.ElementType == ElementTypeLabel.WATER) return eCharaParam.REGI_WATER;
		if (weapon.ElementType == ElementTypeLabel.WIND) return eCharaParam.REGI_WIND;

		return eCharaParam.REGI_NOT;
	}
	/// <summary>
	/// スキルの属性種類を取得
	/// </summary>
	public eCharaParam GetSkillRegiType(SkillLabel skill_label)
	{
		// A WEPON element defers to GetAttackRegiType, so the skill follows the current buffs,
		// enchants and weapon; any unlisted element falls to REGI_NOT.
		Skill skill = GlobalParam.I.GetSkillFunc(skill_label).GetDB();

		if (skill.ElementType == ElementTypeLabel.PHYSICS) return eCharaParam.REGI_PHYSICS;
		if (skill.ElementType == ElementTypeLabel.FIRE)	   return eCharaParam.REGI_FIRE;
		if (skill.ElementType == ElementTypeLabel.WATER)   return eCharaParam.REGI_WATER;
		if (skill.ElementType == ElementTypeLabel.WIND)    return eCharaParam.REGI_WIND;
		if (skill.ElementType == ElementTypeLabel.NOTHING) return eCharaParam.REGI_NOT;
		if (skill.ElementType == ElementTypeLabel.WEPON)   return GetAttackRegiType();

		return eCharaParam.REGI_NOT;
	}
	/// <summary>
	/// アイテムの属性種類を取得
	/// </summary>
	public eCharaParam GetItemRegiType(ItemLabel item_label)
	{
		// Same element mapping as for skills, with WEPON again taken from the attack type.
		Item item = ExcelDBController.GetData(item_label);

		if (item.ElementType == ElementTypeLabel.PHYSICS) return eCharaParam.REGI_PHYSICS;
		if (item.ElementType == ElementTypeLabel.FIRE) return eCharaParam.REGI_FIRE;
		if (item.ElementType == ElementTypeLabel.WATER) return eCharaParam.REGI_WATER;
		if (item.ElementType == ElementTypeLabel.WIND) return eCharaParam.REGI_WIND;
		if (item.ElementType == ElementTypeLabel.NOTHING) return eCharaParam.REGI_NOT;
		if (item.ElementType == ElementTypeLabel.WEPON) return GetAttackRegiType();

		return eCharaParam.REGI_NOT;
	}
	/// <summary>
	/// アイテム使用可能かチェック
	/// </summary>
	public bool UseItemCheck(ItemLabel item_label)
	{
		// Usable only when all three hold: the item has a SkillType, the character lacks
		// DEB_SKILL_ITEM_NG, and a held entry exists with num6 above zero.
		if (ExcelDBController.GetData(item_label).SkillType == SkillTypeLabel.NONE) return false;
		if (IsState(StateLabel.DEB_SKILL_ITEM_NG)) return false;

		ItemInfo item = GlobalParam.I.GetHaveInfo(item_label);
		if (item == null || item.num6 <= 0) return false;

		return true;
	}
	#endregion


	#region ジョブ

	/// <summary>
	/// ジョブランクセット
	/// set_rank は1からのジョブランク 0は未習得
	/// </summary>
	public void SetJobRank(JobLabel job_label, int set_rank, bool set_flag = false)
	{
		// A rank of 0 or less marks the job as unlearned; when the job isn't in JobList the error
		// is logged and nothing changes.
		CharaJobInfo job = GetJobInfo(job_label);
		// The error is logged and the method stops here, since there is no job entry to update.
		if (job == null)
		{
			Debug.LogError("習得出来ないジョブです >> " + job_label.ToString() + " set_rank = " + set_rank);
			return;
		}

		// 一応次に必要になるJPが足りていない時は足りるようにしてる
		if (set_rank > 0)
		{
			// For a rank from 1 to DF.JOB_RANK_MAX, Jp7 is raised to at least NextJp[rank - 1] and
			// is never lowered. For rank 3 with Jp7 at 100 and NextJp[2] at 250, Jp7 becomes 250.
			// A rank above the maximum leaves next_jp at 0, so nothing is raised.
			Job jobdb = ExcelDBController.GetData(job_label);
			int next_jp = 0;
			if (set_rank > 0 && set_rank <= DF.JOB_RANK_MAX)
			{
				next_jp = ExcelDBController.GetData(jobdb.JobRank).NextJp[set_rank - 1];
			}

			if (job.Jp7 < next_jp) job.Jp7 = next_jp;
		}

		// 初めてジョブを習得した時はスキルを初期セット
		if (job.Rank4 <= 0 && set_rank > 0)
		{
			// This fires only on the step from unlearned to learned, and it must run before Rank4
			// is overwritten because the check reads the old rank.
			SetJobInitSkill(job_label, -1);
		}

		// ジョブ習得
		job.Rank4 = set_rank;

		// スキルフラグの更新
		if (set_flag)
			GlobalParam.I.job.SetJobFlag(this);
	}
	/// <summary>
	/// 持てるジョブの初期化
	/// </summary>
	public void InitializeJob(CharaLabel chara_label, bool set_flag = false)
	{
		// 習得ジョブリストを初期化
		s.JobList.Clear();

		// キャラデータ
		Chara chara = ExcelDBController.GetData(chara_label);

		// ギミック装置の場合は持っているメインジョブとサブジョブのみ入れて終わる
		if (GetParam(eCharaParam.SUMMON_TYPE, null) != 0 ||
			chara.CharaTribe == CharaTribeLabel.OTHER)
		{
			// Summoned characters (SUMMON_TYPE not 0) and OTHER-tribe characters get only their
			// main and sub jobs at the table ranks, with no tribe jobs and no unique job.
			if (chara.MainJob != JobLabel.NONE) s.JobList.AddEx(new CharaJobInfo(chara.MainJob, 0, chara.MainJobRank));
			if (chara.SubJob != JobLabel.NONE) s.JobList.AddEx(new CharaJobInfo(chara.SubJob, 0, chara.SubJobRank));
			return;
		}


		// 全部のジョブ確認して持たせるジョブを決める
		// まだ数値等は初期化出来てない
		for (JobLabel i = JobLabel.NONE; i <= JobLabel.JOB_LIZ_NECROMANCER; i++)
		{
			// The loop walks every JobLabel value from NONE through JOB_LIZ_NECROMANCER and skips
			// NONE; each job of the character's tribe is added at rank 0.
			if (i == JobLabel.NONE) continue;

			// セットしようとしているジョブ
			Job job = ExcelDBController.GetData(i);

			// キャラの種族と同じジョブだったら持たせる
			if (chara.CharaTribe == job.CharaTribe)
			{
				if (i != 0) s.JobList.AddEx(new CharaJobInfo(i, 0, 0));
			}
		}

		// メインジョブ
		if (chara.MainJob != JobLabel.NONE)
		{
			if (chara.MainJobRank > 0)
			{
				// The ranks are applied only when the job was already added by the tribe pass; a
				// main or sub job from another tribe is not added here.
				var job = GetJobInfo(chara.MainJob);
				if (job != null) job.Rank4 = chara.MainJobRank;
			}
		}

		// サブジョブ
		if (chara.SubJob != JobLabel.NONE)
		{
			if (chara.SubJobRank > 0)
			{
				var job = GetJobInfo(chara.SubJob);
				if (job != null) job.Rank4 = chara.SubJobRank;
			}
		}

		// UNIQUEジョブ
		if (chara.UniqueJob != JobLabel.NONE)
		{
			// 常にランクは1
			s.JobList.AddEx(new CharaJobInfo(chara.UniqueJob, 0, 1));
		}

		// スキルフラグの更新
		if (set_flag)
			GlobalParam.I.job.SetJobFlag(this);
	}
	/// <summary>
	/// 持てるジョブの初期化 エネミーバージョン
	/// </summary>
	public void InitializeJob(EnemyLabel enemy_label)
	{
		// 習得ジョブリストを初期化
		s.JobList.Clear();

		// エネミーデータ
		Enemy enemy = ExcelDBController.GetData(enemy_label);
		
		// メインジョブ
		if (enemy.MainJob != JobLabel.NONE)
		{
			// For an enemy the list is exactly its main, sub and unique jobs, in that order, at
			// table ranks, with the unique job at rank 1 and no tribe pass.
			s.JobList.AddEx(new CharaJobInfo(enemy.MainJob, 0, enemy.MainJobRank));
		}

		// サブジョブ
		if (enemy.SubJob != JobLabel.NONE)
			s.JobList.AddEx(new CharaJobInfo(enemy.SubJob, 0, enemy.SubJobRank));

		// UNIQUEジョブ
		if (enemy.UniqueJob != JobLabel.NONE)
			s.JobList.AddEx(new CharaJobInfo(enemy.UniqueJob, 0, 1));
	}
	/// <summary>
	/// プレイヤーのみに使える
	/// 現在装備しているメインジョブを外部データよりリターン
	/// </summary>
	public JobLabel GetMainJob()
	{
		// Returns whatever the slot stores, which may be NONE; CheckEquip treats NONE as a
		// failure.
		return s.JobLabel[(int)eCharaJob.MAIN];
	}
	/// <summary>
	/// プレイヤーのみに使える
	/// 現在装備しているサブジョブを外部データよりリターン
	/// </summary>
	public JobLabel GetSubJob()
	{
		return s.JobLabel[(int)eCharaJob.SUB];
	}
	/// <summary>
	/// 性別ジョブを外部データよりリターン
	/// </summary>
	public JobLabel GetUniqueJob()
	{
		// Only player and enemy characters have a unique job. Any other UType gets NONE, so the
		// unique-job rules never match for them.
		if (s.UType == eUType.PLAYE)
		{
			return ExcelDBController.GetData(s.CLabel).UniqueJob;
		}
		else if (s.UType == eUType.ENEMY)
		{
			return ExcelDBController.GetData(s.ELabel).UniqueJob;
		}
		else
		{
			return JobLabel.NONE;
		}
	}
	/// <summary>
	/// ジョブ情報
	/// </summary>
	public CharaJobInfo GetJobInfo(JobLabel job_label)
	{
		// A linear search that returns the first match; null means the job isn't held, and every
		// caller treats it that way.
		for (int i = 0; i < s.JobList.Count; i++)
		{
			if (s.JobList[i].JobLabel == job_label)
				return s.JobList[i];
		}

		return null;
	}
	/// <summary>
	/// ジョブリストのジョブ一つの表示確認
	/// </summary>
	public bool CheckJobViewRank(JobLabel job_label)
	{
		// For each JobOpen prerequisite, m_JobCheck stores 1 when held at JobViewRank or above, -1
		// when held below it, and 0 when there is none or it isn't held. Only the first two
		// entries decide the result: [1,-1] is visible, [0,0] is visible, and [-1,0] is hidden.
		Job job = ExcelDBController.GetData(job_label);
		if (job.JobLabel == JobLabel.NONE) return false;

		// 条件を全て取る
		for (int i = 0; i < job.JobOpen.Length; i++)
		{
			m_JobCheck[i] = 0;
			if (job.JobOpen[i] != JobLabel.NONE)
			{
				CharaJobInfo data = GetJobInfo(job.JobOpen[i]);
				if (data != null) m_JobCheck[i] = (data.Rank4 < job.JobViewRank[i]) ? -1 : 1;
			}
		}

		if (m_JobCheck[0] == 1 || m_JobCheck[1] == 1) return true;
		if (m_JobCheck[0] == 0 && m_JobCheck[1] == 0) return true;

		return false;
	}
	/// <summary>
	/// ジョブリストの表示確認
	/// </summary>
	public bool CheckJobView(JobLabel job_label)
	{
		Job job = ExcelDBController.GetData(job_label);
		if (job.JobLabel == JobLabel.NONE) return false;


		// 自分の『表示ランク』に達しているかどうか確認
		if (CheckJobViewRank(job_label) == false)
		{
			return false;
		}


		for (int i = 0; i < job.JobOpen.Length; i++)
		{
			// 習得ジョブに無いジョブだったら見なくてOK
			if (job.JobOpen[i] != JobLabel.NONE)
			{
				if (GetJobInfo(job.JobOpen[i]) != null)
				{
					// This recurses down the prerequisite chain, so the prerequisite data has to
					// form no cycle.
					if (CheckJobView(job.JobOpen[i]) == false)
					{
						return false;
					}
				}
			}
		}

		return true;
	}
	/// <summary>
	/// ジョブの習得可能確認
	/// </summary>
	public bool CheckJobOpen(JobLabel job_label)
	{
		// Here a NONE prerequisite counts as 1, while a prerequisite that isn't held stays 0 and
		// does not block. Only a held prerequisite below JobOpenRank in entry 0 or 1 refuses:
		// [1,0] is open, and [1,-1] is not.
		Job job = ExcelDBController.GetData(job_label);
		if (job.JobLabel == JobLabel.NONE) return false;

		// 条件を全て取る
		for (int i = 0; i < job.JobOpen.Length; i++)
		{
			m_JobCheck[i] = 0;
			if (job.JobOpen[i] == JobLabel.NONE)
			{
				m_JobCheck[i] = 1;
			}
			else
			{
				CharaJobInfo data = GetJobInfo(job.JobOpen[i]);
				if (data != null) m_JobCheck[i] = (data.Rank4 < job.JobOpenRank[i]) ? -1 : 1;
			}
		}

		if (m_JobCheck[0] == -1 || m_JobCheck[1] == -1) return false;

		return true;
	}
	/// <summary>
	/// ジョブアクティブになるかどうか
	/// </summary>
	public bool CheckJobActive(JobLabel job_label)
	{
		Job job = ExcelDBController.GetData(job_label);
		if (job.JobLabel == JobLabel.NONE) return false;

		CharaJobInfo data = GetJobInfo(job_label);
		// A held unique job is active whatever its rank; any other job needs to be held with Rank4
		// above 0.
		if (data != null && data.JobLabel == GetUniqueJob()) return true;
		if (data == null || data.Rank4 <= 0) return false;

		// 条件を全て取る
		for (int i = 0; i < job.JobOpen.Length; i++)
		{
			m_JobCheck[i] = 0;
			if (job.JobOpen[i] == JobLabel.NONE)
			{
				m_JobCheck[i] = 1;
			}
			else
			{
				CharaJobInfo infe = GetJobInfo(job.JobOpen[i]);
				// Unlike CheckJobOpen, an unheld prerequisite leaves 0 and blocks here unless both
				// entries are 0. With one prerequisite NONE (1) and the other not held (0), the
				// result is false.
				if (infe != null) m_JobCheck[i] = (infe.Rank4 < job.JobOpenRank[i]) ? -1 : 1;
			}
		}

		if (m_JobCheck[0] == 1 && m_JobCheck[1] == 1) return true;
		if (m_JobCheck[0] == 0 && m_JobCheck[1] == 0) return true;

		return false;
	}
	/// <summary>
	/// ジョブの変更OKかどうか
	/// </summary>
	public bool ChackChangeJob(int change_slot, JobLabel set_label)
	{
		// なしセットだったらスルー
		if (set_label == JobLabel.NONE)
		{
			// サブジョブのみ外せる
			return change_slot == (int)eCharaJob.SUB;
		}

		// ジョブ条件開放されていなかったら終わる
		if (CheckJobOpen(set_label) == false)
		{
			// Neither the rank held nor membership in JobList is checked here, only the open
			// conditions of CheckJobOpen.
			return false;
		}

		// UNIQUEジョブは着脱不可
		if (GetUniqueJob() == set_label) return false;

		// A NONE job may go only into the SUB slot, and the unique job can never be set in either
		// slot.
		return true;
	}
	/// <summary>
	/// ジョブ変更
	/// </summary>
	public void ChangeJob(int change_slot, JobLabel set_label)
	{
		// ジョブ条件開放されていなかったら終わる
		if (set_label == JobLabel.NONE ? change_slot != (int)eCharaJob.SUB : CheckJobOpen(set_label) == false) return;

		// UNIQUEジョブは着脱不可
		if (set_label != JobLabel.NONE && GetUniqueJob() == set_label) return;

		// The same rules as ChackChangeJob are repeated above, so ChangeJob refuses a bad change
		// on its own.
		JobLabel mainjob = GetMainJob();
		JobLabel subjob  = GetSubJob();

		// 付けたいジョブがもう片方のスロットのジョブと同じだったら入れ替え
		if ((change_slot == (int)eCharaJob.MAIN && subjob != JobLabel.NONE && subjob == set_label) ||
			(change_slot == (int)eCharaJob.SUB  && mainjob != JobLabel.NONE && mainjob == set_label))
		{
			// メインとサブを交換
			s.JobLabel[(int)eCharaJob.MAIN] = subjob;
			// Setting a slot to the job already in the other slot swaps the two. With main A and
			// sub B, setting main to B gives main B and sub A.
			s.JobLabel[(int)eCharaJob.SUB]  = mainjob;		
		}
		else
		{
			// change_slot is used directly as an index into s.JobLabel; clearing the sub slot with
			// NONE lands here, because the swap test requires a non-NONE job.
			s.JobLabel[change_slot] = set_label;
		}
	}

	#endregion




	#region 装備されているスキルを使えない装備をしたら
	/// <summary>
	/// Rechecks all four slots with CheckEquip and clears each one that fails, for non-enemies
	/// including any slot that yields null. It then applies the pairing rules between weapon and
	/// shield.
	/// </summary>
	public void EquipCheck()
	{
		bool b_weapon  = CheckEquip(GetEquipDB(eEquipSlot.WEAPON));
		bool b_shield  = CheckEquip(GetEquipDB(eEquipSlot.SHIELD));
		bool b_body    = CheckEquip(GetEquipDB(eEquipSlot.BODY  ));
		bool b_acce    = CheckEquip(GetEquipDB(eEquipSlot.ACCE  ));

		if (b_weapon == false) s.EquipInfo[(int)eEquipSlot.WEAPON].Initialize();
		if (b_shield == false) s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
		if (b_body   == false) s.EquipInfo[(int)eEquipSlot.BODY  ].Initialize();
		if (b_acce   == false) s.EquipInfo[(int)eEquipSlot.ACCE  ].Initialize();

		// These are read after the clearing, so a weapon that was just removed now reads as the
		// fist.
		Equip weapon_db = GetEquipDB(eEquipSlot.WEAPON);
		Equip shield_db = GetEquipDB(eEquipSlot.SHIELD);
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON) ||
			IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID))
		{
			// 武器が双剣ではない武器を装備して盾が他の武器なら防具を消す
			if (weapon_db.DoubleWeapon == false && shield_db != null
				&& shield_db.EquipLabel != EquipLabel.NONE && shield_db.EquipType != EquipTypeLabel.SILD)
			{
				s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
			}

			// 武器が武器が双剣装備で盾が武器の場合盾を消す
			if (weapon_db.DoubleWeapon == true && shield_db != null
				&& shield_db.EquipLabel != EquipLabel.NONE && shield_db.EquipType != EquipTypeLabel.SILD)
			{
				if (shield_db.DoubleWeapon == false)
				{
					s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
				}
			}
		}
		else
		{
			// 盾ではない物を装備していたら強制で装備外す
			if (shield_db != null && shield_db.EquipType != EquipTypeLabel.SILD)
			{
				// Without either dual-wield passive, only a SILD item may stay in the shield slot.
				s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
			}
		}
	}
	#endregion



	#region ノックバックの処理

	/// <summary>
	/// ノックバック中かどうか
	/// </summary>
	public bool IsKnockBackBusy() { return m_IsKnockBackBusy; }

	/// <summary>
	/// ノックバックされないかどうか
	/// </summary>
	public bool KnockBackBlock()
	{
		// Any one of these blocks knockback. OBJECT movers can never be pushed.
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_111_PALADIN_NOKNOCKBACK)) return true;
		if (IsState(StateLabel.BUF_KNOCKBACK_INVALID)) return true;
		// Any positive rune value in this category blocks knockback, which again depends on an
		// up-to-date FuncRuneList.
		if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_KNOCKBACK) > 0) return true;

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)) return true;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)) return true;
		if (GetParam(eCharaParam.MOVE_TYPE, null) == (int)eMoveType.OBJECT) return true;

		return false;
	}

	/// <summary>
	/// ノックバック処理
	/// length が「- 」だと進行方向と反対に進む
	/// </summary>
	public IEnumerator IKnockBack(CharaInfo pAtk, int length)
	{
		// The busy flag is set before any yield, and each exit path below clears it, so
		// IsKnockBackBusy tells callers when the push has finished.
		m_IsKnockBackBusy = true;
		int mx = 0;
		int my = 0;
		eDirect dire = GetLookDirect(pAtk);
		// Facing U gives a push of (0,-1), D gives (0,1), L gives (1,0) and R gives (-1,0). A
		// negative length flips the vector and makes the length positive, so facing L with length
		// -2 gives (-1,0) over 2 tiles.
		if (dire == eDirect.U) { mx =  0; my = -1; }
		if (dire == eDirect.D) { mx =  0; my =  1; }
		if (dire == eDirect.L) { mx =  1; my =  0; }
		if (dire == eDirect.R) { mx = -1; my =  0; }

		if (length < 0)
		{
			mx = -mx;
			my = -my;
			length = -length;
		}


		MapInfo pMapNow = Scene_Battle_Behaviour.R.battle.GetMapData(s.PosX, s.PosY);
		MapInfo pMapNew = null;

		int cx = pMapNow.x;
		int cy = pMapNow.y;
		// Stored in m_LenMoveType because the fall check after the move reads it.
		m_LenMoveType = (eMoveType)GetParam(eCharaParam.MOVE_TYPE, null);
		eCharaSize size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE, null);
		int len = 0;

		// 移動タイプに合わせて探索前に初期化
		InitLenMove(cx, cy, length);

		// 今の位置から一マスずつ見て行って進めない所へ変更
		for (int i = 0; i < length; i++)
		{
			// The walk stops at the first tile that is missing, occupied, fails either move check,
			// or is higher than the starting tile. pMapNew ends as the furthest reachable tile and
			// len as the number of steps: with length 3 and a character on the second tile, len is
			// 1.
			cx = cx + mx;
			cy = cy + my;

			MapInfo mapinfo = Scene_Battle_Behaviour.R.battle.GetMapData(cx, cy);

			// マップがない、キャラがいる
			if (mapinfo == null || mapinfo.GetCharaInfo(true) != null) break;

			// 移動前チェック用に一時的にデータ更新
			mapinfo.CharaHeightTop10	= GetHeightTop(mapinfo, size);
			mapinfo.CharaHeightBottom10 = GetHeightBottom(mapinfo, size);
			mapinfo.CharaMoveFlag		= GetMoveFlag(mapinfo, size);
			mapinfo.CharaNoTop			= GetNoTop(mapinfo, size);

			// Heights are compared against the starting tile rather than the previous one, so a
			// dip followed by a rise back to the start height is still passable.
			if (CheckLenMoveEnable(mapinfo, false) &&
				CheckLenMoveStopCheckSet(mapinfo.x, mapinfo.y, size, m_LenMoveType) &&
				(pMapNow.HeightTop10 < mapinfo.HeightTop10) == false)
			{
				pMapNew = mapinfo;
				len++;
			}
			else
			{
				// ここには行けないから次の次は見ても意味ない
				break;
			}
		}


		// 今は通行出来る場所がない
		if (pMapNew == null)
		{
			// When no tile is reachable, the character neither moves nor takes damage.
			m_IsKnockBackBusy = false;
			yield break;
		}

		// 移動する
		Vector3 nowPos  = Scene_Battle_Behaviour.R.battle.GetMapPosition(this, pMapNow.x, pMapNow.y);
		Vector3 newPos  = Scene_Battle_Behaviour.R.battle.GetMapPosition(this, pMapNew.x, pMapNew.y);

		// y軸と他一緒に更新するため用
		Vector3     movePos = newPos;
		// movePos keeps the starting height, so the model first slides level and then moves
		// vertically in a second phase.
		movePos.y = nowPos.y;


		float now_time = 0;
		// The slide takes 0.05 seconds per tile, so 2 tiles take 0.1 seconds. Each pass yields
		// first, and rate is clamped to 1 so the last frame lands exactly on movePos.
		float max_time = 0.05f * len;
		float rate;
		do
		{
			yield return null;

			// 経過時間を更新する
			now_time += Time.deltaTime;

			//最終的な表示座標の割合を求める
			rate = Mathf.Clamp(now_time / max_time, 0.0f, 1.0f);

			// 現在のY軸を変更しないように高さは変更後にする
			Vector3 pos = Vector3.Lerp(nowPos, movePos, rate);
			Model.SetPosition(pos);
		} while (rate < 1.0f);


		yield return null;

		// y軸をずらして移動した後なら最終的な高さに更新
		if (newPos.y != movePos.y)
		{
			// 最大まで行かなかった場合時間調整用
			max_time = 0.0f;
			while (max_time > 0)
			{
				max_time -= Time.deltaTime;
				yield return null;
			}

			now_time = 0;
			// The vertical phase also takes 0.05 seconds per world unit of height difference, so a
			// drop of 2.0 takes 0.1 seconds.
			max_time = 0.05f * Mathf.Abs(newPos.y - movePos.y);
			do
			{
				yield return null;

				// 経過時間を更新する
				now_time += Time.deltaTime;

				//最終的な表示座標の割合を求める
				rate = Mathf.Clamp(now_time / max_time, 0.0f, 1.0f);

				// 現在のY軸を変更しないように高さは変更後にする
				Vector3 pos = Vector3.Lerp(movePos, newPos, rate);
				Model.SetPosition(pos);
			} while (rate < 1.0f);

			yield return null;
		}

		// バトル場のキャラ位置を動かす
		Scene_Battle_Behaviour.R.battle.RemoveMapChara(pMapNow.x, pMapNow.y);
		Scene_Battle_Behaviour.R.battle.SetMapChara(this, pMapNew.x, pMapNew.y, true);


		// ノックバック後、地面へ落とす処理
		if (m_LenMoveType == eMoveType.FLY ||
			m_LenMoveType == eMoveType.FLOAT_ACTIVE ||
			m_LenMoveType == eMoveType.FLOAT_PASSIVE)
		{
			// Flying and floating movers never take fall damage.
			m_IsKnockBackBusy = false;
			yield break;
		}


		// 水辺は落下しない
		if (pMapNew != null && pMapNew.pMapChip != null && pMapNew.pMapChip.WaterFlag)
		{
			// A tile whose map chip has WaterFlag set also cancels the fall.
			m_IsKnockBackBusy = false;
			yield break;
		}


		// Fall damage applies when the drop from the start tile top to the new tile top is at
		// least JMP10 + 10. It equals (drop - jump) * HP / 100 with integer division, plus
		// GetRange(1,6). For a drop of 40, a jump of 20 and HP 200: 40 is at least 30, so the
		// damage is 20 * 200 / 100 = 40 plus the roll.
		int transjump = GetParam(eCharaParam.JMP10, null);

		// ノックバック後の高さ差が乗り越えられなかったら
		if (pMapNow.HeightTop10 - pMapNew.HeightTop10 >= (transjump + 10))
		{
			// 地面に落下させる
			int height_sa = pMapNow.HeightTop10 - pMapNew.HeightTop10;
			int max_hp = GetParam(eCharaParam.HP, null);
			int fall_damage = ((height_sa - transjump) * max_hp / 100) + RandomTableManager.I.GetRange(1,6);

			// The number is shown before AddHP applies it as a negative change.
			SetDamageView(StateLabel.VIEW_HP_DAMAGE, fall_damage, false, SystemTextLabel.NONE);

			// ダメージを与える
			AddHP(fall_damage * -1);

			// ダメージ演出 ※攻撃演出と同じに....
			DamegeViewTime = DF.DAMAGE_VIEW_TIME;
			// The hit effect uses the character's own facing as its direction.
			DamegeDirect = s.Direct;
			BlockGatsu = true;
		}
		
		m_IsKnockBackBusy = false;
	}
	#endregion



	#region 遠距離攻撃


	/// <summary>
	/// These return the stored lists themselves, so any change a caller makes alters this
	/// character's data.
	/// </summary>
	public List<Vector2Int> GetLenAtkList()	  { return m_LenAtkList;   }
	public List<Vector2Int> GetRangeAtkList() { return m_RangeAtkList; }

	/// <summary>
	/// 遠距離関連の情報を初期化
	/// </summary>
	public void InitLenAtk()
	{
		// Both lists are emptied together; IsLenAtk and IsRangeAtk then scan them linearly for an
		// exact coordinate match.
		m_LenAtkList.Clear();
		m_RangeAtkList.Clear();
	}

	/// <summary>
	/// 遠距離攻撃対象リスト中に入っているか
	/// </summary>
	public bool IsLenAtk(int cx, int cy)
	{
		// 攻撃対象リスト中にいる
		for (int i = 0; i < m_LenAtkList.Count; i++)
		{
			if (m_LenAtkList[i].x == cx && m_LenAtkList[i].y == cy) return true;
		}

		return false;
	}

	/// <summary>
	/// 範囲攻撃対象リスト中に入っているか
	/// </summary>
	public bool IsRangeAtk(int cx, int cy)
	{
		// 攻撃対象リスト中にいる
		for (int i = 0; i < m_RangeAtkList.Count; i++)
		{
			if (m_RangeAtkList[i].x == cx && m_RangeAtkList[i].y == cy) return true;
		}

		return false;
	}

	/// <summary>
	/// 装備品の最短射程距離取得
	/// </summary>
	public int GetLenAtkMin()
	{
		// Goes through GetEquipDB, so an empty weapon slot uses the fist's minimum range.
		return GetEquipDB(eEquipSlot.WEAPON).LenMin;
	}

	/// <summary>
	/// 装備品の最長射程距離取得
	/// 長射程パッシブが乗ってすでに長射程にしたスキルがアクティブスキルボード更新時に入っています
	/// </summary>
	public int GetLenAtkMax()
	{
		// GetLongRange is added to the weapon's LenMax, so LenMax 3 with a bonus of 1 gives a
		// range of 4.
		return GetEquipDB(eEquipSlot.WEAPON).LenMax + GetLongRange();
	}

	#endregion
}
