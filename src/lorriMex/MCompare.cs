/*
 * Static comparison functions for sorting characters, skills, character status entries, items,
 * equipment, runes, options, battle order and world map points. Each takes two values, compares
 * one key after another, and returns LEFT_UP (1), LEFT_DOWN (-1) or 0 at the first key that
 * differs. The object-typed versions cast both arguments to the expected type, so passing anything
 * else throws InvalidCastException. Several look up table rows through ExcelDBController.GetData
 * and, for names, pick the JP or EN sort index according to rLanguageSettings.language.
 */
namespace lorriMex
{
    /// <summary>
    /// 比較クラス
    /// </summary>
    public class MCompare
    {
        /// <summary>
        /// Under the .NET Comparison convention, 1 places r after l and LEFT_DOWN (-1) places r
        /// first; every function here returns one of the two or 0.
        /// </summary>
        static public readonly int LEFT_UP = 1;
        static public readonly int LEFT_DOWN = -1;

        #region [比較関連]

        //------------------------------
        /// <summary>
        /// CharaInfo系統ならなんでも実装
        /// </summary>
        //------------------------------
        static public int CharaInfoLv(object r, object l)
        {
            // Both arguments must be CharaInfo; the casts throw otherwise. Higher s.Lv returns
            // LEFT_UP, and equal levels fall back to BattleID, where the higher ID also returns
            // LEFT_UP; for example Lv 5 against Lv 5 with BattleID 3 against 1 returns 1.
            var rInfo = (CharaInfo)r;
            var lInfo = (CharaInfo)l;

            if (rInfo.s.Lv > lInfo.s.Lv)
            {
                return LEFT_UP;
            }
            else if (rInfo.s.Lv < lInfo.s.Lv)
            {
                return LEFT_DOWN;
            }

            // Reached only on equal levels; identical level and BattleID give 0.
            if (rInfo.BattleID > lInfo.BattleID)
            {//逆並び
                return LEFT_UP;
            }
            else if (rInfo.BattleID < lInfo.BattleID)
            {
                return LEFT_DOWN;
            }

            return 0;
        }
        /// <summary>
        /// Player against enemy decides first: r a player and l an enemy returns LEFT_UP, the
        /// reverse returns LEFT_DOWN. Any other pair of unit types, including same-type pairs, goes
        /// on to BattleID, higher returning LEFT_UP.
        /// </summary>
        static public int CharaInfoBattleID(object r, object l)
        {
            var rInfo = (CharaInfo)r;
            var lInfo = (CharaInfo)l;

            if (rInfo.s.UType == eUType.PLAYE && lInfo.s.UType == eUType.ENEMY)
            {
                return LEFT_UP;
            }
            else if (rInfo.s.UType == eUType.ENEMY && lInfo.s.UType == eUType.PLAYE)
            {
                return LEFT_DOWN;
            }

            if (rInfo.BattleID > lInfo.BattleID)
            {//逆並び
                return LEFT_UP;
            }
            else if (rInfo.BattleID < lInfo.BattleID)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Compares s.CLabel alone; the higher label returns LEFT_UP and equal labels return 0.
        /// </summary>
        static public int CharaInfoCLabel(object r, object l)
        {
            var rInfo = (CharaInfo)r;
            var lInfo = (CharaInfo)l;

            if (rInfo.s.CLabel > lInfo.s.CLabel)
            {
                return LEFT_UP;
            }
            else if (rInfo.s.CLabel < lInfo.s.CLabel)
            {
                return LEFT_DOWN;
            }
            return 0;
        }

        /// <summary>
        /// Orders by SkillLabel alone: the lower label returns LEFT_DOWN and equal labels return 0.
        /// Unlike the CharaInfo comparers, this one is typed, so no cast can fail.
        /// </summary>
        static public int SkillID(CharaSkillInfo rInfo, CharaSkillInfo lInfo)
        {
            if (rInfo.SkillLabel < lInfo.SkillLabel)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.SkillLabel > lInfo.SkillLabel)
            {
                return LEFT_UP;
            }
            return 0;
        }

