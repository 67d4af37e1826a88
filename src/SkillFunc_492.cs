/*
 * Summons a player-side character, chosen by m_ParamA, onto an empty reachable tile. SetSkillParam
 * first removes the caster's earlier summon of that label. It then waits for the new model, lists
 * the summon, and copies the caster's equipment, capped skills, equipped passives and HP/MP.
 * OTH_SUMMON on the caster, which UseCheck reads back, and OTH_SUMMON_CHARA on the summon tie the
 * pair before the turn order is rebuilt.
 */
using lorriMex;
public class SkillFunc_492 : SkillFuncBase
{
    public override bool GetType_TargetToGround()
    {
        return true;
    }

    public override bool UseCheck(CharaInfo pUse)
    {
        if (pUse.s.UType != eUType.PLAYE)
        {
            return false;
        }
        // A caster already holding OTH_SUMMON for a different summon label cannot cast; the same
        // label is allowed and replaces the old summon.
        if (pUse.IsState(StateLabel.OTH_SUMMON) && pUse.GetStateParamA(StateLabel.OTH_SUMMON) != m_ParamA)
        {
            return false;
        }
        return true;
    }

    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        if (pTargetMap.GetCharaInfo() != null)
        {
            return false;
        }

        MapObjectInfo mapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if (mapObject != null)
        {
            MapObject data2 = ExcelDBController.GetData(mapObject.label);
            if (data2 != null && !data2.MoveOk)
            {
                return false;
            }
        }

        Chara data = ExcelDBController.GetData((CharaLabel)m_ParamA);
        // Reachability is tested as a 1x1 body with the summon's own movement type, not the
        // caster's.
        return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, data.MoveType);
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
        // Runs before the new character exists, so only the earlier summon with this label is
        // removed.
        DeleteSummonChara(pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA, pCharaDB.CharaLabel);

        CharaInfo pChara = new CharaInfo();
        pChara.InitCharaData(pCharaDB.CharaLabel, pUse.s.Lv, set_flag: false, m_SkillLv + 1);
        pChara.isLoad = true;
        yield return CreateCharaModel(pChara, pTargetMap, pUse.s.Direct);

        if (!GlobalParam.I.PlayerList.Contains(pChara))
        {
            GlobalParam.I.PlayerList.AddEx(pChara);
        }
        if (!GlobalParam.I.BattlePlayerList.Contains(pChara))
        {
            GlobalParam.I.BattlePlayerList.AddEx(pChara);
        }

        for (int i = 0; i < pUse.s.EquipInfo.Length; i++)
        {
            pChara.s.EquipInfo[i] = pUse.s.EquipInfo[i].CreateCopy();
        }

        for (int j = 0; j < pUse.s.SkillList.Count; j++)
        {
            // This skill itself is not handed down, so the summon cannot cast it.
            if (pUse.s.SkillList[j].SkillLabel != SkillLabel.SKILL_492_ABBAAS_SHADOWABBAAS)
            {
                int num = pUse.s.SkillList[j].Lv4;
                // Levels are capped at m_SkillLv and then stored plus one: a stored Lv4 of 7 with
                // m_SkillLv 3 becomes SetSkillLv(label, 4).
                if (num > m_SkillLv)
                {
                    num = m_SkillLv;
                }
                pChara.SetSkillLv(pUse.s.SkillList[j].SkillLabel, num + 1);
            }
        }
        pChara.SetActiveSkillList();
        pChara.SetPassiveSkillList();

        for (int k = 0; k < pUse.s.EquipPassive.Length; k++)
        {
            pChara.s.EquipPassive[k] = pUse.s.EquipPassive[k];
        }

        // Only a player caster in OPERATION_025 with a SummonType 2 summon gets FuncNum 0 with
        // both flags on; otherwise FuncNum starts equal to FuncMax.
        if (pUse.s.UType == eUType.PLAYE && GlobalParam.I.s.operation == OperationLabel.OPERATION_025 && pCharaDB.SummonType == 2)
        {
            pChara.s.FuncActv = true;
            pChara.s.FuncMove = true;
            pChara.s.FuncNum = 0;
            pChara.s.FuncMax = 1;
        }
        else
        {
            pChara.s.FuncActv = false;
            pChara.s.FuncMove = false;
            pChara.s.FuncNum = 1;
            pChara.s.FuncMax = 1;
        }

        int param = pChara.GetParam(eCharaParam.HP);
        int param2 = pChara.GetParam(eCharaParam.MP);
        // Current HP and MP come from the caster, clamped to the summon's own maxima: caster HP
        // 500 against a summon max of 320 gives 320.
        pChara.s.HpNow = pUse.s.HpNow;
        pChara.s.MpNow = pUse.s.MpNow;
        if (pChara.s.HpNow > param)
        {
            pChara.s.HpNow = param;
        }
        if (pChara.s.MpNow > param2)
        {
            pChara.s.MpNow = param2;
        }

        pUse.SetStateParam(StateLabel.OTH_SUMMON, m_ParamA, 5);
        pChara.SetStateParam(StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5);
        pChara.SetStateParam(StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4);

        GlobalParam.I.CreateBattleOrderList();
        Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
        Scene_Battle_Behaviour.R.battle.SetMainColorPower();
    }
}
