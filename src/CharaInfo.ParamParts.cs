/*
 * Computes a character's or enemy's stats and battle modifiers. Level-scaled stats come from
 * `_MathParam`, which combines the per-stat init/max lookups with a job multiplier. The positional
 * helpers read this unit's shared state `s` (position, facing, side, battle flag) and the live
 * battle map or side lists. They count surrounding units, find passive bonuses granted by
 * neighbours or allies, and decide on counterattacks. Other members turn a stat value into a text
 * label, refresh HP-threshold flags, and scale values by a percentage bonus.
 */
using UnityEngine;

public partial class CharaInfo
{
	private int _MathParam(int _nowLv, int _maxLv, Chara pCharaDB, Job pJob1DB, Job pJob2DB, eCharaParam _paramType)
	{
		// The multiplier is Leverage from the first job plus LeverageSub from the second, so with
		// both jobs null it is 0 and the stat comes out 0.
		int jobParam = _GetJobParam(pJob1DB, pJob2DB, _paramType);
		int charaInitParam = _GetCharaInitParam(pCharaDB, _paramType);
		int charaMaxParam = _GetCharaMaxParam(pCharaDB, _paramType);

		// Both ends of the range are scaled by the job multiplier before interpolating, and the
		// final `/100` removes that percentage scale. Example: init 10, max 110, multiplier 100,
		// level 50 of 99: initParam 1000, distance 10000, nai_p 49/98 = 0.5, result (1000 + 5000)
		// / 100 = 60.
		int initParam = charaInitParam * jobParam;
		int distance = charaMaxParam * jobParam - charaInitParam * jobParam;
		// Level 1 gives 0 and the max level gives 1, so the stat runs linearly from the init value
		// to the max value; the product is truncated toward zero by the int cast.
		float nai_p = (float)(_nowLv - 1) / (float)(_maxLv - 1);


		// Integer division truncates, so, for example, 6099 becomes 60.
		return (initParam + (int)(distance * nai_p)) / 100;
	}

	/// <summary>
	/// Same interpolation as the Chara overload, but the multiplier, init value and max value all
	/// come from the Enemy record.
	/// </summary>
	private int _MathParam(int _nowLv, int _maxLv, Enemy pEnemyDB, eCharaParam _paramType)
	{
		// For enemies, both the main and the sub leverage are read from the same Enemy record and
		// are added together.
		int jobParam = _GetJobParam(pEnemyDB, _paramType);
		int charaInitParam = _GetCharaInitParam(pEnemyDB, _paramType);
		int charaMaxParam = _GetCharaMaxParam(pEnemyDB, _paramType);

		int initParam = charaInitParam * jobParam;
		int distance = charaMaxParam * jobParam - charaInitParam * jobParam;
		float nai_p = (float)(_nowLv - 1) / (float)(_maxLv - 1);


		return (initParam + (int)(distance * nai_p)) / 100;
	}

	private int _GetCharaInitParam(Chara pCharaDB, eCharaParam _paramType)
	{
		// Covers the nine level-scaled stats; any other parameter logs an error and falls through
		// to 0.
		switch (_paramType)
		{
			case eCharaParam.HP:
				return pCharaDB.InitHP;
			case eCharaParam.MP:
				return pCharaDB.InitMP;
			case eCharaParam.ATK:
				return pCharaDB.InitATK;
			case eCharaParam.DEF:
				return pCharaDB.InitDEF;
			case eCharaParam.MAT:
				return pCharaDB.InitMAT;
			case eCharaParam.MDF:
				return pCharaDB.InitMDF;
			case eCharaParam.HIT:
				return pCharaDB.InitHIT;
			case eCharaParam.AVD:
				return pCharaDB.InitAVD;
			case eCharaParam.SPD:
				return pCharaDB.InitSPD;
			default:
				Debug.LogError("存在しないパラメータです:" + _paramType.ToString());
				break;
		}
		return 0;
	}

