/*
 * Teleports the user to an empty ground cell. The target check refuses occupied cells, cells whose
 * map object forbids movement, and cells the user could not normally stop on; the coroutine then
 * places the user there and refreshes the map.
 */
using System.Collections;

public class SkillFunc_342 : SkillFuncBase {
	/// <summary>
	/// 地面用ならtrue
	/// </summary>
	public override bool GetType_TargetToGround(){ return true; }

	/// <summary>
	/// 移動できる場所でキャラがいないとこ
	/// </summary>
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE){
		//誰かいる場合ダメ
		if( pTargetMap.GetCharaInfo(true) != null ){ return false; }
		//移動できない場所はダメ
		MapObjectInfo map_obj = Scene_Battle_Behaviour.R.battle.GetMapObject( pTargetMap.x, pTargetMap.y );
		// A cell with no map object, or one not found in the database, passes this test.
		if( map_obj != null ){
			MapObject map_db = ExcelDBController.GetData(map_obj.label);
			if( map_db != null && !map_db.MoveOk ){ return false; }
		}
		//キャラ指定
		eMoveType pMoveType = (eMoveType)pUse.GetParam(eCharaParam.MOVE_TYPE);
		// Size and move type come from the user, so the final check asks whether this particular
		// character could normally stop on the cell.
		eCharaSize pCharaSize = (eCharaSize)pUse.GetParam(eCharaParam.CHARA_SIZE);
		//通常の移動可能かどうか
		return pUse.CheckLenMoveStopCheckSet( pTargetMap.x, pTargetMap.y, pCharaSize, pMoveType );
	}

	/// <summary>
	/// 自分の場所を対象の場所にする
	/// </summary>
	public override IEnumerator SetSkillParam (CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info){
		//出現
		Scene_Battle_Behaviour.R.battle.SetMapChara( pUse, pTargetMap.x, pTargetMap.y );
		//攻撃追加時の基準点変更
		if( pUse.s.FuncMove ){
			pUse.s.BackX = pTargetMap.x;
			pUse.s.BackY = pTargetMap.y;
		}
		//チップ色変更
		Scene_Battle_Behaviour.R.battle.InitBattleChipAll();
		Scene_Battle_Behaviour.R.battle.SetZoc();
		yield break;
	}
	
}
