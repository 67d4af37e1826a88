using UnityEngine;


/// <summary>
/// 指定した場所が宝箱か確認する
/// </summary>
public class SkillFunc_425 : SkillFuncBase
{
    /// <summary>
    /// 대지 타게팅 여부
    /// </summary>
    public override bool GetType_TargetToGround()
    {
        return true;
    }

    /// <summary>
    /// 타게팅 조건에 만족하는지 리턴한다.
    /// 재정의해서 사용한다.
    /// </summary>
    /// <param name="pTargetMap"></param>
    /// <returns></returns>
    public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type=eTargetType.NONE)
    {
        //대상 장소에 캐릭터가 있으면 타깃으로 할 수 없다.
        if ( pTargetMap.GetCharaInfo() != null ){ return false; }

        //맵오브젝트
        MapObjectInfo pMapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        // Only unopened map objects count, tracked by label in MapObjectOpen where 1 means opened.
        if ( pMapObject == null || lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[(int)pMapObject.label] == 1 ){ return false; }

        // Only objects whose row is marked as a treasure box are valid targets.
        if ( !ExcelDBController.GetData(pMapObject.label).TreasureBox ){ return false; }

        return true;
    }

}
