/*
 * Summons the character chosen by m_ParamA onto an empty reachable tile. UseCheck and TargetCheck
 * work as in the other summon skill. This summon takes no equipment, skills or HP/MP from the
 * caster: it gets only SKILL_061_HEAVYKNIGHT_ZOC at level 1 and auto-equipped passives. OTH_SUMMON
 * on the caster and OTH_SUMMON_CHARA on the summon link the pair.
 */
using lorriMex;

public class SkillFunc_504 : SkillFuncBase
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
        // Recasting is allowed only for the same summon label; a different active summon blocks
        // the skill.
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
        return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, data.MoveType);
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
        // Clears the caster's previous summon of this label before the replacement is created.
        DeleteSummonChara(pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA, pCharaDB.CharaLabel);

        CharaInfo pChara = new CharaInfo();
        pChara.InitCharaData(pCharaDB.CharaLabel, pUse.s.Lv, set_flag: false, m_SkillLv + 1);
        pChara.isLoad = true;
        yield return CreateCharaModel(pChara, pTargetMap, pUse.s.Direct);

        // Added only after the model coroutine finishes, with Contains guards against double
        // listing.
        if (!GlobalParam.I.PlayerList.Contains(pChara))
        {
            GlobalParam.I.PlayerList.AddEx(pChara);
        }
        if (!GlobalParam.I.BattlePlayerList.Contains(pChara))
        {
            GlobalParam.I.BattlePlayerList.AddEx(pChara);
        }

        // The ZOC skill is set before the passive list is rebuilt and auto-equipped, so the
        // rebuilt list includes it.
        pChara.SetSkillLv(SkillLabel.SKILL_061_HEAVYKNIGHT_ZOC, 1);
        pChara.SetPassiveSkillList();
        pChara.AutoEquipPassiveSkill();

        // FuncNum 0 with both flags on applies only to a player caster in OPERATION_025 when
        // SummonType is 2.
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

        pUse.SetStateParam(StateLabel.OTH_SUMMON, m_ParamA, 5);
        pChara.SetStateParam(StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5);

        // Turn order and UI are refreshed after registration so the summon appears in them.
        GlobalParam.I.CreateBattleOrderList();
        Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
        Scene_Battle_Behaviour.R.battle.SetMainColorPower();
    }
}
