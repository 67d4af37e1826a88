/*
 * Allows targeting only an empty ground cell holding a map object that is a treasure box. The box
 * must not already be opened according to MapObjectOpen.
 */
using lorriMex;

public class SkillFunc_473 : SkillFuncBase
{
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		//対象マスにキャラがいないこと
		if(pTargetMap.GetCharaInfo(true) != null)	return false;
		//対象マスに宝箱がいること
		MapObjectInfo work_mapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		// MapObjectOpen is indexed by the object's label, and a value of 1 counts as opened.
		if(work_mapObjectInfo == null || GlobalParam.I.s.MapObjectOpen[(int)work_mapObjectInfo.label] == 1)	return false;
		MapObject work_mapObjectDB = ExcelDBController.GetData((MapObjectLabel)work_mapObjectInfo.label);
		if(!work_mapObjectDB.TreasureBox)	return false;
		
		return true;
	}
}