	/// <summary>
	/// Enemy counterpart of the init lookup; an unsupported parameter likewise logs and yields 0.
	/// </summary>
	private int _GetCharaInitParam(Enemy pEnemyDB, eCharaParam _paramType)
	{
		switch (_paramType)
		{
			case eCharaParam.HP:
				return pEnemyDB.InitHP;
			case eCharaParam.MP:
				return pEnemyDB.InitMP;
			case eCharaParam.ATK:
				return pEnemyDB.InitATK;
			case eCharaParam.DEF:
				return pEnemyDB.InitDEF;
			case eCharaParam.MAT:
				return pEnemyDB.InitMAT;
			case eCharaParam.MDF:
				return pEnemyDB.InitMDF;
			case eCharaParam.HIT:
				return pEnemyDB.InitHIT;
			case eCharaParam.AVD:
				return pEnemyDB.InitAVD;
			case eCharaParam.SPD:
				return pEnemyDB.InitSPD;
			default:
				Debug.LogError("存在しないパラメータです:" + _paramType.ToString());
				break;
		}
		return 0;
	}

	/// <summary>
	/// The max value is the level-cap end of the interpolation in `_MathParam`.
	/// </summary>
	private int _GetCharaMaxParam(Chara pCharaDB, eCharaParam _paramType)
	{
		switch (_paramType)
		{
			case eCharaParam.HP:
				return pCharaDB.MaxHP;
			case eCharaParam.MP:
				return pCharaDB.MaxMP;
			case eCharaParam.ATK:
				return pCharaDB.MaxATK;
			case eCharaParam.DEF:
				return pCharaDB.MaxDEF;
			case eCharaParam.MAT:
				return pCharaDB.MaxMAT;
			case eCharaParam.MDF:
				return pCharaDB.MaxMDF;
			case eCharaParam.HIT:
				return pCharaDB.MaxHIT;
			case eCharaParam.AVD:
				return pCharaDB.MaxAVD;
			case eCharaParam.SPD:
				return pCharaDB.MaxSPD;
			default:
				Debug.LogError("存在しないパラメータです:" + _paramType.ToString());
				break;
		}
		return 0;
	}

	private int _GetCharaMaxParam(Enemy pEnemyDB, eCharaParam _paramType)
	{
		switch (_paramType)
		{
			case eCharaParam.HP:
				return pEnemyDB.MaxHP;
			case eCharaParam.MP:
				return pEnemyDB.MaxMP;
			case eCharaParam.ATK:
				return pEnemyDB.MaxATK;
			case eCharaParam.DEF:
				return pEnemyDB.MaxDEF;
			case eCharaParam.MAT:
				return pEnemyDB.MaxMAT;
			case eCharaParam.MDF:
				return pEnemyDB.MaxMDF;
			case eCharaParam.HIT:
				return pEnemyDB.MaxHIT;
			case eCharaParam.AVD:
				return pEnemyDB.MaxAVD;
			case eCharaParam.SPD:
				return pEnemyDB.MaxSPD;
			default:
				Debug.LogError("存在しないパラメータです:" + _paramType.ToString());
				break;
		}
		return 0;
	}


