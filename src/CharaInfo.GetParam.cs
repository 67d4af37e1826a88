/*
 * Computes one numeric parameter of a player character or enemy on demand, from table rows for its
 * class, jobs, equipment, game mode and active tactic, plus its current states, passive skills,
 * enchantments and battle counters. Each call first resolves the four equipment slots, filling
 * empty ones with the empty record or swapping in a bare-fist loadout when base_param is set, then
 * loads the rows for the unit type and runs the one branch matching the requested eCharaParam.
 * Most combat stats share one shape: a level-based value is scaled by a percentage called basic
 * that starts at 100, flat gear and bonus totals are added after that, and the result is clamped
 * to a per-stat range. Some branches call GetParam again for max HP, max MP, summon type, size or
 * the tenfold movement and jump values, and those inner calls use the default pTarget and
 * base_param. Nothing is cached, so every call rereads the tables and re-evaluates every state,
 * skill and enchantment.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using InControl;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using lorriMex;
using UnityEngine.Rendering.Universal;


public partial class CharaInfo
{
    //キャラのパラメーターを取る
    public int GetParam(eCharaParam type, CharaInfo pTarget = null, bool base_param = false)
    {
        //============================================================
        //
        //	装備、ゲームモードによるベース
        //
        //============================================================

        Equip weapon = GetEquipDB(eEquipSlot.WEAPON);
        // The shield slot can also hold an offhand weapon; the attack-type branches read
        // DoubleWeapon on this record to decide whether its values count as weapon stats, which
        // are multiplied by the dual-wield factor, or as plain armour values, which are not.
        Equip shield = GetEquipDB(eEquipSlot.SHIELD);
        Equip body = GetEquipDB(eEquipSlot.BODY);
        Equip acce = GetEquipDB(eEquipSlot.ACCE);

        // Equipment categories of the main hand and offhand, used for mastery bonuses and for
        // skills and tactics that require a weapon kind. They start as NONE and are read from the
        // resolved records before any branch runs.
        EquipTypeLabel mainEquipType = EquipTypeLabel.NONE;
        EquipTypeLabel subEquipType = EquipTypeLabel.NONE;

        // The map check is taken once per call; several passive skills that depend on the
        // battlefield, such as hate, party level or enemy-count bonuses, only count while it is
        // true.
        bool mapFlg = IsMap();

        // Result accumulator. Each stat branch overwrites or adds to it and the final return hands
        // it back unchanged, so a type that matches no branch yields 0.
        int num = 0;
        // Percentage applied to the level-based value only: 100 leaves it unchanged, and every
        // percent-style state, skill, enchantment or tactic is added here. Example: a level value
        // of 200 with basic at 130 becomes 200 * 130 / 100 = 260 before the flat totals are added.
        int basic = 100;
        // Flat total of gear that is not a weapon (a non-dual shield, body and accessory) for ATK,
        // MAT, HIT, CRI and CDM. It is added after the dual-wield factor, so that factor never
        // scales it.
        int subEquipAdd = 0;
        // Flat bonuses from skills, states, enchantments, counters and some tactics. Every branch
        // adds it after the percentage step, so basic never scales these values.
        int equipAdd = 0;
        // Equipment stat total. In the attack-type branches it first holds only weapon values,
        // then is replaced by the scaled weapon value plus subEquipAdd; in the defensive branches
        // it is the plain sum of all four slots.
        int gearStat = 0;

        // Only the player block below assigns the tactic, so for enemies it stays NONE and none of
        // the operation bonuses further down can apply to them.
        OperationLabel operation = OperationLabel.NONE;

        //基礎ステータス
        if (base_param == true)
        {
            // With base_param the weapon becomes the fist entry held by GlobalParam and the other
            // slots are cleared, so the result describes the character without its gear. States,
            // passive skills, enchant lookups and tactics below are not switched off by this flag;
            // it is only forwarded to the current HP and MP lookups.
            weapon = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.Fist.Label4);
            shield = null;
            body = null;
            acce = null;
        }

        // Empty slots, including an offhand left empty by a two-handed weapon, are filled with the
        // EquipLabel.NONE record, so the field reads below find a record in every slot; gear sums
        // then skip that record by comparing EquipLabel with NONE. The weapon has no such fallback
        // and is read without a null check.
        if (shield == null)
        { //メインが両手武器持ちの時

            shield = ExcelDBController.GetData(EquipLabel.NONE);
        }
        if (body == null)
        {
            body = ExcelDBController.GetData(EquipLabel.NONE);
        }
        if (acce == null)
        {
            acce = ExcelDBController.GetData(EquipLabel.NONE);
        }

        //メインを修正
        //HP-MP-SPD-命中-回避
        //----------------------
        //メイン装備など

        mainEquipType = weapon.EquipType;

        if (shield != null)
        {
            subEquipType = shield.EquipType;
        }

        // The stored game mode index is one lower than the matching GameModeLabel value, so a
        // stored 0 reads the row for label value 1.
        GameMode gameMode = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

        // Game mode adjustments apply to enemies only: gameModeParam is added to basic for HP, MP,
        // ATK, MAT, DEF and MDF, and gameModeParamCri is added only in the CRI branch.
        int gameModeParam = 0;
        int gameModeParamCri = 0;
        if (s.UType == eUType.ENEMY)
        {
            gameModeParam += gameMode.EnemyParam;
            gameModeParamCri += gameMode.CrtAdd;
        }


        // Only one data set is loaded per call: the character row and both job rows for players,
        // the enemy row for enemies. Branches dereference them only inside a matching UType check,
        // so a unit whose UType is neither leaves num untouched.
        Chara pChara = null;

        Enemy pEnemy = null;


        Job pMainJob = null;

        Job pSubJob = null;

        if (s.UType == eUType.PLAYE)
        {
            //キャラの強さを計算
            pChara = ExcelDBController.GetData(s.CLabel);

            //職業
            pMainJob = ExcelDBController.GetData(GetMainJob());

            // The sub job row is only passed to _MathParam; no other branch here reads it.
            pSubJob = ExcelDBController.GetData(GetSubJob());

            //作戦
            operation = SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(this);
        }

        //モンスター補正
        int enemy_boost_param = 0;
        // Percentage added to basic for boosted enemies, used only in the ATK, MAT, HIT and SPD
        // branches.
        if (s.UType == eUType.ENEMY)
        {
            //キャラの強さを計算
            pEnemy = ExcelDBController.GetData(s.ELabel);
            // BoostParam is read at BoostLv - 1, so BoostLv 1 uses the first entry; the BoostLv >
            // 0 test keeps the index from going negative for enemies without a boost level.
            if (s.Boost && (pEnemy.BoostLv > 0))
            {
                enemy_boost_param += gameMode.BoostParam[pEnemy.BoostLv - 1];
            }
        }

        //------------------

        if (type == eCharaParam.HP)
        {

            // Players get the level-based value from the character row and both jobs, enemies from
            // their own row; both are evaluated against DF.MAX_LV inside _MathParam. The same pair
            // of calls starts every stat branch that has a level-based base.
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            // The enemy game mode bonus is a percentage, so it scales the level value but not the
            // flat additions that follow.
            basic += gameModeParam;

            //(装備等の補正)

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_062_HEAVYKNIGHT_HPUP))
            {
                //重鎧の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_062_HEAVYKNIGHT_HPUP);
            }

            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HP_UP);
            // The combined HP and MP enchant category is added in both the HP and MP branches, so
            // one such enchant raises both maxima.
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HPMP_UP);

            // Raise and lower states are both added to basic exactly as stored; the sign of each
            // state's parameter decides whether max HP goes up or down.
            if (IsState(StateLabel.BUF_HP_P_UP))
            {
                //最大HP上昇
                basic += GetStateParamA(StateLabel.BUF_HP_P_UP);
            }
            if (IsState(StateLabel.DEB_HP_P_DW))
            {
                //最大HP低下
                basic += GetStateParamA(StateLabel.DEB_HP_P_DW);
            }

            //作戦
            if (operation == OperationLabel.OPERATION_014)
            {
                //HP＋６
                equipAdd += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_014, 0);
            }

            // Example: level value 500, enemy game mode bonus 20 so basic is 120, flat bonuses 30:
            // 500 * 120 / 100 + 30 = 630. The clamp keeps max HP between 1 and 65535, so heavy
            // lowering states cannot drive it to zero or below.
            num = (num * basic / 100) + equipAdd;
            if (num < 1) num = 1;
            if (num > 65535) num = 65535;
        }

        if (type == eCharaParam.MP)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += gameModeParam;


            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_269_MAGE_MPUP))
            {
                //魔道の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_269_MAGE_MPUP);
            }

            // No state reaches max MP; only the enemy game mode percentage changes basic here,
            // while the mage skill, enchants and the tactic are flat.
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MP_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HPMP_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_012)
            {
                //MP＋３
                equipAdd += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_012, 0);
            }

            // Same shape as HP. Example: level value 120, basic 110, flat bonus 6: 120 * 110 / 100
            // + 6 = 138, clamped to 1..65535.
            num = (num * basic / 100) + equipAdd;
            if (num < 1) num = 1;
            if (num > 65535) num = 65535;
        }

        // Movement is kept in tenths of a square so half-square bonuses fit in integers; MOV
        // divides by ten afterwards. The job or enemy Move value is in whole squares, which is why
        // it is multiplied by 10 here.
        if (type == eCharaParam.MOV10)
        { //10倍

            if (s.UType == eUType.PLAYE)
            {
                num = pMainJob.Move * 10;
            }
            if (s.UType == eUType.ENEMY)
            {
                num = pEnemy.Move * 10;
            }

            //(装備等の補正)
            if (IsState(StateLabel.BUF_MOV_UP))
            {
                //一時的な移動速度上昇
                equipAdd += GetStateParamA(StateLabel.BUF_MOV_UP) * 10;
            }
            // Raise, lower and pending movement states add their parameter times ten, so each
            // stored unit is one whole square; their sign comes from the stored parameter.
            if (IsState(StateLabel.DEB_MOV_DW))
            {
                //一時的な移動速度低下
                equipAdd += GetStateParamA(StateLabel.DEB_MOV_DW) * 10;
            }
            if (IsState(StateLabel.BUF_MOV_UP_N))
            {
                //一時的な移動速度上昇(準備中)
                equipAdd += GetStateParamA(StateLabel.BUF_MOV_UP_N) * 10;
            }
            // Movement skills also store whole squares and are multiplied by ten; the jump branch
            // reads the second parameter of the shared movement and jump skill, while this branch
            // reads the first.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_079_MUSKETEER_MOV1))
            {
                //臨戦態勢
                equipAdd += GetSkillParamA(SkillLabel.SKILL_079_MUSKETEER_MOV1) * 10;
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_223_MISSIONARY_JMPMOV1))
            {
                //奇跡の力
                equipAdd += GetSkillParamA(SkillLabel.SKILL_223_MISSIONARY_JMPMOV1) * 10;
            }

            // The full-HP test compares the current HP lookup against max HP from a recursive call
            // with default arguments. The HP branch makes no further GetParam calls, so the
            // recursion ends there.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_418_PETRA_HIGHTENSION) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                equipAdd += GetSkillParamA(SkillLabel.SKILL_418_PETRA_HIGHTENSION) * 10;
            }

            // Movement enchants are also in whole squares and scaled by ten.
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MOV_UP) * 10;

            //蓄積された時間ボーナス
            if (s.WaitBonusNum > 0)
            {
                // The wait bonus is already in tenths: 5 per stored unit, or 10 under
                // OPERATION_010, capped at 20, which is two squares. Example: WaitBonusNum 3 gives
                // 15 normally, one and a half squares, but 30 capped to 20 with the tactic.
                int wait_bonus_param = 0;

                if (operation == OperationLabel.OPERATION_010)
                { //作戦：コツコツ（蓄積時間ボーナス増加＆蓄積時間ボーナス上限UP）
                    wait_bonus_param += s.WaitBonusNum * 10;
                }
                else
                {
                    wait_bonus_param += s.WaitBonusNum * 5;
                }

                if (wait_bonus_param > 20) wait_bonus_param = 20;
                equipAdd += wait_bonus_param;
            }

            // Nothing in this branch changes basic, so it is still 100 and this is simply num plus
            // the flat total; the floor of 1 keeps at least a tenth of a square before the
            // overrides below.
            num = (num * basic / 100) + equipAdd;
            if (num < 1) num = 1;

            //鈍足状態
            if (IsState(StateLabel.BAD_SLOW))
            {
                // Slow replaces the whole computed value with one square, including bonuses from
                // states and skills. Immobility is checked afterwards, so it still wins over slow.
                num = 1 * 10; //1マス
            }

            //移動不可
            if ((s.UType == eUType.ENEMY) && (s.CharaFlag[(int)eCharaFlag.CAN_MOVE] == 0))
            {
                // This runs after the slow override, so an enemy with its CAN_MOVE flag at 0 ends
                // at 0 even while slowed.
                num = 0;
            }

            //移動不可
            if (GetParam(eCharaParam.SUMMON_TYPE) == (int)eSummonType.BASEMENT)
            {
                // Summons of the BASEMENT type cannot move. The recursive call returns the table
                // value straight away, so it adds no further recursion.
                num = 0;
            }

            // Clamp to 0..90 tenths; a forced 0 survives, and MOV can therefore report at most 9
            // squares.
            if (num < 0) num = 0;

            //最大90
            if (num > 90) num = 90;
        }

        if (type == eCharaParam.MOV)
        {
            // Whole squares by rounding down: 45 tenths gives 4 and 9 tenths gives 0. Every
            // movement adjustment lives in the MOV10 branch, so changes to movement belong there.
            num = Mathf.FloorToInt((float)GetParam(eCharaParam.MOV10) / 10f);
        }

        // Unlike movement, the job or enemy Jump value and every bonus below are used without
        // multiplying by ten, so they are taken as tenths directly; JMP divides by ten later.
        if (type == eCharaParam.JMP10)
        { //10倍

            if (s.UType == eUType.PLAYE)
            {
                num = pMainJob.Jump;
            }
            if (s.UType == eUType.ENEMY)
            {
                num = pEnemy.Jump;
            }

            //(装備等の補正)
            if (IsState(StateLabel.BUF_JMP_UP))
            {
                //一時的なジャンプ力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_JMP_UP);
            }
            if (IsState(StateLabel.DEB_JMP_DW))
            {
                //一時的なジャンプ力低下
                equipAdd += GetStateParamA(StateLabel.DEB_JMP_DW);
            }
            if (IsState(StateLabel.BUF_JMP_UP_N))
            {
                //一時的なジャンプ力上昇(準備中)
                equipAdd += GetStateParamA(StateLabel.BUF_JMP_UP_N);
            }

            // The shared movement and jump skill contributes its second parameter to jump, while
            // movement uses its first.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_223_MISSIONARY_JMPMOV1))
            {
                //奇跡の力
                equipAdd += GetSkillParamB(SkillLabel.SKILL_223_MISSIONARY_JMPMOV1);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_096_YAEGER_JMP2))
            {
                //純真無垢
                equipAdd += GetSkillParamA(SkillLabel.SKILL_096_YAEGER_JMP2);
            }

            // The full-HP skill gives jump its second parameter, under the same recursive max HP
            // comparison as movement.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_418_PETRA_HIGHTENSION) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                equipAdd += GetSkillParamB(SkillLabel.SKILL_418_PETRA_HIGHTENSION);
            }

            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_JMP_UP);

            //蓄積された時間ボーナス
            if (s.WaitBonusNum > 0)
            {
                // Same wait bonus rule as movement: 5 per unit or 10 under OPERATION_010, capped
                // at 20.
                int wait_bonus_param = 0;

                if (operation == OperationLabel.OPERATION_010)
                { //作戦：コツコツ（蓄積時間ボーナス増加＆蓄積時間ボーナス上限UP）
                    wait_bonus_param += s.WaitBonusNum * 10;
                }
                else
                {
                    wait_bonus_param += s.WaitBonusNum * 5;
                }

                if (wait_bonus_param > 20) wait_bonus_param = 20;
                equipAdd += wait_bonus_param;
            }

            // basic is still 100 here, so this adds only the flat total; unlike movement there is
            // no floor of 1 before the overrides.
            num = (num * basic / 100) + equipAdd;

            //鈍足状態
            if (IsState(StateLabel.BAD_SLOW))
            {
                // Slow forces 10 tenths, which JMP turns into 1, and it also replaces a total that
                // would otherwise be negative.
                num = 1 * 10; //0.5マス（ジャンプ力0はジャンプ不可なので1）
            }

            //移動系
            if (GetParam(eCharaParam.SUMMON_TYPE) == (int)eSummonType.BASEMENT)
            {
                // BASEMENT summons get no jump; this runs after slow, so it wins over it.
                num = 0;
            }

            // Clamp to 0..90 tenths, at most 9 through JMP; there is no enemy CAN_MOVE check for
            // jump.
            if (num < 0) num = 0;

            //最大X
            if (num > 90) num = 90;
        }

        if (type == eCharaParam.JMP)
        {
            // Whole jump units by rounding down the tenfold value, e.g. 35 gives 3; all
            // adjustments live in the JMP10 branch.
            num = Mathf.FloorToInt((float)GetParam(eCharaParam.JMP10) / 10f);
        }



        // Physical attack: the level value is scaled by basic, then equipment and flat bonuses are
        // added unscaled.
        if (type == eCharaParam.ATK)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            // ATK is one of the four stats that receive both the enemy game mode percentage and
            // the enemy boost percentage.
            basic += gameModeParam;
            basic += enemy_boost_param;

            // The dual-wield factor is a percentage around 100 built from the main weapon and
            // offhand; it scales only the weapon part of the gear total.
            int weapon_param = 100 + GetDoubleWeaponParamA(weapon, shield);
            // An offhand flagged DoubleWeapon adds to the weapon part and is scaled with the main
            // weapon; any other offhand goes to subEquipAdd unscaled.
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Atk;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon) gearStat += shield.Atk;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon == false) subEquipAdd += shield.Atk;
            if (body.EquipLabel != EquipLabel.NONE) subEquipAdd += body.Atk;
            if (acce.EquipLabel != EquipLabel.NONE) subEquipAdd += acce.Atk;
            // Example: weapon Atk 40 and a dual offhand Atk 20 with a factor change of -30 give 60
            // * 70 / 100 = 42, then body 10 and accessory 5 make 57. This total is added after the
            // percentage step, so basic never scales equipment.
            gearStat = gearStat * weapon_param / 100 + subEquipAdd;

            //(装備等の補正)
            //装備熟練度
            equipAdd += GetMasteryAddParam(mainEquipType);
            // Mastery is requested for both slots; an empty offhand passes the equipment type of
            // the NONE record.
            equipAdd += GetMasteryAddParam(subEquipType);

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_003_FIGHTER_ATKUP))
            {
                //戦士の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_003_FIGHTER_ATKUP);
            }
            // Attack states without the percent marker add flat points to equipAdd; raise and
            // lower states are both added as stored.
            if (IsState(StateLabel.BUF_ATK_UP))
            {
                //一時的な攻撃力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ATK_UP);
            }
            if (IsState(StateLabel.DEB_ATK_DW))
            {
                //一時的な攻撃力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ATK_DW);
            }

            // Percent attack states, including the one-action raise and the power charge, go into
            // basic and only scale the level value.
            if (IsState(StateLabel.ONE_ATK_P_UP))
            {
                //一度攻撃力上昇
                basic += GetStateParamA(StateLabel.ONE_ATK_P_UP);
            }
            if (IsState(StateLabel.BUF_ATK_P_UP))
            {
                //一時的な攻撃力上昇
                basic += GetStateParamA(StateLabel.BUF_ATK_P_UP);
            }
            if (IsState(StateLabel.DEB_ATK_P_DW))
            {
                //一時的な攻撃力低下
                basic += GetStateParamA(StateLabel.DEB_ATK_P_DW);
            }
            if (IsState(StateLabel.BUF_POWER_CHARGE1))
            {
                //パワーチャージ
                basic += GetStateParamA(StateLabel.BUF_POWER_CHARGE1);
            }

            // The all-ability states follow the same split in every combat stat from ATK to SPD:
            // the plain ones add flat points, the percent ones add to basic.
            if (IsState(StateLabel.BUF_ALL_UP))
            {
                //一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {
                //一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {
                //一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {
                //一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
            // Both strong all-ability raises stack if present together, since each is tested
            // separately.
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {
                //全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {
                //全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }


            //敵が状態異常にかかっているとき能力値上昇
            if (IsState(StateLabel.ONE_ATK_P_UP_BAD) && pTarget != null && pTarget.IsBadState())
            {
                // Needs a target: with pTarget null this bonus is skipped, and it applies only
                // while that target reports a bad state.
                basic += GetStateParamA(StateLabel.ONE_ATK_P_UP_BAD);
            }

            //敵のヘイト値が少ないとき能力値上昇
            if (IsState(StateLabel.ONE_ATK_P_UP_HATE_LOW))
            {
                // Both hate-related states are added whenever they are present; no hate comparison
                // is made in this method.
                basic += GetStateParamA(StateLabel.ONE_ATK_P_UP_HATE_LOW);
            }

            //敵のヘイト値が多いとき能力値上昇
            if (IsState(StateLabel.ONE_ATK_P_UP_HATE_HI))
            {

                basic += GetStateParamA(StateLabel.ONE_ATK_P_UP_HATE_HI);
            }

            //対ヒドゥン効果
            if (IsState(StateLabel.ONE_ATK_P_UP_HIDE) && IsState(StateLabel.BUF_HIDE))
            {
                // Applies only while this character also holds the hide state itself.
                basic += GetStateParamA(StateLabel.ONE_ATK_P_UP_HIDE);
            }

            // Applies only while the current HP lookup is at least the recursively computed max
            // HP.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }


            // Enemy count times the skill's percentage, e.g. 3 enemies at 5 give +15. For attack
            // it needs mapFlg; the same skill in the other stats has no map test.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP) && mapFlg)
            {
                //保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            // Integer division of hate plus one by the skill parameter. Example: hate 49 and
            // parameter 10 give 50 / 10 = 5 percent; hate 8 gives 0.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {
                //修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // The level-up skills add their parameter once per mastered job plus one. Example:
                // parameter 3 with 2 mastered jobs gives 3 * 3 = 9 percent.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }

            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }


            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                //強さ
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += (100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP)) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            //ドゥライドのパッシブ能力
            if (s.PassiveDuraid > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_590_ENEMY_PASSIVEDURAID) * s.PassiveDuraid);
            }
            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // Battle counters such as PassiveElementalFire hold how many times an effect was
            // gained; the flat bonus is the skill parameter times the count, e.g. 3 stacks of 4
            // give 12. The fire counter feeds ATK here and HIT with its second parameter.
            if (s.PassiveElementalFire > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_672_ELEMENTAL_PASSIVEFIRE) * s.PassiveElementalFire);
            }
            // The golem counter reads a different parameter per stat: the first for ATK, the
            // second for DEF, the third for MDF and the fourth for SPD.
            if (s.PassiveGolem1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_678_GOLEM_PASSIVE1) * s.PassiveGolem1);
            }

            // CheckLoyalPower is added to basic in every combat stat from ATK to SPD, so it is a
            // percentage of the level value.
            basic += CheckLoyalPower();

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATK_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            // The dying enchants are percentages added to basic, while the ordinary attack and
            // all-ability enchants above are flat; isDying is evaluated with true each time.
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ATK_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_002)
            {
                //全ての能力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_002, 0);
            }
            // A tactic row holds two values and each stat picks one: OPERATION_003 gives column 1
            // to ATK and MAT but column 0 to DEF and MDF, and OPERATION_002 does the reverse.
            if (operation == OperationLabel.OPERATION_003)
            {
                //魔力＋10％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_003, 1);
            }
            // The job-tree tactics need a matching main job tree and raise basic for every combat
            // stat from ATK to SPD.
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            // These weapon-group tactics test only the main hand type, so an offhand of the listed
            // kind does not qualify.
            if (operation == OperationLabel.OPERATION_007 && (mainEquipType == EquipTypeLabel.NIFE || mainEquipType == EquipTypeLabel.SOWD || mainEquipType == EquipTypeLabel.WSWD))
            {
                //熟練のソードファイター
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_007, 0);
            }
            if (operation == OperationLabel.OPERATION_008 && (mainEquipType == EquipTypeLabel.ROD || mainEquipType == EquipTypeLabel.CLUB || mainEquipType == EquipTypeLabel.FIST))
            {
                //熟練のスタースプリング
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_008, 0);
            }
            if (operation == OperationLabel.OPERATION_009 && (mainEquipType == EquipTypeLabel.SPEA || mainEquipType == EquipTypeLabel.BOW || mainEquipType == EquipTypeLabel.BOWGUN))
            {
                //熟練のボウガン
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_009, 0);
            }
            if (operation == OperationLabel.OPERATION_017)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 0);
                // The first column is an HP percentage threshold. Example: max HP 800 and column 0
                // at 25 give 800 * 25 / 100 = 200, so the bonus applies at 200 current HP or less.
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //攻撃力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 1);
                }
            }

            //幻獣モンスター(パーティ)攻撃力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                // OPERATION_025 raises basic for a unit holding the summon state and again for one
                // holding the elemental state; a unit with both gets it twice.
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Example: level value 200, basic 130, gear 57, flat 20: 200 * 130 / 100 + 57 + 20 =
            // 337. The result is kept between 1 and 9999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num <= 1) num = 1;
            if (num > 9999) num = 9999;
        }

        // Magic attack mirrors attack with Mat fields and magic-specific skills and states, and
        // uses the same dual-wield factor.
        if (type == eCharaParam.MAT)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += gameModeParam;
            basic += enemy_boost_param;

            int weapon_param = 100 + GetDoubleWeaponParamA(weapon, shield);
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Mat;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon) gearStat += shield.Mat;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon == false) subEquipAdd += shield.Mat;
            if (body.EquipLabel != EquipLabel.NONE) subEquipAdd += body.Mat;
            if (acce.EquipLabel != EquipLabel.NONE) subEquipAdd += acce.Mat;
            // Same split as attack: main weapon and dual offhand scaled by the factor, other
            // pieces added flat.
            gearStat = gearStat * weapon_param / 100 + subEquipAdd;

            //(装備等の補正)
            //装備熟練度
            equipAdd += GetMasteryAddParam(mainEquipType);
            equipAdd += GetMasteryAddParam(subEquipType);

            // Magic skills and states follow the attack pattern: plain states flat, percent states
            // into basic.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_257_WIZARD_MATUP))
            {
                //魔道士の力
                equipAdd += GetSkillParamA(SkillLabel.SKILL_257_WIZARD_MATUP);
            }
            if (IsState(StateLabel.BUF_MAT_UP))
            {
                //一時的な魔導攻撃力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_MAT_UP);
            }
            if (IsState(StateLabel.DEB_MAT_DW))
            {
                //一時的な魔導攻撃力低下
                equipAdd += GetStateParamA(StateLabel.DEB_MAT_DW);
            }

            if (IsState(StateLabel.BUF_MAT_P_UP))
            {
                //一時的な魔導攻撃力上昇
                basic += GetStateParamA(StateLabel.BUF_MAT_P_UP);
            }
            if (IsState(StateLabel.DEB_MAT_P_DW))
            {
                //一時的な魔導攻撃力低下
                basic += GetStateParamA(StateLabel.DEB_MAT_P_DW);
            }
            // The magic charge adds to basic here; its second form is used by evasion.
            if (IsState(StateLabel.BUF_MAGIC_CHARGE1))
            {
                //マジックチャージ
                basic += GetStateParamA(StateLabel.BUF_MAGIC_CHARGE1);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {
                //一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {
                //一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {
                //一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {
                //一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {
                //全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {
                //全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            //敵が状態異常にかかっているとき能力値上昇
            if (IsState(StateLabel.ONE_MAT_P_UP_BAD) && pTarget != null && pTarget.IsBadState())
            {
                // Needs a non-null pTarget that reports a bad state.
                basic += GetStateParamA(StateLabel.ONE_MAT_P_UP_BAD);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }

            // In magic attack and the remaining stats this skill is not gated by mapFlg.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {
                //保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {
                //修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }

            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }
            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Applies only while IsEnemyAlive reports no living enemy with label
                // ENEMY_DF29_02; the same test is used in every combat stat.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //max100ぽっきり
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            // Percentage from CheckLoyalPower, added after the golem and MP-ratio skills; the
            // order of these additions does not change the sum.
            basic += CheckLoyalPower();

            //ドゥライドのパッシブ能力
            if (s.PassiveDuraid > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_590_ENEMY_PASSIVEDURAID) * s.PassiveDuraid);
            }
            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // The air counter feeds MAT with the first parameter and AVD with the second.
            if (s.PassiveElementalAir > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_674_ELEMENTAL_PASSIVEAIR) * s.PassiveElementalAir);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MAT_UP);
            // The all-ability enchant is flat in every combat stat, while its dying form is a
            // percentage.
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_MAT_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_002)
            {
                //全ての能力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_002, 0);
            }
            // Magic attack takes the same tactic columns as attack.
            if (operation == OperationLabel.OPERATION_003)
            {
                //魔力＋10％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_003, 1);
            }
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            if (operation == OperationLabel.OPERATION_007 && (mainEquipType == EquipTypeLabel.NIFE || mainEquipType == EquipTypeLabel.SOWD || mainEquipType == EquipTypeLabel.WSWD))
            {
                //熟練のソードファイター
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_007, 0);
            }
            if (operation == OperationLabel.OPERATION_008 && (mainEquipType == EquipTypeLabel.ROD || mainEquipType == EquipTypeLabel.CLUB || mainEquipType == EquipTypeLabel.FIST))
            {
                //熟練のスタースプリング
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_008, 0);
            }
            if (operation == OperationLabel.OPERATION_009 && (mainEquipType == EquipTypeLabel.SPEA || mainEquipType == EquipTypeLabel.BOW || mainEquipType == EquipTypeLabel.BOWGUN))
            {
                //熟練のボウガン
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_009, 0);
            }
            if (operation == OperationLabel.OPERATION_017)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 0);
                // Same HP threshold test as attack, reading the tactic's threshold column and
                // adding its second column when met.
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //魔導攻撃力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 1);
                }
            }

            //幻獣モンスター(パーティ)攻撃力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Final magic attack, clamped to 1..9999 like attack.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num <= 1) num = 1;
            if (num > 9999) num = 9999;
        }

        // Physical defense receives the enemy game mode percentage but not the boost percentage.
        if (type == eCharaParam.DEF)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += gameModeParam;

            //(基礎)装備
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Def;
            // All four slots count fully for defense and no dual-wield factor applies, so an
            // offhand weapon's Def adds like any other piece.
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Def;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Def;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Def;

            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_016_KNIGHT_DEFUP))
            {//騎士の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_016_KNIGHT_DEFUP);
            }
            // Needs the offhand to be a SILD-type shield; this skill gives its first parameter to
            // DEF and its second to MDF.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS) && shield.EquipType == EquipTypeLabel.SILD)
            {//盾の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS);
            }

            if (IsState(StateLabel.BUF_DEF_UP))
            {//一時的な防御力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_DEF_UP);
            }
            if (IsState(StateLabel.DEB_DEF_DW))
            {//一時的な防御力低下
                equipAdd += GetStateParamA(StateLabel.DEB_DEF_DW);
            }

            if (IsState(StateLabel.BUF_DEF_P_UP))
            {//一時的な防御力上昇
                basic += GetStateParamA(StateLabel.BUF_DEF_P_UP);
            }
            if (IsState(StateLabel.DEB_DEF_P_DW))
            {//一時的な防御力低下
                basic += GetStateParamA(StateLabel.DEB_DEF_P_DW);
            }
            // The pending defense raise is added the same way as the active one.
            if (IsState(StateLabel.BUF_DEF_P_UP_N))
            { //一時的な防御力上昇(準備中)
                basic += GetStateParamA(StateLabel.BUF_DEF_P_UP_N);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {//一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {//一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            { //一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            { //一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }

            // Enemy count times the skill percentage, with no map test here.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {//保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {//修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }

            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }
            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Same dead-boss condition as in attack.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            // Everything in basic, including the HP-loss skills worth (100 - HP percent) /
            // parameter, only scales the level value. Example: 30% HP left and parameter 7 give 70
            // / 7 = 10 percent.
            basic += CheckLoyalPower();

            // The king counter gives DEF its first parameter and MDF its second, times the stored
            // count.
            if (s.PassiveKing1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_635_KING_PASSIVE1) * s.PassiveKing1);
            }
            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // The water counter gives DEF its first parameter and MDF its second.
            if (s.PassiveElementalWater > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_673_ELEMENTAL_PASSIVEWATER) * s.PassiveElementalWater);
            }
            if (s.PassiveGolem1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_678_GOLEM_PASSIVE1) * s.PassiveGolem1);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DEF_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_DEF_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);


            //作戦
            if (operation == OperationLabel.OPERATION_002)
            {
                //全ての能力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_002, 1);
            }
            // For defense OPERATION_003 reads column 0, and OPERATION_002 above reads column 1.
            if (operation == OperationLabel.OPERATION_003)
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_003, 0);
            }
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            // DEF, MDF and AVD use OPERATION_018 for the low-HP bonus; ATK, MAT and HIT use
            // OPERATION_017.
            if (operation == OperationLabel.OPERATION_018)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 0);
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //防御力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 1);
                }
            }

            //幻獣モンスター(パーティ)防御力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Example: level value 150, basic 110, gear 40, flat 10: 150 * 110 / 100 + 40 + 10 =
            // 215, clamped to 1..9999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num <= 1) num = 1;
            if (num > 9999) num = 9999;
        }

        // Magic defense mirrors defense with Mdf fields, plus two extra flat bonuses from
        // CheckMdefShield and CheckMdefUp.
        if (type == eCharaParam.MDF)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += gameModeParam;

            //(基礎)装備
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Mdf;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Mdf;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Mdf;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Mdf;

            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_130_PRIEST_MDFUP))
            {//僧侶の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_130_PRIEST_MDFUP);
            }
            // The shield skill's second parameter goes to magic defense, again only with a SILD
            // offhand.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS) && shield.EquipType == EquipTypeLabel.SILD)
            {//盾の心得
                equipAdd += GetSkillParamB(SkillLabel.SKILL_406_SIEGRID_SHIELDARTS);
            }

            if (IsState(StateLabel.BUF_MDF_UP))
            {//一時的な魔導防御力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_MDF_UP);
            }
            if (IsState(StateLabel.DEB_MDF_DW))
            {//一時的な魔導防御力低下
                equipAdd += GetStateParamA(StateLabel.DEB_MDF_DW);
            }

            if (IsState(StateLabel.BUF_MDF_P_UP))
            {//一時的な魔導防御力上昇
                basic += GetStateParamA(StateLabel.BUF_MDF_P_UP);
            }
            if (IsState(StateLabel.DEB_MDF_P_DW))
            {//一時的な魔導防御力低下
                basic += GetStateParamA(StateLabel.DEB_MDF_P_DW);
            }
            // The pending magic defense lowering is added to basic like the active one.
            if (IsState(StateLabel.DEB_MDF_P_DW_N))
            { //一時的な魔防力低下(準備中)
                basic += GetStateParamA(StateLabel.DEB_MDF_P_DW_N);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {//一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {//一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {//一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }

            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }


            // Same unconditioned enemy-count bonus as in defense.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {//保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {//修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }



            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }

            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Same dead-boss condition as in attack.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            //ガードナイトのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_502_BARTH_MDFSHIELD))
            {
                // This guard skill gives a flat bonus to magic defense only.
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_502_BARTH_MDFSHIELD));
            }

            //魔法防御力アップスキル
            equipAdd += CheckMdefShield();

            //魔法防御力アップスキル
            equipAdd += CheckMdefUp();

            // The MP-ratio skill gives 100 * current MP / max MP / parameter, evaluated left to
            // right. Example: 50 of 200 MP with parameter 5 gives 25 / 5 = 5 percent.
            basic += CheckLoyalPower();

            if (s.PassiveKing1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_635_KING_PASSIVE1) * s.PassiveKing1);
            }
            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamA(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            if (s.PassiveElementalWater > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_673_ELEMENTAL_PASSIVEWATER) * s.PassiveElementalWater);
            }

            // Third golem parameter for magic defense.
            if (s.PassiveGolem1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamC(SkillLabel.SKILL_678_GOLEM_PASSIVE1) * s.PassiveGolem1);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MDF_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            // Dying enchants raise basic, as in the other stats.
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_MDF_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_002)
            {
                //全ての能力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_002, 1);
            }
            if (operation == OperationLabel.OPERATION_003)
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_003, 0);
            }
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            if (operation == OperationLabel.OPERATION_018)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 0);
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //魔導防御力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 1);
                }
            }

            //幻獣モンスター(パーティ)防御力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Final magic defense, clamped to 1..9999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num <= 1) num = 1;
            if (num > 9999) num = 9999;
        }

        // Accuracy gets the enemy boost but no game mode percentage, and uses the B variant of the
        // dual-wield factor. A low-HP state adds its parameter minus the target's HP percent when
        // pTarget is set: parameter 50 against a target at 30% gives +20, against one at full HP
        // -50.
        if (type == eCharaParam.HIT)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += enemy_boost_param;

            // Accuracy uses the B variant of the dual-wield factor, while attack and magic use A
            // and critical values use C.
            int weapon_param = 100 + GetDoubleWeaponParamB(weapon, shield);
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Hit;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon) gearStat += shield.Hit;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon == false) subEquipAdd += shield.Hit;
            if (body.EquipLabel != EquipLabel.NONE) subEquipAdd += body.Hit;
            if (acce.EquipLabel != EquipLabel.NONE) subEquipAdd += acce.Hit;
            gearStat = gearStat * weapon_param / 100 + subEquipAdd;

            //(装備等の補正)

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_454_NISRIIN_SPEARARTS) && mainEquipType == EquipTypeLabel.SPEA)
            {//槍の心得
                // The spear skill needs a SPEA main weapon and gives its first parameter to HIT,
                // its second to AVD.
                equipAdd += GetSkillParamA(SkillLabel.SKILL_454_NISRIIN_SPEARARTS);
            }
            // The mace skill needs a CLUB main weapon and gives its first parameter to HIT, its
            // second to SPD.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_514_SABER_MACEARTS) && mainEquipType == EquipTypeLabel.CLUB)
            {//メイスの心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_514_SABER_MACEARTS);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_031_ARCHER_HITUP))
            {//弓兵の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_031_ARCHER_HITUP);
            }
            if (IsState(StateLabel.BUF_HIT_UP))
            {//一時的な命中力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_HIT_UP);
            }
            if (IsState(StateLabel.DEB_HIT_DW))
            {//一時的な命中力低下
                equipAdd += GetStateParamA(StateLabel.DEB_HIT_DW);
            }
            if (IsState(StateLabel.BUF_HIT_P_UP))
            { //一時的な命中力上昇
                basic += GetStateParamA(StateLabel.BUF_HIT_P_UP);
            }
            if (IsState(StateLabel.DEB_HIT_P_DW))
            { //一時的な命中力低下
                basic += GetStateParamA(StateLabel.DEB_HIT_P_DW);
            }

            // One-action raise and lower states are percentages added to basic.
            if (IsState(StateLabel.ONE_HIT_P_UP))
            { //一度行動命中力上昇
                basic += GetStateParamA(StateLabel.ONE_HIT_P_UP);
            }
            if (IsState(StateLabel.ONE_HIT_P_DW))
            { //一度行動命中力低下
                basic += GetStateParamA(StateLabel.ONE_HIT_P_DW);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {//一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {//一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {//一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
           
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            //敵HPが低いとき能力値上昇
            if (IsState(StateLabel.ONE_HIT_P_UP_HP_LOW) && pTarget != null)
                basic += GetStateParamA(StateLabel.ONE_HIT_P_UP_HP_LOW) - pTarget.s.HpNow * 100 / pTarget.GetParam(eCharaParam.HP);

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }


            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {//保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {//修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }


            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }

            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Same dead-boss condition as in attack.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            // Loyal power is a percentage here as in the other combat stats.
            basic += CheckLoyalPower();

            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // Fire counter, second parameter for accuracy.
            if (s.PassiveElementalFire > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_672_ELEMENTAL_PASSIVEFIRE) * s.PassiveElementalFire);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HIT_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_HIT_UP);
            // Dying enchants raise basic, as in the other stats.
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);


            //作戦
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            if (operation == OperationLabel.OPERATION_017)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 0);
                // Same HP threshold test with OPERATION_017 as attack and magic attack.
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //命中力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_017, 1);
                }
            }

            //幻獣モンスター(パーティ)命中力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Accuracy may reach 0, unlike the attack stats, and is capped at 999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num < 0) num = 0;
            if (num > 999) num = 999;
        }

        // Evasion gets neither the game mode percentage nor the enemy boost; all four slots count
        // fully with no dual-wield factor.
        if (type == eCharaParam.AVD)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }

            //(基礎)装備
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Avd;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Avd;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Avd;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Avd;

            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_454_NISRIIN_SPEARARTS) && mainEquipType == EquipTypeLabel.SPEA)
            {//槍の心得
                // Second parameter of the spear skill, with the same SPEA main weapon requirement.
                equipAdd += GetSkillParamB(SkillLabel.SKILL_454_NISRIIN_SPEARARTS);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_158_MONK_AVDUP))
            {//格闘家の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_158_MONK_AVDUP);
            }
            if (IsState(StateLabel.BUF_AVD_UP))
            {//一時的な回避力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_AVD_UP);
            }
            if (IsState(StateLabel.DEB_AVD_DW))
            {//一時的な回避力低下
                equipAdd += GetStateParamA(StateLabel.DEB_AVD_DW);
            }

            if (IsState(StateLabel.BUF_AVD_P_UP))
            {
                //一時的な回避力上昇
                basic += GetStateParamA(StateLabel.BUF_AVD_P_UP);
            }
            if (IsState(StateLabel.DEB_AVD_P_DW))
            {
                //一時的な回避力低下
                basic += GetStateParamA(StateLabel.DEB_AVD_P_DW);
            }
            if (IsState(StateLabel.BUF_AVD_P_UP_N))
            {
                //一時的な回避力上昇(準備中)
                basic += GetStateParamA(StateLabel.BUF_AVD_P_UP_N);
            }
            if (IsState(StateLabel.DEB_AVD_P_DW_N))
            {
                //一時的な回避下降(準備中)
                basic += GetStateParamA(StateLabel.DEB_AVD_P_DW_N);
            }
            // The second forms of the power and magic charges raise evasion as percentages.
            if (IsState(StateLabel.BUF_POWER_CHARGE2))
            {
                //パワーチャージ
                basic += GetStateParamA(StateLabel.BUF_POWER_CHARGE2);
            }
            if (IsState(StateLabel.BUF_MAGIC_CHARGE2))
            {
                //マジックチャージ
                basic += GetStateParamA(StateLabel.BUF_MAGIC_CHARGE2);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {//一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {//一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {//一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            //近距離の際、基礎回避力上昇
            if (pTarget != null && IsState(StateLabel.BUF_AVD_P_UP_S_RANGE))
            {
                // The range check reads the target's main weapon: anything other than a bow or
                // bowgun counts as close range, so only one of these two states can apply to a
                // given target.
                Equip pWeapon = pTarget.GetEquipDB(eEquipSlot.WEAPON);
                if (pWeapon.EquipType != EquipTypeLabel.BOW && pWeapon.EquipType != EquipTypeLabel.BOWGUN)
                    basic += GetStateParamA(StateLabel.BUF_AVD_P_UP_S_RANGE);
            }

            //遠距離の際、基礎回避力上昇
            if (pTarget != null && IsState(StateLabel.BUF_AVD_P_UP_L_RANGE))
            {
                Equip pWeapon = pTarget.GetEquipDB(eEquipSlot.WEAPON);
                // Bow or bowgun counts as long range for this state.
                if (pWeapon.EquipType == EquipTypeLabel.BOW || pWeapon.EquipType == EquipTypeLabel.BOWGUN)
                    basic += GetStateParamA(StateLabel.BUF_AVD_P_UP_L_RANGE);
            }


            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {//保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {//修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }


            // Applies only while isDying(true) holds; the first parameter goes to evasion and the
            // second to speed.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_222_MISSIONARY_CRISISAVOID) && isDying(true))
            {//想定外の構え
                basic += GetSkillParamA(SkillLabel.SKILL_222_MISSIONARY_CRISISAVOID);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }


            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }

            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Same dead-boss condition as in attack.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            // Loyal power added to evasion's basic.
            basic += CheckLoyalPower();


            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // Air counter, second parameter for evasion.
            if (s.PassiveElementalAir > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_674_ELEMENTAL_PASSIVEAIR) * s.PassiveElementalAir);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_AVD_UP);
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_AVD_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);


            //作戦
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }
            if (operation == OperationLabel.OPERATION_018)
            {
                //HP２５％以下で値上昇
                int temp = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 0);
                // Same HP threshold test with OPERATION_018 as defense.
                if (GetHpNow(pTarget, base_param) <= (GetParam(eCharaParam.HP) * temp / 100))
                {
                    //回避力＋２５％
                    basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_018, 1);
                }
            }

            //幻獣モンスター(パーティ)回避力＋２０％
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            // Evasion may be 0 and is capped at 999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num < 0) num = 0;
            if (num > 999) num = 999;
        }

        // Speed gets the enemy boost but no game mode percentage; all four slots count fully.
        if (type == eCharaParam.SPD)
        {
            if (s.UType == eUType.PLAYE)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pChara, pMainJob, pSubJob, type);
            }
            if (s.UType == eUType.ENEMY)
            {
                num = _MathParam(s.Lv, DF.MAX_LV, pEnemy, type);
            }
            basic += enemy_boost_param;

            //(基礎)装備
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Spd;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Spd;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Spd;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Spd;

            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_514_SABER_MACEARTS) && mainEquipType == EquipTypeLabel.CLUB)
            {//メイスの心得
                equipAdd += GetSkillParamB(SkillLabel.SKILL_514_SABER_MACEARTS);
            }

            // Needs body armour of type BODY_HEAVY; a flat bonus to speed.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY) && body.EquipType == EquipTypeLabel.BODY_HEAVY)
            {
                //重鎧の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_060_HEAVYKNIGHT_ARMORMASTERY);
            }
            // Flat speed skill with no equipment condition.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_333_CLOCKER_SPDUP))
            {//クロッカーの戦闘術ー加速ー
                equipAdd += GetSkillParamA(SkillLabel.SKILL_333_CLOCKER_SPDUP);
            }

            if (IsState(StateLabel.BUF_SPD_UP))
            {//一時的なSPD上昇
                equipAdd += GetStateParamA(StateLabel.BUF_SPD_UP);
            }
            if (IsState(StateLabel.DEB_SPD_DW))
            {//一時的なSPD低下
                equipAdd += GetStateParamA(StateLabel.DEB_SPD_DW);
            }

            if (IsState(StateLabel.BUF_SPD_P_UP))
            {
                //一時的なSPD上昇
                basic += GetStateParamA(StateLabel.BUF_SPD_P_UP);
            }
            if (IsState(StateLabel.DEB_SPD_P_DW))
            {
                //一時的なSPD低下
                basic += GetStateParamA(StateLabel.DEB_SPD_P_DW);
            }
            // The pending speed lowering is added to basic like the active one.
            if (IsState(StateLabel.DEB_SPD_P_DW_N))
            { //一時的なSPD低下(準備中)
                basic += GetStateParamA(StateLabel.DEB_SPD_P_DW_N);
            }

            if (IsState(StateLabel.BUF_ALL_UP))
            {//一時的な全能力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_ALL_UP);
            }
            if (IsState(StateLabel.DEB_ALL_DW))
            {//一時的な全能力低下
                equipAdd += GetStateParamA(StateLabel.DEB_ALL_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP))
            {//一時的な全能力上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP);
            }
            if (IsState(StateLabel.DEB_ALL_P_DW))
            {//一時的な全能力低下
                basic += GetStateParamA(StateLabel.DEB_ALL_P_DW);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER);
            }
            if (IsState(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2))
            {//全能力大幅上昇
                basic += GetStateParamA(StateLabel.BUF_ALL_P_UP_INSTANTPOWER2);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP) &&
                GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                //参照IDをもつキャラ取得し、HPが満タンだったら
                basic += GetSkillParamA(SkillLabel.SKILL_113_PALADIN_HPMAXALLUP);
            }


            if (IsPassiveSkillToEquip(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP))
            {//保護憲章
                basic += GetEnemyCharaNum() * GetSkillParamA(SkillLabel.SKILL_112_PALADIN_AROUNDALLUP);
            }
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_172_DARKMONK_HATEALLUP) && mapFlg)
            {//修羅の如き

                basic += (s.Hate + 1) / GetSkillParamA(SkillLabel.SKILL_172_DARKMONK_HATEALLUP);
            }


            // Second parameter of the crisis skill while dying.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_222_MISSIONARY_CRISISAVOID) && isDying(true))
            {//想定外の構え
                basic += GetSkillParamB(SkillLabel.SKILL_222_MISSIONARY_CRISISAVOID);
            }

            //レスポンス
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_382_FELIX_RESPONSE) && mapFlg)
            {
                //パーティ内で最低レベルのキャラとレベル差を指定して受け取る
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_382_FELIX_RESPONSE);
            }

            //ヘイトロース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_442_SHAYMAA_HATINGLOSE);
            }

            //バイダース
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS) && mapFlg)
            {
                //策士相手に強くなる
                basic += GetStageCharaMinNumParam(SkillLabel.SKILL_585_ENEMY_PASSIVEBAIDAS);
            }

            //ゲッスの軍略
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE) && mapFlg)
            {
                //軍人相手に強くなる
                basic += GetStageCharaMaxNumParam(SkillLabel.SKILL_599_ENEMY_PASSIVEGESSE);
            }

            //スロースターター
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_383_FELIX_SLOWSTARTER))
            {
                // Same per-mastered-job rule as for attack.
                basic += GetSkillParamA(SkillLabel.SKILL_383_FELIX_SLOWSTARTER) * (GetJobMasuterNum() + 1);
            }

            //ソードマスターの苦悩
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_443_SHAYMAA_SWORDMASTERBLOOD) * (GetJobMasuterNum() + 1);
            }

            //秘められし潜在能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_539_MOB_POTENTIAL))
            {
                //マスター職の数＋劣化戦士を含めて、ステータス＋＝％を加算する
                basic += GetSkillParamA(SkillLabel.SKILL_539_MOB_POTENTIAL) * (GetJobMasuterNum() + 1);
            }

            //アバースのバーサク
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_490_ABBAAS_BERSERK) && isDying(true))
            {
                //ひん死で強くなる
                basic += GetSkillParamA(SkillLabel.SKILL_490_ABBAAS_BERSERK);
            }


            //アシュラフのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_607_ENEMY_PASSIVEASHRAF);
            }

            //サルヴァシオンのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_627_COMMANDER_PASSIVE))
            {
                //削れた体力によって上昇
                basic += (100 - ((100 * GetHpNow(pTarget, base_param)) / GetParam(eCharaParam.HP))) / GetSkillParamA(SkillLabel.SKILL_627_COMMANDER_PASSIVE);
            }

            //ベラトーレのパッシブ能力_3
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_637_KING_PASSIVE3) && !IsEnemyAlive(EnemyLabel.ENEMY_DF29_02))
            {
                // Same dead-boss condition as in attack.
                basic += GetSkillParamA(SkillLabel.SKILL_637_KING_PASSIVE3);
            }

            //キリアレイのパッシブ能力
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_641_MINISTER_PASSIVE))
            {
                //残りMPの割合によって上昇
                basic += 100 * GetMpNow(pTarget, base_param) / GetParam(eCharaParam.MP) / GetSkillParamA(SkillLabel.SKILL_641_MINISTER_PASSIVE);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                basic += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_662_STONE_PASSIVE3);

            //ゴーレムロードのパッシブ能力,5
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_681_GOLEM_PASSIVE4) && isDying(true))
            {
                //自身が瀕死状態時、ステータス上昇
                basic += GetSkillParamB(SkillLabel.SKILL_681_GOLEM_PASSIVE4);
            }

            // Loyal power added to speed's basic.
            basic += CheckLoyalPower();


            //グレートセージのパッシブ能力1
            if (s.PassiveGreatSage1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamB(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1) * s.PassiveGreatSage1);
            }
            // Fourth golem parameter for speed.
            if (s.PassiveGolem1 > 0)
            {
                //自身の持っている回数分実行
                equipAdd += (GetSkillParamD(SkillLabel.SKILL_678_GOLEM_PASSIVE1) * s.PassiveGolem1);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_SPD_UP);
            // The all-ability enchant also adds flat speed.
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ALL_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_SPD_UP);
            if (isDying(true)) basic += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_DYING_ALL_UP);


            //作戦
            if (operation == OperationLabel.OPERATION_004 && GetMainJobType() == JobTypeLabel.TREE_FIGHTER)
            {
                //ファイターの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_004, 0);
            }
            if (operation == OperationLabel.OPERATION_005 && GetMainJobType() == JobTypeLabel.TREE_PRIEST)
            {
                //プリーストの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_005, 0);
            }
            if (operation == OperationLabel.OPERATION_006 && GetMainJobType() == JobTypeLabel.TREE_WIZARD)
            {
                //ウィザードの戦力＋５％
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_006, 0);
            }

            //幻獣モンスター(パーティ)スピード上昇
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                // OPERATION_025 raises speed for summon- or elemental-state units like the other
                // stats.
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }

            //モンスターへの幻獣モンスター(パーティ)効果反映
            if (operation == OperationLabel.OPERATION_025 && IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                basic += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_025, 0);
            }


            // Speed stays at least 1 and at most 999.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num < 1) num = 1;
            if (num > 999) num = 999;
        }

        // Critical rate has no level-based part: it is built from gear with the C dual-wield
        // factor and flat bonuses only.
        if (type == eCharaParam.CRI)
        {
            int weapon_param = 100 + GetDoubleWeaponParamC(weapon, shield);
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Cri;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon) gearStat += shield.Cri;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon == false) subEquipAdd += shield.Cri;
            if (body.EquipLabel != EquipLabel.NONE) subEquipAdd += body.Cri;
            if (acce.EquipLabel != EquipLabel.NONE) subEquipAdd += acce.Cri;
            // Same weapon-versus-other-piece split as attack, using Cri fields.
            gearStat = gearStat * weapon_param / 100 + subEquipAdd;

            //(装備等の補正)
            if (IsState(StateLabel.BUF_CRT_UP))
            {//一時的な必殺力上昇
                equipAdd += GetStateParamA(StateLabel.BUF_CRT_UP);
            }
            if (IsState(StateLabel.DEB_CRT_DW))
            {//一時的な必殺力低下
                equipAdd += GetStateParamA(StateLabel.DEB_CRT_DW);
            }
            // The one-action critical state is flat like the timed ones.
            if (IsState(StateLabel.ONE_CRT_UP))
            {//一時的な必殺力上昇
                equipAdd += GetStateParamA(StateLabel.ONE_CRT_UP);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_240_ASSASSIN_CRTXUP))
            {//攻撃的崇拝
                equipAdd += GetSkillParamA(SkillLabel.SKILL_240_ASSASSIN_CRTXUP);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_CRT_UP);


            // Nothing in this branch changes basic, so the gear total passes through unchanged;
            // the enemy crit bonus from the game mode is added here.
            num = (gearStat * basic / 100) + equipAdd + gameModeParamCri;
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_419_PETRA_TRUSTLUCK))
            {
                // These two skills each multiply the running total and compound. Example: 100 with
                // 20 gives 120, then 10 gives 120 + 12 = 132.
                num += num * GetSkillParamA(SkillLabel.SKILL_419_PETRA_TRUSTLUCK) / 100;
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_515_SABER_STRONGARM))
            {
                num += num * GetSkillParamA(SkillLabel.SKILL_515_SABER_STRONGARM) / 100;
            }

            // Critical rate is clamped to 0..999.
            if (num < 0) num = 0;
            if (num > 999) num = 999;
        }

        if (type == eCharaParam.CDM)
        {
            // Critical damage uses the same C factor and weapon split.
            int weapon_param = 100 + GetDoubleWeaponParamC(weapon, shield);
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Cdm;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon) gearStat += shield.Cdm;
            if (shield.EquipLabel != EquipLabel.NONE && shield.DoubleWeapon == false) subEquipAdd += shield.Cdm;
            if (body.EquipLabel != EquipLabel.NONE) subEquipAdd += body.Cdm;
            if (acce.EquipLabel != EquipLabel.NONE) subEquipAdd += acce.Cdm;

            // With no weapon critical damage, the weapon part defaults to 10, then is scaled by
            // the factor. Example: factor 100 and offhand-free gear 5 give 10 + 5 = 15.
            if (gearStat == 0) gearStat = 10;

            // Non-weapon pieces are added after the fallback and scaling, so they never replace
            // the default.
            gearStat = gearStat * weapon_param / 100 + subEquipAdd;


            if (IsPassiveSkillToEquip(SkillLabel.SKILL_419_PETRA_TRUSTLUCK))
            {
                // Second parameters of the two crit skills raise basic here, scaling the whole
                // gear total.
                basic += GetSkillParamB(SkillLabel.SKILL_419_PETRA_TRUSTLUCK);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_515_SABER_STRONGARM))
            {
                basic += GetSkillParamB(SkillLabel.SKILL_515_SABER_STRONGARM);
            }


            // Critical damage has no clamp; equipAdd stays 0 in this branch.
            num = (gearStat * basic / 100) + equipAdd;
        }

        // Guard rate comes from gear plus flat bonuses and needs a SILD-type offhand.
        if (type == eCharaParam.GRD)
        { //ガード

            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Grd;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Grd;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Grd;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Grd;

            //(装備等の補正)
            if (IsState(StateLabel.BUF_GRD_UP))
            { //ガード性能上昇
                equipAdd += GetStateParamA(StateLabel.BUF_GRD_UP);
            }

            // Shield mastery needs a SILD-type offhand.
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_014_KNIGHT_SHIELDMASTERY) && shield.EquipType == EquipTypeLabel.SILD)
            {
                equipAdd += GetSkillParamA(SkillLabel.SKILL_014_KNIGHT_SHIELDMASTERY);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_GRD_UP);


            // basic is still 100 here, so this is gear plus flat bonuses.
            num = (gearStat * basic / 100) + equipAdd;

            // Any offhand other than a SILD-type shield forces 0, even when other pieces carry
            // guard values.
            if (shield.EquipType != EquipTypeLabel.SILD)
            {//盾装備じゃないとだめ
                num = 0;
            }

            if (num < 0) num = 0;
            // Guard rate is a percentage clamped to 0..100.
            if (num > 100) num = 100;
        }

        if (type == eCharaParam.GDM)
        { //ガード軽減

            // Guard damage reduction sums Gdm from all four slots.
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.Gdm;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.Gdm;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.Gdm;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.Gdm;

            // equipAdd and basic are unchanged here, so this is the gear sum.
            num = (gearStat * basic / 100) + equipAdd;
            // The result is the damage share left after guarding. Example: gear 30 gives 100 - 30
            // = 70.
            num = 100 - num;

            // Without a SILD-type offhand the result is 0.
            if (shield.EquipType != EquipTypeLabel.SILD)
            {//盾装備じゃないとだめ
                num = 0;
            }

            // Only a floor is applied; a negative gear sum yields more than 100.
            if (num < 0) num = 0;
        }

        if (type == eCharaParam.REGI_PHYSICS || type == eCharaParam.REGI_FIRE || type == eCharaParam.REGI_WATER || type == eCharaParam.REGI_WIND)
        {
            // The index is the enum value minus 19, so the four resistance members must keep their
            // positions in eCharaParam for this to read the right Regi entry.
            int id = (int)type - 19;
            if (s.UType == eUType.PLAYE)
            {
                // Players take resistances from the main job, enemies from their own row.
                num = pMainJob.Regi[id];
            }
            if (s.UType == eUType.ENEMY)
            {
                num = pEnemy.Regi[id];
            }
            // Each element has its own raise and lower states, added as stored.
            if (type == eCharaParam.REGI_PHYSICS && IsState(StateLabel.BUF_RES_PHYSICS_UP))
            {
                num += GetStateParamA(StateLabel.BUF_RES_PHYSICS_UP);
            }
            if (type == eCharaParam.REGI_PHYSICS && IsState(StateLabel.DEB_RES_PHYSICS_DW))
            {
                num += GetStateParamA(StateLabel.DEB_RES_PHYSICS_DW);
            }

            if (type == eCharaParam.REGI_FIRE && IsState(StateLabel.BUF_RES_FIRE_UP))
            {
                num += GetStateParamA(StateLabel.BUF_RES_FIRE_UP);
            }
            if (type == eCharaParam.REGI_FIRE && IsState(StateLabel.DEB_RES_FIRE_DW))
            {
                num += GetStateParamA(StateLabel.DEB_RES_FIRE_DW);
            }

            if (type == eCharaParam.REGI_WATER && IsState(StateLabel.BUF_RES_WATER_UP))
            {
                num += GetStateParamA(StateLabel.BUF_RES_WATER_UP);
            }
            if (type == eCharaParam.REGI_WATER && IsState(StateLabel.DEB_RES_WATER_DW))
            {
                num += GetStateParamA(StateLabel.DEB_RES_WATER_DW);
            }

            if (type == eCharaParam.REGI_WIND && IsState(StateLabel.BUF_RES_WIND_UP))
            {
                num += GetStateParamA(StateLabel.BUF_RES_WIND_UP);
            }
            if (type == eCharaParam.REGI_WIND && IsState(StateLabel.DEB_RES_WIND_DW))
            {
                num += GetStateParamA(StateLabel.DEB_RES_WIND_DW);
            }



            // Each element has one resist skill, added as a flat step.
            if (type == eCharaParam.REGI_PHYSICS && IsPassiveSkillToEquip(SkillLabel.SKILL_367_NECROMANCER_PHYSICRESIST))
            {//心の強さ
                num += GetSkillParamA(SkillLabel.SKILL_367_NECROMANCER_PHYSICRESIST);
            }
            if (type == eCharaParam.REGI_FIRE && IsPassiveSkillToEquip(SkillLabel.SKILL_270_MAGE_FIRERESIST))
            {//心の強さ
                num += GetSkillParamA(SkillLabel.SKILL_270_MAGE_FIRERESIST);
            }
            if (type == eCharaParam.REGI_WATER && IsPassiveSkillToEquip(SkillLabel.SKILL_285_SHAMAN_WATERRESIST))
            {//心の強さ
                num += GetSkillParamA(SkillLabel.SKILL_285_SHAMAN_WATERRESIST);
            }
            if (type == eCharaParam.REGI_WIND && IsPassiveSkillToEquip(SkillLabel.SKILL_316_SUMMONER_WINDRESIST))
            {//心の強さ
                num += GetSkillParamA(SkillLabel.SKILL_316_SUMMONER_WINDRESIST);
            }

            //プラントゴーレムのパッシブ能力
            if (s.UType == eUType.ENEMY)
                num += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_661_STONE_PASSIVE2);

            // Element enchants add per element, then the all-resistance enchant adds to every
            // element.
            if (type == eCharaParam.REGI_PHYSICS)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_PYH_UP);
            if (type == eCharaParam.REGI_FIRE)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_FIRE_UP);
            if (type == eCharaParam.REGI_WATER)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_WATER_UP);
            if (type == eCharaParam.REGI_WIND)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_WIND_UP);
            num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_ALL_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_026)
            {
                // OPERATION_026 raises fire with its first column and water with its second.
                if (type == eCharaParam.REGI_FIRE)
                {
                    //対炎属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_026, 0);
                }
                if (type == eCharaParam.REGI_WATER)
                {
                    //対水属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_026, 1);
                }
            }

            //作戦
            if (operation == OperationLabel.OPERATION_027)
            {
                // OPERATION_027 raises water with its first column and wind with its second.
                if (type == eCharaParam.REGI_WATER)
                {
                    //対水属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_027, 0);
                }
                if (type == eCharaParam.REGI_WIND)
                {
                    //対風属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_027, 1);
                }
            }

            //作戦
            if (operation == OperationLabel.OPERATION_028)
            {
                // OPERATION_028 raises wind with its first column and fire with its second.
                if (type == eCharaParam.REGI_WIND)
                {
                    //対風属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_028, 0);
                }
                if (type == eCharaParam.REGI_FIRE)
                {
                    //対炎属性耐性＋５
                    num += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_028, 1);
                }
            }

            // The one-action resistance state applies to all four elements and is added before
            // scaling.
            if (IsState(StateLabel.ONE_RES_DW))
            {
                //一度耐性低下
                num += GetStateParamA(StateLabel.ONE_RES_DW);
            }

            // Steps become the 0..300 scale: each step is 50. Example: 2 steps give 100, 7 steps
            // give 350, capped to 300.
            num = num * 50;

            if (num < 0) num = 0;
            if (num > 300) num = 300;
        }

        if (type == eCharaParam.REGI_NOT)
        { //魔法耐性

            // This resistance is a fixed 100 for every unit.
            num = 100;
        }

        if (type == eCharaParam.REGI_SPIRIT)
        { //精神系耐性
            // The spirit entry is State[0], the first slot before the ailment entries.
            int id = 0;
            if (s.UType == eUType.PLAYE)
            {
                num += pMainJob.State[id];
            }
            if (s.UType == eUType.ENEMY)
            {
                num += pEnemy.State[id];
            }
            // The spirit states are added as stored.
            if (type == eCharaParam.REGI_SPIRIT && IsState(StateLabel.BUF_RES_SPIRIT_UP))
            {
                num += GetStateParamA(StateLabel.BUF_RES_SPIRIT_UP);
            }
            if (type == eCharaParam.REGI_SPIRIT && IsState(StateLabel.DEB_RES_SPIRIT_DW))
            {
                num += GetStateParamA(StateLabel.DEB_RES_SPIRIT_DW);
            }

            if (IsPassiveSkillToEquip(SkillLabel.SKILL_143_BISHOP_MINDRESIST))
            {//心の強さ
                num += GetSkillParamA(SkillLabel.SKILL_143_BISHOP_MINDRESIST);
            }


            //エンチャント
            num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_SPIRIT_UP);

            // Each spirit step is worth 50, clamped to 0..200.
            num = num * 50;

            if (num < 0) num = 0;
            if (num > 200) num = 200;
        }

        if (type == eCharaParam.BAD_POISON || type == eCharaParam.BAD_SLOW || type == eCharaParam.BAD_SILENCE || type == eCharaParam.BAD_PARALYZE || type == eCharaParam.BAD_DEATH)
        {
            // The index is the enum value minus 24, so the five ailment members must keep their
            // positions in eCharaParam to read the right State entry.
            int id = (int)type - 24;
            if (s.UType == eUType.PLAYE)
            {
                num += pMainJob.State[id];
            }
            if (s.UType == eUType.ENEMY)
            {
                num += pEnemy.State[id];
            }

            // The general ailment state raises all five ailments.
            if (IsState(StateLabel.BUF_RES_ABNORMAL_UP))
            {//状態異常耐性上昇
                num += GetStateParamA(StateLabel.BUF_RES_ABNORMAL_UP);
            }

            //状態異常耐性配備
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST))
            {
                // Each skill level unlocks one more ailment in the order slow, poison, silence,
                // paralyze, death. Example: at level 2 slow, poison and silence get the parameter,
                // paralyze and death do not.
                int level = GetSkillLv(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
                if (level >= 0 && type == eCharaParam.BAD_SLOW)
                    num += GetSkillParamA(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
                if (level >= 1 && type == eCharaParam.BAD_POISON)
                    num += GetSkillParamA(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
                if (level >= 2 && type == eCharaParam.BAD_SILENCE)
                    num += GetSkillParamA(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
                if (level >= 3 && type == eCharaParam.BAD_PARALYZE)
                    num += GetSkillParamA(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
                if (level >= 4 && type == eCharaParam.BAD_DEATH)
                    num += GetSkillParamA(SkillLabel.SKILL_283_SHAMAN_ABNORMALRESIST);
            }

            //状態異常耐性配備
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST) &&
                    GetHpNow(pTarget, base_param) >= GetParam(eCharaParam.HP))
            {
                // Same level ladder as the other ailment skill, applied only while the current HP
                // lookup is at least max HP.
                int level = GetSkillLv(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
                if (level >= 0 && type == eCharaParam.BAD_SLOW)
                    num += GetSkillParamA(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
                if (level >= 1 && type == eCharaParam.BAD_POISON)
                    num += GetSkillParamA(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
                if (level >= 2 && type == eCharaParam.BAD_SILENCE)
                    num += GetSkillParamA(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
                if (level >= 3 && type == eCharaParam.BAD_PARALYZE)
                    num += GetSkillParamA(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
                if (level >= 4 && type == eCharaParam.BAD_DEATH)
                    num += GetSkillParamA(SkillLabel.SKILL_189_POPE_HPMAXABNORMALRESIST);
            }





            //個別計算決定
            if (type == eCharaParam.BAD_POISON && IsState(StateLabel.BUF_RES_POISON_UP))
            {//毒耐性上昇
                // Per-ailment states are added to the matching entry only.
                num += GetStateParamA(StateLabel.BUF_RES_POISON_UP);
            }
            if (type == eCharaParam.BAD_POISON && IsState(StateLabel.DEB_RES_POISON_DW))
            {//毒耐性低下
                num += GetStateParamA(StateLabel.DEB_RES_POISON_DW);
            }

            if (type == eCharaParam.BAD_SLOW && IsState(StateLabel.BUF_RES_SLOW_UP))
            {//鈍足耐性上昇
                num += GetStateParamA(StateLabel.BUF_RES_SLOW_UP);
            }
            if (type == eCharaParam.BAD_SLOW && IsState(StateLabel.DEB_RES_SLOW_DW))
            {//鈍足耐性低下
                num += GetStateParamA(StateLabel.DEB_RES_SLOW_DW);
            }

            if (type == eCharaParam.BAD_SILENCE && IsState(StateLabel.BUF_RES_SILENCE_UP))
            {//沈黙
                num += GetStateParamA(StateLabel.BUF_RES_SILENCE_UP);
            }
            if (type == eCharaParam.BAD_SILENCE && IsState(StateLabel.DEB_RES_SILENCE_DW))
            {//沈黙
                num += GetStateParamA(StateLabel.DEB_RES_SILENCE_DW);
            }

            if (type == eCharaParam.BAD_PARALYZE && IsState(StateLabel.BUF_RES_PARALYZE_UP))
            {//麻痺
                num += GetStateParamA(StateLabel.BUF_RES_PARALYZE_UP);
            }
            if (type == eCharaParam.BAD_PARALYZE && IsState(StateLabel.DEB_RES_PARALYZE_DW))
            {//麻痺
                num += GetStateParamA(StateLabel.DEB_RES_PARALYZE_DW);
            }

            if (type == eCharaParam.BAD_DEATH && IsState(StateLabel.BUF_RES_DEATH_UP))
            {//死の宣告
                num += GetStateParamA(StateLabel.BUF_RES_DEATH_UP);
            }
            if (type == eCharaParam.BAD_DEATH && IsState(StateLabel.DEB_RES_DEATH_DW))
            {//死の宣告
                num += GetStateParamA(StateLabel.DEB_RES_DEATH_DW);
            }

            // Both the resist and invalid enchants add steps to the matching ailment before
            // scaling.
            if (type == eCharaParam.BAD_SLOW)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_SLOW_UP);
            if (type == eCharaParam.BAD_SLOW)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_SLOW);
            if (type == eCharaParam.BAD_POISON)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_POISON_UP);
            if (type == eCharaParam.BAD_POISON)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_POISON);
            if (type == eCharaParam.BAD_SILENCE)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_SILENCE_UP);
            if (type == eCharaParam.BAD_SILENCE)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_SILENCE);
            if (type == eCharaParam.BAD_PARALYZE)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_PARALYZE_UP);
            if (type == eCharaParam.BAD_PARALYZE)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_PARALYZE);
            if (type == eCharaParam.BAD_DEATH)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_DEATH_UP);
            if (type == eCharaParam.BAD_DEATH)
                num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_DEATH);

            num += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_RES_ABNORMAL_UP);

            // Boosted enemies gain one step, worth 50 after scaling.
            if (s.UType == eUType.ENEMY && s.Boost)
            {//ブースト中の敵は耐性＋１
                num++;
            }


            // Each ailment step is worth 50.
            num = num * 50;


            // Invalidating states set 200 after scaling, so they override every step total below.
            if (type == eCharaParam.BAD_POISON && IsState(StateLabel.BUF_INVALID_POISON))
                num = 200;

            if (type == eCharaParam.BAD_SLOW && IsState(StateLabel.BUF_INVALID_SLOW))
                num = 200;

            if (type == eCharaParam.BAD_SILENCE && IsState(StateLabel.BUF_INVALID_SILENCE))
                num = 200;

            if (type == eCharaParam.BAD_PARALYZE && IsState(StateLabel.BUF_INVALID_PARALYZE))
                num = 200;

            if (type == eCharaParam.BAD_DEATH && IsState(StateLabel.BUF_INVALID_DEATH))
                num = 200;

            // This skill grants full silence resistance.
            if (type == eCharaParam.BAD_SILENCE && IsPassiveSkillToEquip(SkillLabel.SKILL_466_KAMIILAH_ELEMENTALBLESS))
                num = 200;

            // IsInvalidAbnormal sets every ailment to 200.
            if (IsInvalidAbnormal())
                num = 200;

            if (num < 0) num = 0;
            // Ailment resistance is clamped to 0..200.
            if (num > 200) num = 200;
        }

        // Lookup types return straight from the table, bypassing every clamp; a unit of neither
        // type falls through to return 0.
        if (type == eCharaParam.MOVE_TYPE)
        {
            if (s.UType == eUType.PLAYE)
            {
                return (int)pChara.MoveType;
            }
            if (s.UType == eUType.ENEMY)
            {
                return (int)pEnemy.MoveType;
            }
        }

        if (type == eCharaParam.SUMMON_TYPE)
        {
            if (s.UType == eUType.PLAYE)
            {
                // Summon type is returned as stored; movement and jump read it recursively.
                return pChara.SummonType;
            }
            if (s.UType == eUType.ENEMY)
            {
                return pEnemy.SummonType;
            }
        }

        if (type == eCharaParam.CHARA_SIZE)
        { //CharaSize
            if (s.UType == eUType.PLAYE)
            {
                // Players take size from the main job, not from the character row.
                return (int)pMainJob.CharaSize;
            }
            if (s.UType == eUType.ENEMY)
            {
                return (int)pEnemy.CharaSize;
            }
        }

        if (type == eCharaParam.CHARA_MODEL)
        {
            if (s.UType == eUType.PLAYE)
            {
                //プレイヤーキャラの場合はモデルが無い際は職業のモデルを参照する
                if (pChara.Model != CharaModelLabel.NONE)
                {
                    return (int)pChara.Model;
                }
                // Player characters without their own model use the main job's model.
                return (int)ExcelDBController.GetData(GetMainJob()).Model;
            }
            if (s.UType == eUType.ENEMY)
            {
                return ((int)pEnemy.Model);
            }
        }


        // Mana regeneration starts from the job or enemy value; basic stays 100, so only flat
        // bonuses change it.
        if (type == eCharaParam.MPR)
        {
            if (s.UType == eUType.PLAYE)
            {
                num += pMainJob.MPR;
            }
            if (s.UType == eUType.ENEMY)
            {
                num += pEnemy.MPR;
            }

            //(基礎)装備
            if (weapon.EquipLabel != EquipLabel.NONE) gearStat += weapon.MPR;
            if (shield.EquipLabel != EquipLabel.NONE) gearStat += shield.MPR;
            if (body.EquipLabel != EquipLabel.NONE) gearStat += body.MPR;
            if (acce.EquipLabel != EquipLabel.NONE) gearStat += acce.MPR;

            //(装備等の補正)
            if (IsState(StateLabel.BUF_MPR_UP))
            {//一時的なMPR上昇
                equipAdd += GetStateParamA(StateLabel.BUF_MPR_UP);
            }
            if (IsState(StateLabel.DEB_MPR_DW))
            {//一時的なMPR低下
                equipAdd += GetStateParamA(StateLabel.DEB_MPR_DW);
            }

            //シャーマンMPR上昇
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_284_SHAMAN_MPRUP))
            {
                equipAdd += GetSkillParamA(SkillLabel.SKILL_284_SHAMAN_MPRUP);
            }

            // Own size is read recursively and passed to the player count around this unit's
            // position and direction.
            eCharaSize selfSize = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);
            //ウイッチ　
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_256_WIZARD_MAGICSUPPORT))
            {
                // Number of player characters found times the skill parameter, e.g. 3 at 2 give 6.
                equipAdd += GetPlayerCharaNum(s.PosX, s.PosY, selfSize, s.Direct) * GetSkillParamA(SkillLabel.SKILL_256_WIZARD_MAGICSUPPORT);
            }

            //カミイラーフの加護
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_466_KAMIILAH_ELEMENTALBLESS))
            {
                equipAdd += GetSkillParamA(SkillLabel.SKILL_466_KAMIILAH_ELEMENTALBLESS);
            }

            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MPR_UP);

            //作戦
            if (operation == OperationLabel.OPERATION_012)
            {
                //MP回復力＋１
                equipAdd += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_012, 1);
            }


            // Example: base 3, gear 2, flat 6 gives 11, clamped to 1..99.
            num = ((num * basic / 100) + gearStat + equipAdd);

            if (num < 1) num = 1;
            if (num > 99) num = 99;

            //MPR0状態の時は0
            if (IsState(StateLabel.DEB_MPR0))
            {
                // The zero-regeneration state runs after the clamp; placed before it, the floor
                // would raise the 0 back to 1.
                num = 0;
            }
        }

        if (type == eCharaParam.PARRY)
        { //パリィ
            if (weapon.EquipLabel != EquipLabel.NONE) num += weapon.Parry;
            // Parry needs a weapon with its own parry value; without one this returns 0 before
            // skills, enchants or states are added.
            if (num <= 0) return 0;

            //(装備等の補正)
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_045_SWORDMAN_PARRY))
            { //剣士の心得
                equipAdd += GetSkillParamA(SkillLabel.SKILL_045_SWORDMAN_PARRY);
            }
            //エンチャント
            equipAdd += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_PARRY_UP);
            if (IsState(StateLabel.BUF_PARRY))
            {//パリィ状態
                equipAdd += GetStateParamA(StateLabel.BUF_PARRY);
            }


            // basic is still 100, so this is weapon parry plus flat bonuses, clamped to 0..100.
            num = (num * basic / 100) + gearStat + equipAdd;
            if (num < 0) num = 0;
            if (num > 100) num = 100;
        }

        if (type == eCharaParam.TRIBE)
        {
            if (s.UType == eUType.PLAYE)
            {
                // Tribe is returned from the character or enemy row without clamping.
                return (int)pChara.CharaTribe;
            }
            if (s.UType == eUType.ENEMY)
            {
                return (int)pEnemy.CharaTribe;
            }
        }

        // Stat branches that do not return early end here with their clamped value.
        return num;
    }
}