        /// <summary>
        /// Looks up each skill's table row, then compares the Power value at each skill's own
        /// current level, so r_lv and l_lv must be valid indexes into Power. Equal power falls back
        /// to SkillLabel; for example powers 30 and 30 with label values 4 and 7 return LEFT_DOWN.
        /// </summary>
        static public int SkillPower(CharaSkillInfo rInfo, CharaSkillInfo lInfo)
        {
            var rData = ExcelDBController.GetData(rInfo.SkillLabel);
            var lData = ExcelDBController.GetData(lInfo.SkillLabel);

            var r_lv = rInfo.GetLv();
            var l_lv = lInfo.GetLv();

            // Power is indexed by level, so a skill at level 2 is compared using Power[2] from its
            // own row.
            if (rData.Power[r_lv] < lData.Power[l_lv])
            {
                return LEFT_DOWN;
            }
            else if (rData.Power[r_lv] > lData.Power[l_lv])
            {
                return LEFT_UP;
            }
            else if (rInfo.SkillLabel < lInfo.SkillLabel)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.SkillLabel > lInfo.SkillLabel)
            {
                return LEFT_UP;
            }
            return 0;
        }

        /// <summary>
        /// Three keys in turn: the table's SpecialSkill value, then Mp at each skill's current
        /// level, then SkillLabel. A lower value on the first differing key returns LEFT_DOWN;
        /// equal on all three returns 0.
        /// </summary>
        static public int SkillMp(CharaSkillInfo rInfo, CharaSkillInfo lInfo)
        {
            var rData = ExcelDBController.GetData(rInfo.SkillLabel);
            var lData = ExcelDBController.GetData(lInfo.SkillLabel);

            var r_lv = rInfo.GetLv();
            var l_lv = lInfo.GetLv();

            // SpecialSkill is compared before any cost, so it splits the list into groups first;
            // within a group Mp at the current level decides.
            if (rData.SpecialSkill < lData.SpecialSkill)
            {
                return LEFT_DOWN;
            }
            else if (rData.SpecialSkill > lData.SpecialSkill)
            {
                return LEFT_UP;
            }
            else if (rData.Mp[r_lv] < lData.Mp[l_lv])
            {
                return LEFT_DOWN;
            }
            else if (rData.Mp[r_lv] > lData.Mp[l_lv])
            {
                return LEFT_UP;
            }
            else if (rInfo.SkillLabel < lInfo.SkillLabel)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.SkillLabel > lInfo.SkillLabel)
            {
                return LEFT_UP;
            }

