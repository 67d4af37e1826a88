/// <summary>
/// Moves the user to a ground target. TargetCheck accepts an empty cell whose map object, if any,
/// allows movement, and which CheckLenMoveStopCheckSet clears for the user's size and move type.
/// SetSkillParam places the user there and updates BackX/BackY when FuncMove is set.
/// </summary>
public class SkillFunc_216 : SkillFuncBase
{
	public override bool GetType_TargetToGround()
	{
		return true;
	}
	
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		if (pTargetMap.GetCharaInfo(true) != null)
		{
			return false;
		}
		MapObjectInfo pObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		if (pObject != null)
		{
			MapObject pMapObjectData = ExcelDBController.GetData(pObject.label);
			if (pMapObjectData != null && !pMapObjectData.MoveOk)
			{
				return false;
			}
		}
		eMoveType move_type = (eMoveType)pUse.GetParam(eCharaParam.MOVE_TYPE, null, false);
		eCharaSize size = (eCharaSize)pUse.GetParam(eCharaParam.CHARA_SIZE, null, false);
		return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, size, move_type);
	}
	
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		Scene_Battle_Behaviour.R.battle.SetMapChara(pUse, pTargetMap.x, pTargetMap.y, true);
		if (pUse.s.FuncMove)
		{
			pUse.s.BackX = pTargetMap.x;
			pUse.s.BackY = pTargetMap.y;
		}
		// These rebuild after SetMapChara so that they see the user's new position.
		Scene_Battle_Behaviour.R.battle.InitBattleChipAll(null);
		Scene_Battle_Behaviour.R.battle.SetZoc();
		yield break;
	}
}
