using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_420 : SkillFuncBase
{
    /// <summary>
    /// 대지 타게팅 여부
    /// </summary>
    public override bool GetType_TargetToGround()
    {
        return true;
    }

    /// <summary>
    /// 스킬을 사용 가능한지 리턴한다.
    /// 다른 스킬과의 관계가 있는 경우 재정의 할것
    /// </summary>
    /// <returns></returns>
    public override bool UseCheck(CharaInfo pUse)
    {
        //플레이어만 사용 가능
        if ( pUse.s.UType != eUType.PLAYE ){ return false; }

        //이미 소환 중임
        if ( pUse.IsState(StateLabel.OTH_SUMMON) &&  m_ParamA != pUse.GetStateParamA(StateLabel.OTH_SUMMON) ){ return false; }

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

        //이동 불가능 맵인 경우 타겟으로 선택할 수 없다.
        MapObjectInfo pMapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if ( pMapObject != null )
        {
            var pMapObjectDB = ExcelDBController.GetData(pMapObject.label);

            if ( pMapObjectDB != null && pMapObjectDB.MoveOk == false ){ return false; }
        }

        //소환해야 하는 캐릭터의 정보를 가져온다.
        var pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);

        //사용 가능 범위 안에 있는지 체크
        return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pCharaDB.MoveType);
    }
    
    /// <summary>
    /// 스킬 배울때 거기에 맞춰서 파라메터를 셋팅한다.
    /// </summary>
    /// <param name="pUse"></param>
    /// <param name="damage_info"></param>
    /// <returns></returns>
    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        //소환해야 하는 캐릭터의 정보를 가져온다.
        Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
        //이미 소환한 캐릭터가 있으면 지운다.
        DeleteSummonChara(pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA , pCharaDB.CharaLabel);

        //소환될 몬스터를 생성한다.
        CharaInfo pChara = new CharaInfo();
        pChara.InitCharaData(pCharaDB.CharaLabel, pUse.s.Lv, false, m_SkillLv + 1 );
        pChara.isLoad = true;
        //모델을 생성한다.
        yield return( CreateCharaModel(pChara, pTargetMap , pUse.s.Direct) );

        //유저 리스트에 넣는다.
        if ( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Contains(pChara) == false){
            lorriMex.RLib.AddEx(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PlayerList, pChara);
        }
        if ( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Contains(pChara) == false){
            lorriMex.RLib.AddEx(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList, pChara);
        }

        //타겟우선도 조정
        pChara.s.Hate = m_ParamB;

        // Only a player summon of SummonType 2 in OPERATION_025 can act and move right away.
        if ( pUse.s.UType == eUType.PLAYE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.operation == OperationLabel.OPERATION_025 &&  pCharaDB.SummonType == 2 ){
            pChara.s.FuncActv = true;
            pChara.s.FuncMove = true;
            pChara.s.FuncNum = 0;
            pChara.s.FuncMax = 1;
        }
        else{
            pChara.s.FuncActv = false;
            pChara.s.FuncMove = false;
            pChara.s.FuncNum = 1;
            pChara.s.FuncMax = 1;
        }

        //스킬 쿨타임을 준다.
        pUse.SetStateParam(StateLabel.OTH_SUMMON, m_ParamA, 5, eTurnType.ALL, 1 );
        // The summon stores its caster's label so it can be found and replaced on recast.
        pChara.SetStateParam(StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5);

        //턴순서 리스 갱신
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();

        //턴순서 리스트 갱신
        Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();

        //전투화면 전력 게이지 갱신
        Scene_Battle_Behaviour.R.battle.SetMainColorPower();

    }
}