            return 0;
        }

        /// <summary>
        /// Picks the sort index column by the current language, SortID_JP or SortID_EN, lower
        /// returning LEFT_DOWN. For any other language, or equal sort indexes, SkillLabel decides,
        /// so results change when the language setting changes.
        /// </summary>
        static public int SkillName(CharaSkillInfo rInfo, CharaSkillInfo lInfo)
        {
            var rData = ExcelDBController.GetData(rInfo.SkillLabel);
            var lData = ExcelDBController.GetData(lInfo.SkillLabel);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rData.SortID_JP < lData.SortID_JP)
                {
                    return LEFT_DOWN;
                }
                else if (rData.SortID_JP > lData.SortID_JP)
                {
                    return LEFT_UP;
                }
            }
            else if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rData.SortID_EN < lData.SortID_EN)
                {
                    return LEFT_DOWN;
                }
                else if (rData.SortID_EN > lData.SortID_EN)
                {
                    return LEFT_UP;
                }
            }

            // Reached for languages other than JP and EN and for equal sort indexes, giving a full
            // order by label.
            if (rInfo.SkillLabel < lInfo.SkillLabel)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.SkillLabel > lInfo.SkillLabel)
            {
                return LEFT_UP;
            }

            return 0;
        }

        /// <summary>
        /// Direction is reversed from most comparers here: the larger Turn returns LEFT_DOWN. Equal
        /// turns fall to label, where the smaller returns LEFT_DOWN; for example Turn 3 against
        /// Turn 1 returns -1 before label is read.
        /// </summary>
        static public int CharaStatusInfoTurn(CharaStatusInfo rInfo, CharaStatusInfo lInfo)
        {
            if (rInfo.Turn > lInfo.Turn)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.Turn < lInfo.Turn)
            {
                return LEFT_UP;
            }
            else if (rInfo.label < lInfo.label)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.label > lInfo.label)
            {
                return LEFT_UP;
            }
            return 0;
        }

        #endregion [比較関連]

        //##############################
        // ソート比較関数
        //##############################

        //##############################
        // ITEM情報
        //##############################

        static public int ItemInfoItemID(object r, object l)
        {
            // Compares the item field only; the higher value returns LEFT_UP, equal returns 0.
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.item > b.item)
            {
                return LEFT_UP;
            }

            if (a.item < b.item)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Orders items by the language-specific sort index of each item's table row, higher
        /// returning LEFT_UP. There is no tie-break, so equal indexes, or a language other than JP
        /// and EN, return 0.
        /// </summary>
        static public int ItemInfoItemName(object r, object l)
        {
            var rInfo = (ItemInfo)r;
            var lInfo = (ItemInfo)l;

            var rItem = ExcelDBController.GetData(rInfo.item);
            var lItem = ExcelDBController.GetData(lInfo.item);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rItem.SortID_JP > lItem.SortID_JP)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_JP < lItem.SortID_JP)
                {
                    return LEFT_DOWN;
                }
            }
            // Runs when language is not JP, or when JP indexes were equal, in which case this test
            // fails and 0 is returned.
            if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rItem.SortID_EN > lItem.SortID_EN)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_EN < lItem.SortID_EN)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        /// <summary>
        /// num6 decides first, higher returning LEFT_UP, then item breaks ties; for example num6 2
        /// against 2 with items 5 and 9 returns LEFT_DOWN.
        /// </summary>
        static public int ItemInfoItemOwned(object r, object l)
        {
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.num6 > b.num6)
            {
                return LEFT_UP;
            }

            if (a.num6 < b.num6)
            {
                return LEFT_DOWN;
            }

            if (a.item > b.item)
            {
                return LEFT_UP;
            }

            if (a.item < b.item)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Compares the Power value from each item's table row, then item as tie-break. Here Power
        /// is read as a single value, not per level as in SkillPower.
        /// </summary>
        static public int ItemInfoItemPower(object r, object l)
        {
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            var itemDB = ExcelDBController.GetData(a.item);
            var item2DB = ExcelDBController.GetData(b.item);

            if (itemDB.Power > item2DB.Power)
            {
                return LEFT_UP;
            }

            if (itemDB.Power < item2DB.Power)
            {
                return LEFT_DOWN;
            }

            if (a.item > b.item)
            {
                return LEFT_UP;
            }

            if (a.item < b.item)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        //##############################
        // ITEM情報 | EQUIP
        //##############################

        static public int ItemInfoEquipID(object r, object l)
        {
            // Three keys in order: equip, then e_rune1, then e_rune2, each with the higher value
            // returning LEFT_UP. Two entries equal on all three return 0.
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.equip > b.equip)
            {
                return LEFT_UP;
            }
            else if (a.equip < b.equip)
            {
                return LEFT_DOWN;
            }

            if (a.e_rune1 > b.e_rune1)
            {
                return LEFT_UP;
            }
            else if (a.e_rune1 < b.e_rune1)
            {
                return LEFT_DOWN;
            }

            if (a.e_rune2 > b.e_rune2)
            {
                return LEFT_UP;
            }
            else if (a.e_rune2 < b.e_rune2)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Same language-based sort index rule as ItemInfoItemName, but the table row is looked up
        /// from equip. No tie-break follows, so other languages always give 0.
        /// </summary>
        static public int ItemInfoEquipName(object r, object l)
        {
            var relationInfo = (ItemInfo)r;
            var simpleInfo = (ItemInfo)l;

            // The row comes from equip rather than item, so two entries with the same equip but
            // different runes compare equal.
            var rItem = ExcelDBController.GetData(relationInfo.equip);
            var lItem = ExcelDBController.GetData(simpleInfo.equip);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rItem.SortID_JP > lItem.SortID_JP)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_JP < lItem.SortID_JP)
                {
                    return LEFT_DOWN;
                }
            }
            if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rItem.SortID_EN > lItem.SortID_EN)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_EN < lItem.SortID_EN)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        /// <summary>
        /// num6 first, then equip; unlike ItemInfoEquipID the rune slots are not compared, so two
        /// entries differing only in runes return 0.
        /// </summary>
        static public int ItemInfoEquipOwned(object r, object l)
        {
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.num6 > b.num6)
            {
                return LEFT_UP;
            }

            if (a.num6 < b.num6)
            {
                return LEFT_DOWN;
            }

            if (a.equip > b.equip)
            {
                return LEFT_UP;
            }

            if (a.equip < b.equip)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        //##############################
        // ITEM情報 | rune
        //##############################

        static public int ItemInfoRuneID(object r, object l)
        {
            // Compares only the rune field, higher returning LEFT_UP.
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.rune > b.rune)
            {
                return LEFT_UP;
            }
            else if (a.rune < b.rune)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Language-specific sort index of each rune's table row, with no tie-break after it.
        /// </summary>
        static public int ItemInfoRuneName(object r, object l)
        {
            var rInfo = (ItemInfo)r;
            var lInfo = (ItemInfo)l;

            var rItem = ExcelDBController.GetData(rInfo.rune);
            var lItem = ExcelDBController.GetData(lInfo.rune);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rItem.SortID_JP > lItem.SortID_JP)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_JP < lItem.SortID_JP)
                {
                    return LEFT_DOWN;
                }
            }
            if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rItem.SortID_EN > lItem.SortID_EN)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_EN < lItem.SortID_EN)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        /// <summary>
        /// num6 first, then rune, each with the higher value returning LEFT_UP.
        /// </summary>
        static public int ItemInfoRuneOwned(object r, object l)
        {
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.num6 > b.num6)
            {
                return LEFT_UP;
            }

            if (a.num6 < b.num6)
            {
                return LEFT_DOWN;
            }

            if (a.rune > b.rune)
            {
                return LEFT_UP;
            }

            if (a.rune < b.rune)
            {
                return LEFT_DOWN;
            }

            return 0;
        }


        //##############################
        // 機能設定画面関連
        //##############################

        static public int OptionSort(OptionLabel rLabel, OptionLabel lLabel)
        {
            // Looks up both option rows and compares ViewIndex; the lower index returns LEFT_DOWN
            // and equal indexes return 0.
            var rOptionDB = ExcelDBController.GetData(rLabel);
            var lOptionDB = ExcelDBController.GetData(lLabel);

            if (rOptionDB.ViewIndex < lOptionDB.ViewIndex)
            {
                return LEFT_DOWN;
            }
            else if (rOptionDB.ViewIndex > lOptionDB.ViewIndex)
            {
                return LEFT_UP;
            }
            return 0;
        }

        //##############################
        // バトル順序
        //##############################
        static public int OrderInfoSort(OrderInfo rInfo, OrderInfo lInfo)
        {
            // 死亡していない方を前に.
            bool r_f = rInfo.funcActive;
            // Activity decides first: an entry whose funcActive is true against one whose is false
            // returns LEFT_DOWN, and the reverse returns LEFT_UP. Two entries with the same flag
            // go on to the boost check.
            bool l_f = lInfo.funcActive;

            if (r_f == false)
            {
                if (l_f == true)
                {
                    return LEFT_UP;
                }
            }
            else
            {
                if (l_f == false)
                {
                    return LEFT_DOWN;
                }
            }

            // ブーストタイムの項目に関しては、ブーストタイムのまま.
            bool rB = (rInfo.orderBoost > 0)
                       ? (rInfo.num == rInfo.orderBoost - 1)
                       : (false);
            // An entry counts as boosted only when orderBoost is positive and num equals
            // orderBoost minus one; for example orderBoost 3 and num 2 is boosted, while
            // orderBoost 0 or below never is.
            bool lB = (lInfo.orderBoost > 0)
                       ? (lInfo.num == lInfo.orderBoost - 1)
                       : (false);

            // A boosted entry against an unboosted one returns LEFT_DOWN; the reverse returns
            // LEFT_UP.
            if (rB == false)
            {
                if (lB == true)
                {
                    return LEFT_UP;
                }
            }
            else
            {
                if (lB == false)
                {
                    return LEFT_DOWN;
                }
            }

            // 速度が速い方を前に.
            if (rInfo.speed > lInfo.speed)
            {
                // Here the faster entry returns LEFT_DOWN, the opposite direction to the item
                // comparers; for example speed 12 against 8 returns -1.
                return LEFT_DOWN;
            }
            else if (rInfo.speed < lInfo.speed)
            {
                return LEFT_UP;
            }

            // 敵が後
            if (rInfo.ctype == eUType.PLAYE && lInfo.ctype == eUType.ENEMY)
            {
                // A player r against an enemy l returns LEFT_DOWN. Other mixes of differing ctype
                // values fall through and, since the cLabel check needs equal types, return 0.
                return LEFT_DOWN;
            }
            else if (rInfo.ctype == eUType.ENEMY && lInfo.ctype == eUType.PLAYE)
            {
                return LEFT_UP;
            }


            // 種類が同じだったら、cLabelで判定.
            if (rInfo.ctype == lInfo.ctype)
            {
                // Only same-type pairs reach cLabel, where the lower label returns LEFT_DOWN.
                if (rInfo.cLabel < lInfo.cLabel)
                {
                    return LEFT_DOWN;
                }
                else if (rInfo.cLabel > lInfo.cLabel)
                {
                    return LEFT_UP;
                }
            }

            return 0;
        }

        //##############################
        // 強化 | 装備
        //##############################
        static public int UpgradeEquipID(object r, object l)
        {
            // Both arguments must be CustomEquipInfo with a non-null pItemInfo. Keys run equip,
            // e_rune1, e_rune2, then the attached character, each with the higher value returning
            // LEFT_UP.
            var rInfo = (CustomEquipInfo)r;
            var lInfo = (CustomEquipInfo)l;

            if (rInfo.pItemInfo.equip > lInfo.pItemInfo.equip)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.equip < lInfo.pItemInfo.equip)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune1 > lInfo.pItemInfo.e_rune1)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune1 < lInfo.pItemInfo.e_rune1)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune2 > lInfo.pItemInfo.e_rune2)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune2 < lInfo.pItemInfo.e_rune2)
            {
                return LEFT_DOWN;
            }

            // An entry with a pCharaInfo against one without returns LEFT_UP; when both have one,
            // the higher s.CLabel returns LEFT_UP, and when neither has one the result is 0.
            if (rInfo.pCharaInfo != null && lInfo.pCharaInfo == null)
            {
                return LEFT_UP;
            }
            else if (rInfo.pCharaInfo == null && lInfo.pCharaInfo != null)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.pCharaInfo != null && lInfo.pCharaInfo != null)
            {
                if (rInfo.pCharaInfo.s.CLabel > lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_UP;
                }
                else if (rInfo.pCharaInfo.s.CLabel < lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_DOWN;
                }
            }

            // Reached when equip, both rune slots and the character label all match, or when
            // neither entry has a character.
            return 0;
        }

        /// <summary>
        /// Sorts by the equipment's language-specific sort index first; unlike ItemInfoEquipName,
        /// ties, and languages other than JP and EN, fall through to the same equip, rune and
        /// character keys as UpgradeEquipID.
        /// </summary>
        static public int UpgradeEquipName(object r, object l)
        {
            var rInfo = (CustomEquipInfo)r;
            var lInfo = (CustomEquipInfo)l;

            var rItem = ExcelDBController.GetData(rInfo.pItemInfo.equip);
            var lItem = ExcelDBController.GetData(lInfo.pItemInfo.equip);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rItem.SortID_JP > lItem.SortID_JP)
                {
                    return LEFT_UP;
                }
                else if (rItem.SortID_JP < lItem.SortID_JP)
                {
                    return LEFT_DOWN;
                }
            }
            if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rItem.SortID_EN > lItem.SortID_EN)
                {
                    return LEFT_UP;
                }
                else if (rItem.SortID_EN < lItem.SortID_EN)
                {
                    return LEFT_DOWN;
                }
            }

            // Reached on equal sort indexes and for languages other than JP and EN.
            if (rInfo.pItemInfo.equip > lInfo.pItemInfo.equip)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.equip < lInfo.pItemInfo.equip)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune1 > lInfo.pItemInfo.e_rune1)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune1 < lInfo.pItemInfo.e_rune1)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune2 > lInfo.pItemInfo.e_rune2)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune2 < lInfo.pItemInfo.e_rune2)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pCharaInfo != null && lInfo.pCharaInfo == null)
            {
                return LEFT_UP;
            }
            else if (rInfo.pCharaInfo == null && lInfo.pCharaInfo != null)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.pCharaInfo != null && lInfo.pCharaInfo != null)
            {
                if (rInfo.pCharaInfo.s.CLabel > lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_UP;
                }
                else if (rInfo.pCharaInfo.s.CLabel < lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        /// <summary>
        /// 新しい順.
        /// </summary>
        static public int UpgradeEquipOwned(object r, object l)
        {
            // Adds num6 as the first key, higher returning LEFT_UP, ahead of the full
            // UpgradeEquipID key chain, so only entries equal on every key return 0.
            var rInfo = (CustomEquipInfo)r;
            var lInfo = (CustomEquipInfo)l;

            if (rInfo.pItemInfo.num6 > lInfo.pItemInfo.num6)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.num6 < lInfo.pItemInfo.num6)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.equip > lInfo.pItemInfo.equip)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.equip < lInfo.pItemInfo.equip)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune1 > lInfo.pItemInfo.e_rune1)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune1 < lInfo.pItemInfo.e_rune1)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pItemInfo.e_rune2 > lInfo.pItemInfo.e_rune2)
            {
                return LEFT_UP;
            }
            else if (rInfo.pItemInfo.e_rune2 < lInfo.pItemInfo.e_rune2)
            {
                return LEFT_DOWN;
            }

            if (rInfo.pCharaInfo != null && lInfo.pCharaInfo == null)
            {
                return LEFT_UP;
            }
            else if (rInfo.pCharaInfo == null && lInfo.pCharaInfo != null)
            {
                return LEFT_DOWN;
            }
            else if (rInfo.pCharaInfo != null && lInfo.pCharaInfo != null)
            {
                if (rInfo.pCharaInfo.s.CLabel > lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_UP;
                }
                else if (rInfo.pCharaInfo.s.CLabel < lInfo.pCharaInfo.s.CLabel)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        //##############################
        // 強化 | ルーン
        //##############################
        static public int UpgradeRuneID(object r, object l)
        {
            // Same single-key rule as ItemInfoRuneID: higher rune returns LEFT_UP.
            var a = (ItemInfo)r;
            var b = (ItemInfo)l;

            if (a.rune > b.rune)
            {
                return LEFT_UP;
            }
            else if (a.rune < b.rune)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        /// <summary>
        /// Language-specific sort index of each rune's table row; equal indexes or other languages
        /// return 0.
        /// </summary>
        static public int UpgradeRuneName(object r, object l)
        {
            var rInfo = (ItemInfo)r;
            var lInfo = (ItemInfo)l;

            var rItem = ExcelDBController.GetData(rInfo.rune);
            var lItem = ExcelDBController.GetData(lInfo.rune);

            if (rLanguageSettings.language == rLanguageType.JP)
            {
                if (rItem.SortID_JP > lItem.SortID_JP)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_JP < lItem.SortID_JP)
                {
                    return LEFT_DOWN;
                }
            }
            if (rLanguageSettings.language == rLanguageType.EN)
            {
                if (rItem.SortID_EN > lItem.SortID_EN)
                {
                    return LEFT_UP;
                }

                if (rItem.SortID_EN < lItem.SortID_EN)
                {
                    return LEFT_DOWN;
                }
            }

            return 0;
        }

        /// <summary>
        /// num6 first, then rune; for example num6 1 against 4 returns LEFT_DOWN before rune is
        /// compared.
        /// </summary>
        static public int UpgradeRuneOwned(object r, object l)
        {
            var rInfo = (ItemInfo)r;
            var lInfo = (ItemInfo)l;

            if (rInfo.num6 > lInfo.num6)
            {
                return LEFT_UP;
            }

            if (rInfo.num6 < lInfo.num6)
            {
                return LEFT_DOWN;
            }

            if (rInfo.rune > lInfo.rune)
            {
                return LEFT_UP;
            }

            if (rInfo.rune < lInfo.rune)
            {
                return LEFT_DOWN;
            }

            return 0;
        }

        //##############################
        // ワールドマップ
        //##############################
        static public int WorldMapPointSortDS(WorldMap_Point rInfo, WorldMap_Point lInfo)
        {
            // Reads each point's world map table row, compares PopupIndexDS with the lower
            // returning LEFT_DOWN, then breaks ties on WorldMapLabel in the same direction.
            var rWMDB = rInfo.GetWorldMapDB();
            var lWMDB = lInfo.GetWorldMapDB();
            
            if (rWMDB.PopupIndexDS < lWMDB.PopupIndexDS)
            {
                return LEFT_DOWN;
            }
            else if (rWMDB.PopupIndexDS > lWMDB.PopupIndexDS)
            {
                return LEFT_UP;
            }
            else if (rWMDB.WorldMapLabel < lWMDB.WorldMapLabel)
            {
                return LEFT_DOWN;
            }
            else if (rWMDB.WorldMapLabel > lWMDB.WorldMapLabel)
            {
                return LEFT_UP;
            }
            return 0;
        }

        /// <summary>
        /// Identical to WorldMapPointSortDS except that it reads PopupIndexCS, so the two can give
        /// different orders for the same points.
        /// </summary>
        static public int WorldMapPointSortCS(WorldMap_Point rInfo, WorldMap_Point lInfo)
        {
            var rWMDB = rInfo.GetWorldMapDB();
            var lWMDB = lInfo.GetWorldMapDB();

            if (rWMDB.PopupIndexCS < lWMDB.PopupIndexCS)
            {
                return LEFT_DOWN;
            }
            else if (rWMDB.PopupIndexCS > lWMDB.PopupIndexCS)
            {
                return LEFT_UP;
            }
            else if (rWMDB.WorldMapLabel < lWMDB.WorldMapLabel)
            {
                return LEFT_DOWN;
            }
            else if (rWMDB.WorldMapLabel > lWMDB.WorldMapLabel)
            {
                return LEFT_UP;
            }
            return 0;
        }

        /// <summary>
        /// Typed twin of CharaInfoCLabel: no cast is needed, and the higher s.CLabel returns
        /// LEFT_UP.
        /// </summary>
        static public int CHARA_DATA_CLabel(CharaInfo rInfo, CharaInfo lInfo)
        {
            if (rInfo.s.CLabel > lInfo.s.CLabel)
            {
                return LEFT_UP;
            }
            else if (rInfo.s.CLabel < lInfo.s.CLabel)
            {
                return LEFT_DOWN;
            }
            return 0;
        }
    }
}