	/// <summary>
	/// Either job may be null; a missing job adds nothing, so one job alone still gives a usable
	/// multiplier.
	/// </summary>
	private int _GetJobParam(Job pJob1DB, Job pJob2DB, eCharaParam _paramType)
	{
		int result = 0;

		switch (_paramType)
		{
			case eCharaParam.HP:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageHP;
					if (pJob2DB != null) result += pJob2DB.LeverageSubHP;
				}
				break;
			case eCharaParam.MP:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageMP;
					if (pJob2DB != null) result += pJob2DB.LeverageSubMP;
				}
				break;
			case eCharaParam.ATK:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageATK;
					if (pJob2DB != null) result += pJob2DB.LeverageSubATK;
				}
				break;
			case eCharaParam.DEF:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageDEF;
					if (pJob2DB != null) result += pJob2DB.LeverageSubDEF;
				}
				break;
			case eCharaParam.MAT:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageMAT;
					if (pJob2DB != null) result += pJob2DB.LeverageSubMAT;
				}
				break;
			case eCharaParam.MDF:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageMDF;
					if (pJob2DB != null) result += pJob2DB.LeverageSubMDF;
				}
				break;
			case eCharaParam.HIT:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageHIT;
					if (pJob2DB != null) result += pJob2DB.LeverageSubHIT;
				}
				break;
			case eCharaParam.AVD:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageAVD;
					if (pJob2DB != null) result += pJob2DB.LeverageSubAVD;
				}
				break;
			case eCharaParam.SPD:
				{
					if (pJob1DB != null) result += pJob1DB.LeverageSPD;
					if (pJob2DB != null) result += pJob2DB.LeverageSubSPD;
				}
				break;
			// Movement, jump and MPR parameters have no job leverage and keep the result at 0.
			case eCharaParam.MOV10:
				break;
			case eCharaParam.MOV:
				break;
			case eCharaParam.JMP10:
				break;
			case eCharaParam.JMP:
				break;
			case eCharaParam.MPR:
				break;
			default:
				break;
		}

		return result;
	}

	/// <summary>
	/// Only the nine scaled stats return a sum; every other parameter reaches the final return and
	/// gives 0.
	/// </summary>
	private int _GetJobParam(Enemy pEnemyDB, eCharaParam _paramType)
	{
		int result = 0;
		switch (_paramType)
		{
			case eCharaParam.HP:
				return pEnemyDB.LeverageHP + pEnemyDB.LeverageSubHP;
			case eCharaParam.MP:
				return pEnemyDB.LeverageMP + pEnemyDB.LeverageSubMP;
			case eCharaParam.ATK:
				return pEnemyDB.LeverageATK + pEnemyDB.LeverageSubATK;
			case eCharaParam.DEF:
				return pEnemyDB.LeverageDEF + pEnemyDB.LeverageSubDEF;
			case eCharaParam.MAT:
				return pEnemyDB.LeverageMAT + pEnemyDB.LeverageSubMAT;
			case eCharaParam.MDF:
				return pEnemyDB.LeverageMDF + pEnemyDB.LeverageSubMDF;
			case eCharaParam.HIT:
				return pEnemyDB.LeverageHIT + pEnemyDB.LeverageSubHIT;
			case eCharaParam.AVD:
				return pEnemyDB.LeverageAVD + pEnemyDB.LeverageSubAVD;
			case eCharaParam.SPD:
				return pEnemyDB.LeverageSPD + pEnemyDB.LeverageSubSPD;
			default:
				break;
		}

		return result;
	}

	/// <summary>
	/// 登録メッセージ用の表記
	/// </summary>
	public SystemTextLabel GetRegistStringLabel(eCharaParam param_type)
	{
		// The value is sorted into bands: below 50 WEAK2, 50–99 WEAK1, exactly 100 NORMAL, 101–150
		// STRONG1, 151–200 STRONG2, above 200 STRONG3. Example: 120 gives STRONG1.
		int param = GetParam(param_type);
		if ((param < 50) && (param < 50)) return SystemTextLabel.TXT_NUM_CHILD_WEAK2;
		if ((param < 100) && param >= 50) return SystemTextLabel.TXT_NUM_CHILD_WEAK1;
		if ((param == 100) && param == 100) return SystemTextLabel.TXT_NUM_CHILD_NORMAL;
		if ((param > 100) && param <= 150) return SystemTextLabel.TXT_NUM_CHILD_STRONG1;
		if ((param > 150) && param <= 200) return SystemTextLabel.TXT_NUM_CHILD_STRONG2;
		if ((param > 200) && param > 200) return SystemTextLabel.TXT_NUM_CHILD_STRONG3;

		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// ステータスページ用の表記
	/// </summary>
	public SystemTextLabel GetStateStringLabel(eCharaParam param_type)
	{
		// Uses the same bands as the registration label for values up to 200. Above 200, this
		// status-page version returns STRONG2.
		int param = GetParam(param_type);
		if ((param < 50) && (param < 50)) return SystemTextLabel.TXT_NUM_CHILD_WEAK2;
		if ((param < 100) && param >= 50) return SystemTextLabel.TXT_NUM_CHILD_WEAK1;
		if ((param == 100) && param == 100) return SystemTextLabel.TXT_NUM_CHILD_NORMAL;
		if ((param > 100) && param <= 150) return SystemTextLabel.TXT_NUM_CHILD_STRONG1;
		if ((param > 150) && param <= 200) return SystemTextLabel.TXT_NUM_CHILD_STRONG2;
		if ((param > 200) && param > 200) return SystemTextLabel.TXT_NUM_CHILD_STRONG2;

		return SystemTextLabel.NONE;
	}

	public int GetLongRange()
	{
		// A bonus is returned only when the weapon slot holds a bow or bowgun and skill 078 is
		// equipped as a passive. The bonus is that skill's parameter A; every other case gives 0.
		Equip equip = GetEquipDB(eEquipSlot.WEAPON);
		if (equip.EquipType == EquipTypeLabel.BOW || equip.EquipType == EquipTypeLabel.BOWGUN)
		{
			if (IsPassiveSkillToEquip(SkillLabel.SKILL_078_MUSKETEER_LONGRANGE))
			{
				return GetSkillParamA(SkillLabel.SKILL_078_MUSKETEER_LONGRANGE);
			}
		}

		return 0;
	}

	/// <summary>
	/// 包囲数
	/// </summary>
	public int GetEnemyCharaNum()
	{
		// Off the map, no neighbours are counted.
		if (s.BattleFlag != eBattleChara.MAP) return 0;

		// The footprint comes from the size parameter. A size that matches none of the four shapes
		// checks no cells and returns 0.
		eCharaSize charaSize = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);
		int num = 0;

		// A 1x1 unit checks its four orthogonal neighbours.
		if (charaSize == eCharaSize.S1x1)
		{
			if (CheckEnemyChara(s.PosX + 1, s.PosY)) num++;
			if (CheckEnemyChara(s.PosX - 1, s.PosY)) num++;
			if (CheckEnemyChara(s.PosX, s.PosY + 1)) num++;
			if (CheckEnemyChara(s.PosX, s.PosY - 1)) num++;
		}
		else if (charaSize == eCharaSize.S3x3)
		{
			if (CheckEnemyChara(s.PosX + 2, s.PosY - 1)) num++;
			if (CheckEnemyChara(s.PosX + 2, s.PosY)) num++;
			if (CheckEnemyChara(s.PosX + 2, s.PosY + 1)) num++;

			if (CheckEnemyChara(s.PosX - 2, s.PosY - 1)) num++;
			if (CheckEnemyChara(s.PosX - 2, s.PosY)) num++;
			if (CheckEnemyChara(s.PosX - 2, s.PosY + 1)) num++;

			if (CheckEnemyChara(s.PosX - 1, s.PosY + 2)) num++;
			if (CheckEnemyChara(s.PosX, s.PosY + 2)) num++;
			if (CheckEnemyChara(s.PosX + 1, s.PosY + 2)) num++;

			if (CheckEnemyChara(s.PosX - 1, s.PosY - 2)) num++;
			if (CheckEnemyChara(s.PosX, s.PosY - 2)) num++;
			if (CheckEnemyChara(s.PosX + 1, s.PosY - 2)) num++;
		}
		else if (charaSize == eCharaSize.S3x1)
		{
			// For S3x1 facing up or down, the body spans x-1..x+1. The rows above and below plus
			// the two end cells at x±2 are checked.
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				if (CheckEnemyChara(s.PosX - 1, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY + 1)) num++;

				if (CheckEnemyChara(s.PosX - 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX - 2, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX + 2, s.PosY)) num++;
			}

			// Facing left or right, the same shape is rotated so the body spans y-1..y+1.
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				if (CheckEnemyChara(s.PosX + 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY + 1)) num++;

				if (CheckEnemyChara(s.PosX - 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX - 1, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX - 1, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY - 2)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY + 2)) num++;
			}
		}
		else if (charaSize == eCharaSize.S1x3)
		{
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				if (CheckEnemyChara(s.PosX + 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY + 1)) num++;

				if (CheckEnemyChara(s.PosX - 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX - 1, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX - 1, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY - 2)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY + 2)) num++;
			}

			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				if (CheckEnemyChara(s.PosX - 1, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY + 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY + 1)) num++;

				if (CheckEnemyChara(s.PosX - 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX + 1, s.PosY - 1)) num++;
				if (CheckEnemyChara(s.PosX - 2, s.PosY)) num++;
				if (CheckEnemyChara(s.PosX + 2, s.PosY)) num++;
			}
		}

		// The count is capped at 4, whatever the footprint. Example: a 3x3 unit with 6 matching
		// cells reports 4.
		if (num > 4) num = 4;
		return num;

	}

	/// <summary>
	/// 包囲数（指定位置から） スコープで使用
	/// </summary>
	public int GetPlayerCharaNum(int x, int y, eCharaSize chara_size, eDirect chara_direct)
	{
		if (s.BattleFlag != eBattleChara.MAP) return 0;

		int num = 0;

		if (chara_size == eCharaSize.S1x1)
		{
			if (CheckPlayerChara(x + 1, y)) num++;
			if (CheckPlayerChara(x - 1, y)) num++;
			if (CheckPlayerChara(x, y + 1)) num++;
			if (CheckPlayerChara(x, y - 1)) num++;
		}
		else if (chara_size == eCharaSize.S3x3)
		{
			if (CheckPlayerChara(x + 2, y - 1)) num++;
			if (CheckPlayerChara(x + 2, y)) num++;
			if (CheckPlayerChara(x + 2, y + 1)) num++;

			if (CheckPlayerChara(x - 2, y - 1)) num++;
			if (CheckPlayerChara(x - 2, y)) num++;
			if (CheckPlayerChara(x - 2, y + 1)) num++;

			if (CheckPlayerChara(x - 1, y + 2)) num++;
			if (CheckPlayerChara(x, y + 2)) num++;
			if (CheckPlayerChara(x + 1, y + 2)) num++;

			if (CheckPlayerChara(x - 1, y - 2)) num++;
			if (CheckPlayerChara(x, y - 2)) num++;
			if (CheckPlayerChara(x + 1, y - 2)) num++;
		}
		else if (chara_size == eCharaSize.S3x1)
		{
			if (chara_direct == eDirect.U || chara_direct == eDirect.D)
			{
				if (CheckPlayerChara(x - 1, y + 1)) num++;
				if (CheckPlayerChara(x, y + 1)) num++;
				if (CheckPlayerChara(x + 1, y + 1)) num++;

				if (CheckPlayerChara(x - 1, y - 1)) num++;
				if (CheckPlayerChara(x, y - 1)) num++;
				if (CheckPlayerChara(x + 1, y - 1)) num++;
				if (CheckPlayerChara(x - 2, y)) num++;
				if (CheckPlayerChara(x + 2, y)) num++;
			}

			if (chara_direct == eDirect.L || chara_direct == eDirect.R)
			{
				if (CheckPlayerChara(x + 1, y - 1)) num++;
				if (CheckPlayerChara(x + 1, y)) num++;
				if (CheckPlayerChara(x + 1, y + 1)) num++;

				if (CheckPlayerChara(x - 1, y - 1)) num++;
				if (CheckPlayerChara(x - 1, y)) num++;
				if (CheckPlayerChara(x - 1, y + 1)) num++;
				if (CheckPlayerChara(x, y - 2)) num++;
				if (CheckPlayerChara(x, y + 2)) num++;
			}
		}
		else if (chara_size == eCharaSize.S1x3)
		{
			if (chara_direct == eDirect.U || chara_direct == eDirect.D)
			{
				if (CheckPlayerChara(x + 1, y - 1)) num++;
				if (CheckPlayerChara(x + 1, y)) num++;
				if (CheckPlayerChara(x + 1, y + 1)) num++;

				if (CheckPlayerChara(x - 1, y - 1)) num++;
				if (CheckPlayerChara(x - 1, y)) num++;
				if (CheckPlayerChara(x - 1, y + 1)) num++;
				if (CheckPlayerChara(x, y - 2)) num++;
				if (CheckPlayerChara(x, y + 2)) num++;
			}

			if (chara_direct == eDirect.L || chara_direct == eDirect.R)
			{
				if (CheckPlayerChara(x - 1, y + 1)) num++;
				if (CheckPlayerChara(x, y + 1)) num++;
				if (CheckPlayerChara(x + 1, y + 1)) num++;

				if (CheckPlayerChara(x - 1, y - 1)) num++;
				if (CheckPlayerChara(x, y - 1)) num++;
				if (CheckPlayerChara(x + 1, y - 1)) num++;
				if (CheckPlayerChara(x - 2, y)) num++;
				if (CheckPlayerChara(x + 2, y)) num++;
			}
		}

		if (num > 4) num = 4;
		return num;

	}


	/// <summary>
	/// Units that are off-map (negative coordinates), or whose flag is OFF or DEAD, get no shield
	/// bonus.
	/// </summary>
	private int CheckMdefShield()
	{
		if (s.PosX < 0 || s.PosY < 0) return 0;
		if (s.BattleFlag == eBattleChara.OFF || s.BattleFlag == eBattleChara.DEAD) return 0;

		//対象はサイズ１のみ
		if (GetParam(eCharaParam.CHARA_SIZE) == 1)
		{
			//対象の周囲４マスをチェックする
			int retval = 0;

			// Neighbours are tried in a fixed order (y+1, y-1, x+1, x-1). The first positive value
			// is returned as is; values from several neighbours are not summed.
			retval = CheckMdefShieldOne(s.PosX, s.PosY + 1);
			if (retval > 0) return retval;

			retval = CheckMdefShieldOne(s.PosX, s.PosY - 1);
			if (retval > 0) return retval;

			retval = CheckMdefShieldOne(s.PosX + 1, s.PosY);
			if (retval > 0) return retval;

			retval = CheckMdefShieldOne(s.PosX - 1, s.PosY);
			if (retval > 0) return retval;
		}
		return 0;
	}

	/// <summary>
	/// A cell grants the bonus only if it holds a unit on the same side with skill 502 equipped as
	/// a passive. Negative coordinates return 0 before the map is queried.
	/// </summary>
	private int CheckMdefShieldOne(int px, int py)
	{
		if (px < 0 || py < 0) return 0;
		CharaInfo c = Scene_Battle_Behaviour.R.battle.GetMapChara(px, py);
		if (c == null) return 0;
		if (c.s.UType != s.UType) return 0;
		if (c.IsPassiveSkillToEquip(SkillLabel.SKILL_502_BARTH_MDFSHIELD))
		{
			return c.GetSkillParamA(SkillLabel.SKILL_502_BARTH_MDFSHIELD);
		}
		return 0;
	}

	/// <summary>
	/// Same gating as the shield check, but all eight surrounding cells, diagonals included, are
	/// scanned.
	/// </summary>
	private int CheckMdefUp()
	{
		if (s.PosX < 0 || s.PosY < 0) return 0;
		if (s.BattleFlag == eBattleChara.OFF || s.BattleFlag == eBattleChara.DEAD) return 0;

		//対象はサイズ１のみ
		if (GetParam(eCharaParam.CHARA_SIZE) == 1)
		{
			//対象の周囲８マスをチェックする
			int retval = 0;

			// Scan order is the row above, the left and right cells, then the row below. The first
			// positive value wins and values are not added.
			retval = CheckMdefUpOne(s.PosX - 1, s.PosY + 1);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX, s.PosY + 1);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX + 1, s.PosY + 1);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX - 1, s.PosY);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX + 1, s.PosY);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX - 1, s.PosY - 1);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX, s.PosY - 1);
			if (retval > 0) return retval;

			retval = CheckMdefUpOne(s.PosX + 1, s.PosY - 1);
			if (retval > 0) return retval;
		}
		return 0;
	}

	/// <summary>
	/// A cell qualifies only if it holds a same-side unit with skill 551 equipped as a passive;
	/// that unit's parameter A is the bonus.
	/// </summary>
	private int CheckMdefUpOne(int px, int py)
	{
		if (px < 0 || py < 0) return 0;
		CharaInfo c = Scene_Battle_Behaviour.R.battle.GetMapChara(px, py);
		if (c == null) return 0;
		if (c.s.UType != s.UType) return 0;
		if (c.IsPassiveSkillToEquip(SkillLabel.SKILL_551_CRYSTAL_MDFUP))
		{
			return c.GetSkillParamA(SkillLabel.SKILL_551_CRYSTAL_MDFUP);
		}
		return 0;
	}

	/// <summary>
	/// Only a unit whose tribe equals CAT receives the bonus. The source can be any active, on-map
	/// unit on its own side, this unit included.
	/// </summary>
	private int CheckLoyalPower()
	{
		if (s.PosX < 0 || s.PosY < 0) return 0;
		if (s.BattleFlag == eBattleChara.OFF || s.BattleFlag == eBattleChara.DEAD) return 0;

		//自分がジュノ族の場合のみ
		if (GetParam(eCharaParam.TRIBE) != (int)CharaTribeLabel.CAT) return 0;
		if (s.UType == eUType.PLAYE)
		{
			// Player list order decides which holder's parameter A is used; the first match
			// returns.
			for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
			{
				CharaInfo c = GlobalParam.I.BattlePlayerList[i];
				if (c == null) continue;
				if (c.s.BattleFlag == eBattleChara.OFF || c.s.BattleFlag == eBattleChara.DEAD) continue;
				if (c.s.PosX < 0 || c.s.PosY < 0) continue;
				if (c.IsPassiveSkillToEquip(SkillLabel.SKILL_526_JUNOD_LOYALPOWER))
				{
					return c.GetSkillParamA(SkillLabel.SKILL_526_JUNOD_LOYALPOWER);
				}
			}
		}
		// On the enemy side, units with 0 HP are also skipped. A unit that is neither player nor
		// enemy side gets 0.
		if (s.UType == eUType.ENEMY)
		{
			for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
			{
				CharaInfo c = GlobalParam.I.EnemyList[i];
				if (c == null) continue;
				if (c.s.HpNow == 0) continue;
				if (c.s.BattleFlag == eBattleChara.OFF || c.s.BattleFlag == eBattleChara.DEAD) continue;
				if (c.s.PosX < 0 || c.s.PosY < 0) continue;
				if (c.IsPassiveSkillToEquip(SkillLabel.SKILL_526_JUNOD_LOYALPOWER))
				{
					return c.GetSkillParamA(SkillLabel.SKILL_526_JUNOD_LOYALPOWER);
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Both flags are reset first, so they end up false unless the current condition still holds.
	/// </summary>
	public void AfterGatsu()
	{
		IndomitableSpirit = false;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT))
		{
			// The flag is true while current HP is at least parameter B percent of max HP.
			// Example: max 200 and B 50 give a threshold of 100. The multiplication comes before
			// the division, so the percentage is not truncated to 0 first.
			IndomitableSpirit = (s.HpNow >= GetParam(eCharaParam.HP) * GetSkillParamB(SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT) / 100);
		}
		OperationGatsu = false;
		// Operation 016 applies its own HP percentage in the same way, but only while it is the
		// active operation for this unit.
		if (GlobalParam.I.GetActiveOperation(this) == OperationLabel.OPERATION_016)
		{
			int Param = GlobalParam.I.GetOperationParam(OperationLabel.OPERATION_016);
			OperationGatsu = (s.HpNow >= GetParam(eCharaParam.HP) * Param / 100);
		}
	}

	public void SetBardSkill(SkillLabel label)
	{
		// Only the eleven listed bard songs, 303 through 313, count.
		bool bard = false;
		if (label == SkillLabel.SKILL_303_BARD_RONDO) bard = true;
		if (label == SkillLabel.SKILL_304_BARD_MARCH) bard = true;
		if (label == SkillLabel.SKILL_305_BARD_TOCCATA) bard = true;
		if (label == SkillLabel.SKILL_306_BARD_ELEGY) bard = true;
		if (label == SkillLabel.SKILL_307_BARD_BALLADE) bard = true;
		if (label == SkillLabel.SKILL_308_BARD_NOCTURNE) bard = true;
		if (label == SkillLabel.SKILL_309_BARD_CANTATA) bard = true;
		if (label == SkillLabel.SKILL_310_BARD_LAMENT) bard = true;
		if (label == SkillLabel.SKILL_311_BARD_REQUIEM) bard = true;
		if (label == SkillLabel.SKILL_312_BARD_ORATORIO) bard = true;
		if (label == SkillLabel.SKILL_313_BARD_PASSION) bard = true;

		// Casting one of those songs with skill 298 equipped as a passive applies
		// BUF_PERFECT_ATK_AVD to this unit.
		if (bard && IsPassiveSkillToEquip(SkillLabel.SKILL_298_BARD_MUSIC))
		{
			SetStateParam(StateLabel.BUF_PERFECT_ATK_AVD, 0, eTurnType.FUNC, 1);
		}
	}

	public bool IsRefAtk(CharaInfo pAtk)
	{
		// Disqualifiers are checked first: no HP, Gatsu set, paralysis, or being a totem summon.
		if (s.HpNow <= 0) return false;
		if (Gatsu) return false;
		if (IsState(StateLabel.BAD_PARALYZE)) return false;
		if (GetParam(eCharaParam.SUMMON_TYPE) == (int)eSummonType.TOTEM) return false;
		// A null attacker skips the attacker checks. Otherwise an anti-counter enchant on the
		// attacker, or an attacker on the same side, prevents the counter.
		if (pAtk != null)
		{
			if (pAtk.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_COUNTER) > 0) return false;
			if (pAtk.s.UType == s.UType) return false;
		}

		// Any one of these five sources enables the counter.
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_157_MONK_COUNTER)) return true;
		if (IsState(StateLabel.BUF_COUNTER)) return true;
		if (IsCounterLong()) return true;
		if (IsState(StateLabel.BUF_COUNTER_STANCE)) return true;
		if (IsState(StateLabel.BUF_SHADOW_STANCE)) return true;

		return false;
	}

	public int GetRefAtkParam()
	{
		// Starts from the DF.REF_ATK_PARAM base and adds flat bonuses: monk counter parameter B,
		// two weapon enchant values, Wendel parameter A and the counter-power state. Example: base
		// B with Wendel 10 and no others gives B + 10.
		int result = DF.REF_ATK_PARAM;

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_157_MONK_COUNTER))
		{
			result += GetSkillParamB(SkillLabel.SKILL_157_MONK_COUNTER);
		}
		result += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_CUT_UP);

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_394_WENDEL_NORMALATTACK)) result += GetSkillParamA(SkillLabel.SKILL_394_WENDEL_NORMALATTACK);
		result += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATTACK_POW_UP);

		if (IsState(StateLabel.BUF_COUNTER_POW)) result += GetStateParamA(StateLabel.BUF_COUNTER_POW);

		return result;
	}

	public int GetBPParam(int base_param)
	{
		// Returns 0 until beast power is unlocked; after that, the skill and operation percentages
		// are added.
		if (GlobalParam.I.GetBeastPowerOpen() == false) return 0;
		int down_per = 0;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_188_POPE_BPUP))
		{
			down_per += GetSkillParamA(SkillLabel.SKILL_188_POPE_BPUP);
		}
		if (GlobalParam.I.GetActiveOperation(null) == OperationLabel.OPERATION_023)
		{
			down_per += GlobalParam.I.GetOperationParam(OperationLabel.OPERATION_023);
		}
		// The summed percentage raises the base value. Example: base 50 with a 20 percent bonus
		// gives 50 × 120 / 100 = 60, truncated toward zero.
		return base_param * (100 + down_per) / 100;
	}

	/// <summary>
	/// Unlike `GetBPParam`, this version does not check whether beast power is unlocked.
	/// </summary>
	public int GetBPParam_Damage(int damage)
	{
		int down_per = 0;
		if (IsPassiveSkillToEquip(SkillLabel.SKILL_188_POPE_BPUP))
		{
			down_per += GetSkillParamA(SkillLabel.SKILL_188_POPE_BPUP);
		}
		if (GlobalParam.I.GetActiveOperation(null) == OperationLabel.OPERATION_023)
		{
			down_per += GlobalParam.I.GetOperationParam(OperationLabel.OPERATION_023);
		}

		int max_hp = GetParam(eCharaParam.HP);
		// Damage is capped at max HP before scaling, so overkill earns no more than a full-HP hit.
		if (damage > max_hp) damage = max_hp;
		// The first division truncates before the bonus is applied. Example, if DYING_PAR were
		// 100: damage 30 with a 20 percent bonus gives 30 × 100 / 100 = 30, then 30 × 120 / 100 =
		// 36.
		int result = (damage * DF.DYING_PAR / 100) * (100 + down_per) / 100;
		// The result is clamped to 1..DYING_PAR. Zero or negative damage still yields 1, and a
		// percentage bonus cannot push the result past DYING_PAR.
		if (result < 1) result = 1;
		if (result > DF.DYING_PAR) result = DF.DYING_PAR;
		return result;
	}

}
