/*
 * Lets an item be used only on a ground cell that holds no character and has a map object whose
 * database entry is a TreasureBox.
 */
using UnityEngine;

// 晶糖箱への使用
public class ItemFunc_035 : ItemFuncBase
{
    // 対象マスへの設置型
    public override bool GetType_TargetToGround()
    {
        return true;
    }
    public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE )
    {
        // キャラクターがいたら対象にならない
        if ( pTargetMap.GetCharaInfo( true ) != null )
            return false;

        MapObjectInfo pMapObj = Scene_Battle_Behaviour.R.battle.GetMapObject( pTargetMap.x, pTargetMap.y );

        // An empty cell, or one whose object's label has a MapObjectOpen entry of 1, is rejected
        // before the database lookup, so GetData never receives a null object.
        if ( pMapObj == null || GlobalParam.I.s.MapObjectOpen[ (int)pMapObj.label ] == 1 )
            return false;

        // 晶糖箱にしか使えない
        if ( !ExcelDBController.GetData( pMapObj.label ).TreasureBox )
            return false;

        return true;
    }
}
