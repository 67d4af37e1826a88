/*
 * Moves a target character to pTargetMap with an animated move, in the range given by m_ParamA and
 * m_ParamB. TargetCheck accepts only an occupied tile whose map object allows movement, and only
 * an occupant of size 1 without SKILL_625_ENEMY_PASSIVENOMOVE.
 */
using lorriMex;

public class SkillFunc_499 : SkillFuncBase
{
    public override bool GetType_TargetToCharaAndGround()
    {
        return true;
    }

    public override int GetOverride_LenMin()
    {
        return m_ParamA;
    }

    public override int GetOverride_LenMax()
    {
        return m_ParamB;
    }

    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        CharaInfo charaInfo = pTargetMap.GetCharaInfo();
        if (charaInfo == null)
        {
            return false;
        }

        MapObjectInfo mapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if (mapObject != null)
        {
            MapObject data = ExcelDBController.GetData(mapObject.label);
            if (data != null && !data.MoveOk)
            {
                return false;
            }
        }

        // Larger characters are rejected; only CHARA_SIZE 1 passes.
        if (charaInfo.GetParam(eCharaParam.CHARA_SIZE) != 1)
        {
            return false;
        }

        if (charaInfo.IsPassiveSkillToEquip(SkillLabel.SKILL_625_ENEMY_PASSIVENOMOVE))
        {
            return false;
        }

        return true;
    }

    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, MapInfo pTargetMap)
    {
        // The camera follows the character being moved.
        Scene_Battle_Behaviour.R.mapCamera.SetAttach(pTarget);
        // Map registration waits for the move to finish; chip and ZOC data are rebuilt afterward
        // because occupancy has changed.
        yield return CharaMove_Template(pTarget, pTargetMap.x, pTargetMap.y, 40f, add_height: true);
        Scene_Battle_Behaviour.R.battle.SetMapChara(pTarget, pTargetMap.x, pTargetMap.y);
        Scene_Battle_Behaviour.R.battle.InitBattleChipAll();
        Scene_Battle_Behaviour.R.battle.SetZoc();
    }
}
