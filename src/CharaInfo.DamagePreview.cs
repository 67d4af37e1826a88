/*
 * Collects per-character combat helpers for CharaInfo: BP gained from an MP cost, immunity and
 * map-placement checks, counts of same-side characters on the map, weapon-mastery and dual-wield
 * bonuses, element icons, and the DmgTest_ methods that preview whether physical or magic reflect,
 * parry, shield guard, mana barrier or guts will trigger. Most values are built by adding up
 * equipped passive skills (IsPassiveSkillToEquip with GetSkillParamA/B/C), active states (IsState
 * with GetStateParamA), equipment enchants and the active operation, then clamping. Each DmgTest_
 * method first rejects a side that differs from this character's UType, then checks that some
 * source exists and calls DmgTest_IsDamage to confirm a hostile damaging action. It then
 * classifies the action by skill or item and returns -1 for no trigger or a value. Some reflect
 * checks depend on whether the global turn is even or odd, and m_RangeItemList holds item
 * positions shared by the last three methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using lorriMex;
using UnityEngine.U2D;

public partial class CharaInfo
{
    /// <summary>
    /// スキル消費ＭＰの引数より、ＢＰを計算して返す（使用によるＢＰ＋算出用）
    /// </summary>
    public int GetBPParam_Skill(int use_mp)
    {
   
		// スキル【BP大幅アップ】かどうか
        int lv = 0;
        // lv collects a percentage bonus from two sources: the pope passive's param A, plus
        // operation 023's parameter 0 while that operation is globally active. The two add
        // together.
        if(this.IsPassiveSkillToEquip(SkillLabel.SKILL_188_POPE_BPUP))
        {
            lv += this.GetSkillParamA(SkillLabel.SKILL_188_POPE_BPUP);
        }

        if(GlobalParam.I.GetActiveOperation(null) == OperationLabel.OPERATION_023)
        {
            // オペレーション
            lv += GlobalParam.I.GetOperationParam(OperationLabel.OPERATION_023, 0);
        }

		// ＢＰ算出
        int val =  ((use_mp / 4) + 10) * (100 + lv) / 100;

		// ＢＰ最低値
		if(val < 10)
		{
			// The base is a quarter of the MP cost plus 10, scaled by (100 + lv) percent, and
			// integer division truncates at each step. Example: use_mp 40 with lv 0 gives (10 +
			// 10) * 100 / 100 = 20, and with lv 50 it gives 30. The floor also catches negative
			// input: use_mp -100 gives -15, which is raised to 10.
			val = 10;
        }
    
		// ＢＰ上限
		if(val > 50)
		{
			// Example: use_mp 200 gives 60 before scaling, so the result is held to 50. With the
			// floor above, every return value lies in 10..50.
			val = 50;
		}

		return val;
	}

    /// <summary>
    /// 異常状態になることがない状態か
    /// </summary>
    /// <returns></returns>
    public bool IsInvalidAbnormal()
    {
        // Any one of three sources makes the character immune: the BUF_INVALID_ABNORMAL state, the
        // necromancer passive while the dying check holds, or an ENCHANT_INVALID_ABNORMAL enchant
        // above zero. Each check only returns early, so their order does not change the result.
        if (IsState(StateLabel.BUF_INVALID_ABNORMAL))
        {
            return true;
        }

        // The necromancer passive gives immunity only while isDying(false) is true. Otherwise
        // control falls through to the enchant check.
        if (IsPassiveSkillToEquip(SkillLabel.SKILL_365_NECROMANCER_HPLOWALLUP))
        {
            // dying
            if(isDying(false))
            {
                return true;
            }
        }

        if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_ABNORMAL) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// マップ上にキャラが存在
    /// </summary>
    public bool IsMap()
    {
        // A character counts as placed only with non-negative X and Y positions and a battle flag
        // of MAP or DEAD, so a defeated character still on a cell passes. Any other flag returns
        // false.
        if (s.PosX < 0 || s.PosY < 0)
        {
            return false;
        }

        if (s.BattleFlag != eBattleChara.MAP && s.BattleFlag != eBattleChara.DEAD)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// マップ上のキャラ数で、SkillLabelの発動効果を取得（最小値固定）
    /// </summary>
    int GetStageCharaMinNumParam(SkillLabel skill_label)
    {
        // Gives a bonus that shrinks as more same-side characters stand on the map. Param A is the
        // step, and param B is the count at which the bonus reaches zero. Example: mag 5, max 4
        // and one other character gives 5 * 3 = 15, while six others are capped to 4 and give 0. A
        // character not on the map gets 0.
        if(IsMap()==false) { return 0; }

        int num = _GetStageCharaNumParam();

        int mag = GetSkillParamA(skill_label);
        int max = GetSkillParamB(skill_label);

        if (num>max) { num=max; }

        return  mag * (max-num);
    }

    /// <summary>
    /// マップ上のキャラ数で、SkillLabelの発動効果を取得（最大値固定）
    /// </summary>
    int GetStageCharaMaxNumParam(SkillLabel skill_label)
    {
        // Counterpart of the method above; its value grows with the count of others on the map. It
        // returns 0 when this character itself is not on the map.
        if(IsMap()==false) { return 0; }

        int num = _GetStageCharaNumParam();

        int mag = GetSkillParamA(skill_label);
        int max = GetSkillParamB(skill_label);

        // The count is capped at param B, so the top value is mag * max. Example: mag 5, max
        // 4, num 3 gives 15.
        if (num>max) { num=max; }

        return  mag * num;
    }

    /// <summary>
    /// マップ上のキャラ数を返す（自分含まない攻撃側と同じ陣営のみ）
    /// </summary>
    int _GetStageCharaNumParam()
    {
        // Which list is scanned depends only on UType: PLAYE scans BattlePlayerList, and every
        // other type scans EnemyList. ReferenceEquals skips this instance. Each remaining entry
        // counts when its own IsMap holds, so DEAD characters left on a cell are included.
        int num=0;
        if(s.UType == eUType.PLAYE)
        {
            for(int i=0 ;i<GlobalParam.I.BattlePlayerList.Count ;i++)
            {
                if(object.ReferenceEquals(GlobalParam.I.BattlePlayerList[i], this) == false)
                {
                    if(GlobalParam.I.BattlePlayerList[i].IsMap()==true)
                    {
                        num++;
                    }
                }
            }
        }
        else
        {
            for(int i=0 ;i<GlobalParam.I.EnemyList.Count ;i++)
            {
                if(object.ReferenceEquals(GlobalParam.I.EnemyList[i], this) == false)
                {
                    if(GlobalParam.I.EnemyList[i].IsMap()==true)
                    {
                        num++;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// ランク４になっているジョブの数を取得
    /// </summary>
    int GetJobMasuterNum()
    {
        // Only players are counted; any other UType returns 0. A job counts when its Rank4 value
        // reaches or passes DF.JOB_RANK_MAX.
        int num=0;
        if(s.UType == eUType.PLAYE)
        {
            for(int i=0 ;i<s.JobList.Count ;i++)
            {
                if(s.JobList[i].Rank4 >= DF.JOB_RANK_MAX)
                {
                    num++;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// ジョブ種類を取得
    /// </summary>
    JobTypeLabel GetMainJobType()
    {
        // Players get the JobType from their main job's table record. Any other UType returns NONE
        // without a lookup.
        if(s.UType == eUType.PLAYE)
        {
            return ExcelDBController.GetData(GetMainJob()).JobType;
        }
        return JobTypeLabel.NONE;
    }

    /// <summary>
    /// バッドステータス状態か
    /// </summary>
    bool IsBadState()
    {
        // Any one of these five states makes the result true. States not listed here are ignored.
        if (IsState(StateLabel.BAD_SLOW)) { return true; }
        if (IsState(StateLabel.BAD_POISON)) { return true; }
        if (IsState(StateLabel.BAD_SILENCE)) { return true; }
        if (IsState(StateLabel.BAD_PARALYZE)) { return true; }
        if (IsState(StateLabel.BAD_DEAD_COUNT)) { return true; }

        return false;
    }

    /// <summary>
    /// 遠距離の反撃が出来るか
    /// </summary>
    public bool IsCounterLong()
    {
        // ゴリッ合（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN))
        {
            return true;
        }

        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2))
        {
            return true;
        }

        // 武器が弓かボウガン
        if(GetEquipDB(eEquipSlot.WEAPON).RangeType != 1)
        {
            // The two enemy passives above return true before this point, so they allow a
            // long-range counter with any weapon. Everyone else needs a weapon whose RangeType is
            // 1 and also the BUF_COUNTER_LONG state; the weapon alone returns false.
            return false;
        }

        // 一度だけ遠距離反撃出来る状態
        if(IsState(StateLabel.BUF_COUNTER_LONG))
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// 双剣の追加パラメータ(A)
    /// </summary>
    int GetDoubleWeaponParamA(Equip pArmsDB, Equip pSildDB)
    {
        // Both the main-hand and shield-slot records must be dual-wield items. The ninja passive
        // is used if equipped, otherwise the other passive, and their values are never summed. Any
        // other case returns 0. Versions B and C below use the same gate and order but read param
        // B or C.
        if(pArmsDB.DoubleWeapon && pSildDB.DoubleWeapon)
        {
            // 双剣（忍者メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON))
            {
                return this.GetSkillParamA(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON);
            }
            // ラシード短剣双剣化Ⅳ（ラシードパッシブスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID))
            {
                return this.GetSkillParamA(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID);
            }

        }

        return 0;
    }

    /// <summary>
    /// 双剣の追加パラメータ(B)
    /// </summary>
    int GetDoubleWeaponParamB(Equip pArmsDB, Equip pSildDB)
    {
        // Same gate and priority as version A; only the parameter read differs.
        if(pArmsDB.DoubleWeapon && pSildDB.DoubleWeapon)
        {
            // 双剣（忍者メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON))
            {
                return this.GetSkillParamB(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON);
            }
            // ラシード短剣双剣化Ⅳ（ラシードパッシブスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID))
            {
                return this.GetSkillParamB(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID);
            }
        }

        return 0;
    }


    /// <summary>
    /// 双剣の追加パラメータ(C)
    /// </summary>
    int GetDoubleWeaponParamC(Equip pArmsDB, Equip pSildDB)
    {
        if(pArmsDB.DoubleWeapon && pSildDB.DoubleWeapon)
        {
            // 双剣（忍者メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON))
            {
                return this.GetSkillParamC(SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON);
            }
            // ラシード短剣双剣化Ⅳ（ラシードパッシブスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID))
            {
                return this.GetSkillParamC(SkillLabel.SKILL_568_ENEMY_PASSIVERASHID);
            }
        }

        return 0;
    }

    /// <summary>
    /// 武器習得の追加パラメータ
    /// </summary>
    int GetMasteryAddParam(EquipTypeLabel rquip_type)
    {
        // For each weapon type, the matching mastery passive's param A is added only when that
        // passive is equipped, but the weapon-type enchant is added either way. Example: mastery
        // 10 plus enchant 5 gives 15, and enchant 5 alone gives 5. Types with no branch here, such
        // as shields, return 0.
        int ret=0;

        if(rquip_type == EquipTypeLabel.NIFE)
        {
            // 短剣（忍者メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_NIFE);
        }
        else if(rquip_type == EquipTypeLabel.SOWD)
        {
            // 片手剣習得（剣士メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_SOWD);
        }
        else if(rquip_type == EquipTypeLabel.WSWD)
        {
            // 両手剣習得（剣豪メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_WSWD);
        }
        else if(rquip_type == EquipTypeLabel.ROD)
        {
            // ロッド習得（魔術師メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_255_WIZARD_RODMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_255_WIZARD_RODMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_ROD);
        }
        else if(rquip_type == EquipTypeLabel.CLUB)
        {
            // メイス習得（聖職者メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_128_PRIEST_MACEMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_128_PRIEST_MACEMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_CLUB);
        }
        else if(rquip_type == EquipTypeLabel.FIST)
        {
            // グローブ習得（拳闘士メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_156_MONK_GLOVEMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_156_MONK_GLOVEMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_FIST);
        }
        else if(rquip_type == EquipTypeLabel.SPEA)
        {
            // 槍習得（刺客メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_SPEA);
        }
        else if(rquip_type == EquipTypeLabel.BOW)
        {
            // 弓習得（弓兵メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_029_ARCHER_BOWMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_029_ARCHER_BOWMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_BOW);
        }
        else if(rquip_type == EquipTypeLabel.BOWGUN)
        {
            // 射撃習得（銃士メインスキル）
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY))
            {
                ret += this.GetSkillParamA(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY);
            }

            ret+=GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_WEAPON_GUN);
        }

        return ret;
    }

    public bool IsMastery(ItemInfo pInfo)
    {
        // The item's equipment type comes from its equip record. Each weapon type maps to one
        // mastery passive, shields accept either of two passives, heavy body armour accepts one,
        // and every other type returns false. Unlike GetMasteryAddParam, enchants play no part
        // here.
        EquipTypeLabel equip_type = ExcelDBController.GetData(pInfo.equip).EquipType;

        if(equip_type == EquipTypeLabel.NIFE)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_204_NINJA_KNIFEMASTERY);
        }
        else if(equip_type == EquipTypeLabel.SOWD)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY);
        }
        else if(equip_type == EquipTypeLabel.WSWD)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_044_SWORDMAN_TWOSWORDMASTERY);
        }
        else if(equip_type == EquipTypeLabel.ROD)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_255_WIZARD_RODMASTERY);
        }
        else if(equip_type == EquipTypeLabel.CLUB)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_128_PRIEST_MACEMASTERY);
        }
        else if(equip_type == EquipTypeLabel.FIST)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_156_MONK_GLOVEMASTERY);
        }
        else if(equip_type == EquipTypeLabel.SPEA)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_221_MISSIONARY_SPEARMASTERY);
        }
        else if(equip_type == EquipTypeLabel.BOW)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_029_ARCHER_BOWMASTERY);
        }
        else if(equip_type == EquipTypeLabel.BOWGUN)
        {
            return IsPassiveSkillToEquip(SkillLabel.SKILL_077_MUSKETEER_GUNMASTERY);
        }
        else if(equip_type == EquipTypeLabel.SILD)
        {
            // A shield with neither passive falls through to the final false.
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_014_KNIGHT_SHIELDMASTERY))
            {
                return true;
            }

            if(IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS))
            {
                return true;
            }
            

        }
        else if(equip_type == EquipTypeLabel.BODY_HEAVY)
        {
            if(IsPassiveSkillToEquip(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY))
            {
                return true;
            }
        }

        return false;
    }

    

    /// <summary>
    /// 属性アイコンの名称
    /// </summary>
    public string GetElementIconName()
    {
        // The attack's resistance type selects one element row, and that row's icon name is
        // returned. Any type not listed here returns an empty string.
        eCharaParam atk_type = GetAttackRegiType();

        if(atk_type == eCharaParam.REGI_PHYSICS)
        {
            return ExcelDBController.GetData(ElementTypeLabel.PHYSICS).IconName;
        }
        else if(atk_type == eCharaParam.REGI_FIRE)
        {
            return ExcelDBController.GetData(ElementTypeLabel.FIRE).IconName;
        }
        else if(atk_type == eCharaParam.REGI_WATER)
        {
            return ExcelDBController.GetData(ElementTypeLabel.WATER).IconName;
        }
        else if(atk_type == eCharaParam.REGI_WIND)
        {
            return ExcelDBController.GetData(ElementTypeLabel.WIND).IconName;
        }
        else if(atk_type == eCharaParam.REGI_NOT)
        {
           return  ExcelDBController.GetData(ElementTypeLabel.NOTHING).IconName;
        }

        return "";
    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（物理反射が発動するか発動した時の反射ダメージ）戻り(-1:発動しない　0:発動するがダメージは０　1以上:ダメージ)
    /// </summary>
    public int DmgTest_RefPhysice(int damage, eUType utype, SkillLabel skill_label, ItemLabel item_label)
    {
        if(this.s.UType != utype)
        {
            //メッセージが反転する場合があるのでカット
            return -1;
        }

        // Any item use returns -1 here, before any reflect source is checked.
        if(item_label != ItemLabel.NONE) { return -1; }

        // 発動条件の確認
        int busy_val = 0;

        // 物理反射（僧侶メインスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION))
        {
            busy_val++;
        }

        // 物理反射（狼武人）
        if(busy_val == 0 && IsState(StateLabel.BUF_REF_PYH))
        {
            busy_val++;
        }

        // ゴリッ合（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)
            && GlobalParam.I.s.Turn % 2 == 0)
        {
            // These two enemy passives reflect physical damage only on even turns.
            // DmgTest_RefMagic and GetRefMagic use odd turns for the same passives, so the two
            // kinds of reflect alternate.
            busy_val++;
        }
        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)
            && GlobalParam.I.s.Turn % 2 == 0)
        {
            busy_val++;
        }

        // 石像Ⅵ赤銅（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_682_GOLEM_PASSIVE5))
        {
            busy_val++;
        }

        // 反射魔法
        if(busy_val == 0 && GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_PYH) != 0)
        {
            busy_val++;
        }

        // busy_val only records whether at least one reflect source exists. Every check requires
        // busy_val == 0, so it never goes above 1. With no source, the method returns -1 before
        // any skill data is read.
        if(busy_val == 0) { return -1; }

        // 事前テストで物理参照（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            // DmgTest_IsDamage must first confirm a hostile damaging action. It reads the same
            // skill record that the classification below reads again.
            return -1;
        }

        // 物理ダメージか
        SkillTypeLabel damage_type = SkillTypeLabel.NONE;

        // A plain attack (no skill and no item) counts as physical. A skill counts only when its
        // PhysicalRef flag is set. Anything else stays NONE and is rejected at the next check.
        if(skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            damage_type=SkillTypeLabel.PHYSICE;
        }
        if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE && ExcelDBController.GetData(skill_label).PhysicalRef)
        {
            damage_type=SkillTypeLabel.PHYSICE;
        }
        if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            damage_type=ExcelDBController.GetData(item_label).SkillType;
        }

        if(damage_type != SkillTypeLabel.PHYSICE) { return -1; }

        // Zero incoming damage returns -1, not 0. The value 0 is kept for the case where reflect
        // applies but the percentages round down to nothing.
        if(damage==0) { return -1; }
        // 発動条件終了

        int val=0;

        // リフレクト（パッシブ）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION))
        {
            // Each active source adds damage * percent / 100 with integer truncation, and results
            // of 0 or less are dropped, so a negative parameter never lowers the total. Example:
            // damage 250 with the passive at 20 and the state at 10 gives 50 + 25 = 75. Damage 9
            // at 10 gives 0, so the method returns 0.
            int add = damage * this.GetSkillParamA(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION) / 100;
            if(add>0) { val+=add; }
        }

        // リフレクト（狼武人）
        if(IsState(StateLabel.BUF_REF_PYH))
        {
            int add = damage * this.GetStateParamA(StateLabel.BUF_REF_PYH) / 100;
            if(add>0) { val+=add; }
        }

        // ゴリッ合（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)
            && GlobalParam.I.s.Turn % 2 == 0)
        {
            // Unlike the gate, this stage sums every active source, so several can stack. These
            // enemy passives use param B for physical reflect, param C for magic reflect and param
            // A for shield guard.
            int add = damage * this.GetSkillParamB(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) / 100;
            if(add>0) { val+=add; }
        }

        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)
            && GlobalParam.I.s.Turn % 2 == 0)
        {
            int add = damage * this.GetSkillParamB(SkillLabel.SKILL_679_GOLEM_PASSIVE2) / 100;
            if(add>0) { val+=add; }
        }

        // 石像Ⅵ赤銅（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_682_GOLEM_PASSIVE5))
        {
            int add = damage * this.GetSkillParamA(SkillLabel.SKILL_682_GOLEM_PASSIVE5) / 100;
            if(add>0) { val+=add; }
        }

        // 反射魔法
        int ref_param = this.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_PYH);
        // The gate above only needs a non-zero enchant. A negative value passes the gate but adds
        // nothing here, because add is then not positive.
        if(ref_param != 0)    
        {
            int add = damage * ref_param / 100;
            if(add>0) { val+=add; }
        }

        return val;
    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（魔法反射が発動するか発動した時の反射確立）戻り(-1:発動しない　0:発動するがダメージは０　1以上:ダメージ)
    /// </summary>
    public int DmgTest_RefMagic(int damage, eUType utype, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
    {
        if(this.s.UType != utype)
        {
            //メッセージが反転する場合があるのでカット
            return -1;
        }

        if(item_label != ItemLabel.NONE) { return -1; }

        // 発動条件の確認
        int busy_val = 0;

        // 魔法反射（状態）
        if(busy_val == 0 && IsState(StateLabel.BUF_REF_MAG))
        {
            busy_val++;
        }

        // 魔法反射（召喚師メインスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION))
        {
            busy_val++;
        }

        // ゴリッ合（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)
            && GlobalParam.I.s.Turn % 2 == 1)
        {
            busy_val++;
        }
        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)
            && GlobalParam.I.s.Turn % 2 == 1)
        {
            busy_val++;
        }

        // 石像Ⅴ黄玉（敵パッシブスキル）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_683_GOLEM_PASSIVE6))
        {
            busy_val++;
        }

        // 反射魔法
        if(busy_val == 0 && this.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_MAG) > 0)
        {
            busy_val++;
        }

        // Same single-hit gate as the physical version, except that the two enemy passives count
        // only on odd turns and the enchant must be above zero.
        if(busy_val == 0) { return -1; }

        // 事前テストで魔法参照（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            return -1;
        }

        // 魔法ダメージか
        SkillTypeLabel damage_type = SkillTypeLabel.NONE;

        // A plain attack is marked physical here and then fails the magic check below. Only a
        // skill with its MagicRef flag set reaches the rate.
        if(skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            damage_type=SkillTypeLabel.PHYSICE;
        }
        if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE && ExcelDBController.GetData(skill_label).MagicRef)
        {
            damage_type=SkillTypeLabel.MAGIC;
        }
        if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            damage_type=ExcelDBController.GetData(item_label).SkillType;
        }

        if(damage_type != SkillTypeLabel.MAGIC) { return -1; }

        // The damage argument is used only for this zero check. Unlike the physical version, the
        // result is a reflect chance from GetRefMagic, not an amount of damage.
        if(damage==0) { return -1; }
        // 発動条件終了

        return GetRefMagic();
    }

    // 反射確率取得
    public int GetRefMagic()
    {
        // Sums every active source as a percent chance: the state's param A, the summoner
        // passive's param A, param C of the two enemy passives on odd turns, and the other golem
        // passive's param A. The magic reflect enchant is then added without any check. Example:
        // 30 + 50 + 40 = 120 is held to 100, and a negative total becomes 0.
        int ref_magic = 0;

        // リフレクト（状態）
        if(IsState(StateLabel.BUF_REF_MAG))
        {
			ref_magic += this.GetStateParamA(StateLabel.BUF_REF_MAG);
		}

        // リフレクト（召喚師）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION))
        {
			ref_magic += this.GetSkillParamA(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION);
		}

        // ゴリッ合（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN)
            && GlobalParam.I.s.Turn % 2 == 1)
        {
			ref_magic += this.GetSkillParamC(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN);
        }

        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)
            && GlobalParam.I.s.Turn % 2 == 1)
        {
			ref_magic += this.GetSkillParamC(SkillLabel.SKILL_679_GOLEM_PASSIVE2);
        }


        // 石像Ⅴ黄玉（敵パッシブスキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_683_GOLEM_PASSIVE6))
        {
			ref_magic += this.GetSkillParamA(SkillLabel.SKILL_683_GOLEM_PASSIVE6);
		}

        // 反射魔法
        ref_magic += this.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_MAG);

        if(ref_magic > 100)
        {
            ref_magic = 100;
        }

        if(ref_magic < 0)
        {
            ref_magic = 0;
        }

        return ref_magic;
    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（パリィが発動するか）戻り(-1:発動しない 0:発動するが効果範囲外 1～100:発動確立)
    /// </summary>
    public int DmgTest_Parry(eUType utype, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
    {
        if(this.s.UType != utype)
        {
            //メッセージが反転する場合があるのでカット
            return -1;
        }

		// The parry rate comes from GetParam with no target and base_param false. A rate of 0 or
		// less means no parry source, and the method returns -1.
		int param = this.GetParam(eCharaParam.PARRY, null, false);

        if(param <= 0) { return -1; }

        // 事前テストで攻撃チェック（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            return -1;
        }

		// A plain attack goes on to the rate. A skill whose GuardFlag is false returns 0, meaning
		// parry exists but cannot apply. An item returns -1.
		if(skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            // 物理攻撃
        }
        else if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            // スキル攻撃
            if(ExcelDBController.GetData(skill_label).GuardFlag==false)
            {
                return 0;
            }
        }
        else if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            // 状態異常など?
            return -1;
        }

        // Rates above 100 are held to 100; for example, a parry value of 130 returns 100.
        if(param > 100)
        {
            param = 100;
        }

        if(param < 0)
        {
            param = 0;
        }

        return param;
    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（シールドガードが発動するか）戻り(-1:発動しない 0:発動するが効果範囲外 1～100:発動確立)
    /// </summary>
    public int DmgTest_ShieldGrd(CharaInfo pAtk, eUType utype, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
    {
        if(this.s.UType != utype)
        {
            //メッセージが反転する場合があるのでカット
            return -1;
        }

		// Same opening as DmgTest_Parry, but it reads the GRD parameter.
		int param = this.GetParam(eCharaParam.GRD, null, false);

        if(param <= 0) { return -1; }

        // 事前テストで攻撃チェック（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            return -1;
        }

		if(skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            // 物理攻撃
        }
        else if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            // スキル攻撃
            if(ExcelDBController.GetData(skill_label).GuardFlag==false)
            {
                return 0;
            }
        }
        else if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            // 状態異常など?
            return -1;
        }

        // 攻撃側の効果
        if(pAtk.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_GRD) > 0)
        {
            // pAtk is read from this point on, so it must be non-null whenever the earlier checks
            // pass. An attacker enchant of ENCHANT_INVALID_GRD above zero returns 0, and so does
            // this character's DEB_GRD_NG state.
            return 0;
        }

        // シールドガード無効
        if(IsState(StateLabel.DEB_GRD_NG))
        {
            return 0;
        }

        // 盾無視
        if(pAtk.IsPassiveSkillToEquip(SkillLabel.SKILL_206_NINJA_SHIELDPIERCEPASSIVE))
        {
            // Param A of each of the attacker's three passives is added to the guard rate as
            // stored, so the sign of each value decides the direction. The total is clamped
            // afterwards. Example: a rate of 90 plus a param of 20 returns 100.
            param += pAtk.GetSkillParamA(SkillLabel.SKILL_206_NINJA_SHIELDPIERCEPASSIVE);
        }

        // シールド貫通（敵パッシブスキル）
        if(pAtk.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN))
        {
           param += pAtk.GetSkillParamA(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN);
        }

        // 石像Ⅴ巨岩（敵パッシブスキル）
        if(pAtk.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2))
        {
           param += pAtk.GetSkillParamA(SkillLabel.SKILL_679_GOLEM_PASSIVE2);
        }

        if(param > 100)
        {
            param = 100;
        }

        if(param < 0)
        {
            param = 0;
        }

        return param;
    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（マナバリアが発動するか）戻り(-1:発動しない 1:発動する)
    /// </summary>
    public int DmgTest_ManaBarrier(eUType utype, SkillLabel skill_label, ItemLabel item_label)
    {
        if(this.s.UType != utype)
        {
            // Returns 1 when the mana barrier state is set and the action passes DmgTest_IsDamage.
            // There is no rate and no skill or item flag check, and every other case returns -1.
            return -1;
        }

        if(IsState(StateLabel.BUF_MANA_BARRIER)==false)
        {
            return -1;
        }

        // 事前テストで攻撃チェック（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            return -1;
        }

        return 1;   // 発動

    }

    /// <summary>
    /// キャラステータスのダメージの発動テスト（ガッツが発動するか）戻り(-1:発動しない 0:発動するが対象外 / 1～100:効果値)
    /// </summary>
    public int DmgTest_Gats(eUType utype, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
    {
        if(this.s.UType != utype)
        {
            return -1;
        }

        // 発動条件の確認
        int busy_val = 0;

        // ガッツ（司教スキル）
        if(busy_val == 0 && this.IsPassiveSkillToEquip(SkillLabel.SKILL_142_BISHOP_GUTS))
        {
            busy_val++;
        }

		// ガッツ（アクセサリー）
		if(busy_val == 0 && this.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_GUTS_UP) > 0)
		{
			busy_val++;
		}

        // ガッツ（状態異常）
        if(busy_val == 0 && this.IsState(StateLabel.BUF_GUTS))
        {
            busy_val++;
        }

        // 攻め勝つ（オペレーション）
        if(busy_val == 0 && GlobalParam.I.GetActiveOperation(this) == OperationLabel.OPERATION_016
                   &&  OperationGatsu == true)
        {
            busy_val++;
        }

        // ガッツ（不屈の意志）
        if(busy_val == 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT) && IndomitableSpirit)
        {
            busy_val++;
        }

        // As in the reflect tests, busy_val only marks whether some guts source exists. The
        // operation source counts only while operation 016 is active for this character and
        // OperationGatsu is true. The indomitable-spirit passive also needs IndomitableSpirit to
        // be true.
        if(busy_val == 0) { return -1; }

        // 事前テストで攻撃チェック（処理重複に注意）
        if(DmgTest_IsDamage(skill_label, item_label)==false)
        {
            return -1;
        }

        // A skill whose GutsFlag is false returns 0, meaning guts exists but does not apply. Items
        // return -1. Plain attacks and flagged skills go on to the value.
        if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE && ExcelDBController.GetData(skill_label).GutsFlag==false)
        {
            return 0;
        }

        if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            // 状態異常など?
            return -1;
        }


        // The parameterless overload below computes the guts value from the same sources.
        return DmgTest_Gats();
    }

    // キャラステータスのダメージの発動テスト（ガッツが発動するか）戻り(1～100:効果値)
    public int DmgTest_Gats()
    {
        // 発動条件
        int val=0;

        // ガッツ（司教スキル）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_142_BISHOP_GUTS))
        {
            val += GetSkillParamA(SkillLabel.SKILL_142_BISHOP_GUTS);
        }

		// ガッツ（アクセサリー）
		val += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_GUTS_UP);

        // ガッツ（状態異常）
        if(IsState(StateLabel.BUF_GUTS))
        {
            val += GetStateParamA(StateLabel.BUF_GUTS);
        }

        // 攻め勝つ（オペレーション）
        if(GlobalParam.I.GetActiveOperation(this) == OperationLabel.OPERATION_016
                   &&  OperationGatsu == true)
        {
            val += GlobalParam.I.GetOperationParam(OperationLabel.OPERATION_016, 1);
        }

        // ガッツ（不屈の意志）
        if(IsPassiveSkillToEquip(SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT) && IndomitableSpirit)
        {
            val += GetSkillParamA(SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT);
        }

        // Sums every active source without the gate: bishop param A, the enchant, the state's
        // param A, operation 016's parameter 1, and the indomitable-spirit param A. Example: 30 +
        // 20 + 60 = 110 is held to 100, and a negative total becomes 0.
        if(val > 100)
        {
            val = 100;
        }

        if(val < 0)
        {
            val = 0;
        }

        return val;
    }

    // 敵対象のダメージ攻撃か
    bool DmgTest_IsDamage(SkillLabel skill_label, ItemLabel item_label)
    {
        // A plain attack always counts as damaging. A skill qualifies when either of its first two
        // DamageTarget entries is HP or MP and its TargetType is E or ALL; the result then follows
        // its SkillType, so a NONE type still fails. An item qualifies only when its SkillType is
        // PHYSICE. Passing both a skill and an item leaves NONE and returns false.
        SkillTypeLabel atk_type = SkillTypeLabel.NONE;

        if(skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            atk_type = SkillTypeLabel.PHYSICE;
        }
        if(skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            Skill db = ExcelDBController.GetData(skill_label);

            bool damage_type=false;

            // DamageTarget is indexed at 0 and 1, so every skill record read here needs at least
            // two entries.
            if(db.DamageTarget[0] == eDamageTarget.HP)  { damage_type=true; }
            if(db.DamageTarget[0] == eDamageTarget.MP)  { damage_type=true; }
            if(db.DamageTarget[1] == eDamageTarget.HP)  { damage_type=true; }
            if(db.DamageTarget[1] == eDamageTarget.MP)  { damage_type=true; }

            if(damage_type==true)
            {
                if(db.TargetType == eTargetType.E || db.TargetType == eTargetType.ALL)
                {
                    atk_type = db.SkillType;
                }
            }
        }
        if(skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            Item db = ExcelDBController.GetData(item_label);
            if(db.SkillType == SkillTypeLabel.PHYSICE)
            {
                atk_type = db.SkillType;
            }
        }

        if(atk_type == SkillTypeLabel.NONE) { return false; }
        
        return true;
    }

    // 中ボスの場合は不正な判定の可能性あり
    bool IsEnemyAlive(EnemyLabel enemy_label)
    {
        // Returns true at the first EnemyList entry that is non-null, has HpNow above 0 and
        // matches the label. An empty list or no match returns false.
        for(int i=0 ;i<GlobalParam.I.EnemyList.Count ;i++)
        {
            CharaInfo chara = GlobalParam.I.EnemyList[i];

            if(chara != null && chara.s.HpNow > 0 && chara.s.ELabel == enemy_label)
            {
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// プリンセスの対象になり得るか
    /// </summary>
    public bool IsPrincessTarget()
    {
        // Only player characters qualify, and two specific CharaLabel values are excluded. Every
        // other player returns true.
        if(s.UType != eUType.PLAYE)
        {
            return false;
        }

        // ↓マクヴィティは除外
        if(s.CLabel == CharaLabel.CHARA_003)
        {
            return false;
        }
        // ↓ハンスは除外
        if(s.CLabel == CharaLabel.CHARA_004)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 現在の体力(装備情報を反映、現在のＨＰ)
    /// </summary>
    public int GetHpNow(CharaInfo pTarget, bool base_param)
    {
        // 戦闘（ステータス画面、ステータスウインドウの計算）でなければパラメータチェック
        if(SceneBehaviourManager.IsActive() && SceneBehaviourManager.I.GetNowSceneLabel() != eSceneLabel.Battle)
        {
            // Outside the battle scene, while the scene manager is active, the value is recomputed
            // by GetParam from pTarget and base_param. In battle, or when the manager is not
            // active, the stored current HP is returned and both arguments are ignored.
            return GetParam(eCharaParam.HP, pTarget, base_param);
        }

        return s.HpNow;
    }

    /// <summary>
    /// 現在の魔力(装備情報を反映、現在のＭＰ)
    /// </summary>
    public int GetMpNow(CharaInfo pTarget, bool base_param)
    {
        // 戦闘（ステータス画面、ステータスウインドウの計算）でなければパラメータチェック
        if(SceneBehaviourManager.IsActive() && SceneBehaviourManager.I.GetNowSceneLabel() != eSceneLabel.Battle)
        {
            // Same scene rule as GetHpNow, applied to MP.
            return GetParam(eCharaParam.MP, pTarget, base_param);
        }

        return s.MpNow;
    }

    /// <summary>
    /// ランダムアイテムの表示座標リストを取得
    /// </summary>
    public List<Vector2Int> GetRangeItemList()
    {
        // Returns the list object itself, not a copy. Any change a caller makes to it alters the
        // positions that IsRangeItem checks.
        return m_RangeItemList;
    }

    /// <summary>
    /// ランダムアイテムの表示座標リストをクリア
    /// </summary>
    public void InitRangeItem()
    {
		// Empties the shared list in place, so references already handed out by GetRangeItemList
		// see it empty.
		m_RangeItemList.Clear();
    }

    /// <summary>
    /// ランダムアイテムの表示座標リストから指定した場所のアイテムか
    /// </summary>
    public bool IsRangeItem(int cx, int cy)
    {
        // Linear scan for an entry that matches both x and y. An empty list returns false.
        for(int i=0 ;i<m_RangeItemList.Count ;i++)
        {
            if(m_RangeItemList[i].x == cx)
            {
                if(m_RangeItemList[i].y == cy)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
