/*
 * Summons the character whose CharaLabel is m_ParamA onto an empty ground cell. UseCheck allows
 * only users whose UType is PLAYE and who have no OTH_SUMMON for a different label. TargetCheck
 * rejects occupied cells, map objects with MoveOk false, and cells that CheckLenMoveStopCheckSet
 * refuses for the summon's MoveType. SetSkillParam removes an earlier summon, builds and places
 * the new one, adds it to both player lists, sets its action flags and links summoner and summon
 * through states before the battle order is rebuilt.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_528 : SkillFuncBase
{
	//地面ターゲット
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	public override bool UseCheck( CharaInfo pUse )
	{
		//モンスターは使用しない
		if( pUse.s.UType != eUType.PLAYE )
		{
			return false;
		}

	    //既に別のキャラを召喚している場合は、召喚できない
	    if( pUse.IsState( StateLabel.OTH_SUMMON ) && 
	    	pUse.GetStateParamA( StateLabel.OTH_SUMMON ) !=  m_ParamA )
	    {
	    	return false;
	    }

	    return true;
	}

	public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap , eTargetType override_type = eTargetType.NONE )
	{
	    if( pTargetMap.GetCharaInfo( true ) != null )
	    {
	        return false;
	    }

	    //指定マップオブジェクトにモンスターは配置不可
	    MapObjectInfo pMapObject = Scene_Battle_Behaviour.R.battle.GetMapObject( pTargetMap.x, pTargetMap.y );
	    // A cell with no map object, or whose object has no DB entry, passes this check.
	    if( pMapObject != null )
	    {
		    MapObject pObjectDB = ExcelDBController.GetData( pMapObject.label );
		    if( pObjectDB != null )
		    { 
		        if( pObjectDB.MoveOk == false )
		        {
			    	return false;
			    }
		    }
	    }

		Chara pCharaDB = ExcelDBController.GetData( ( CharaLabel )m_ParamA );
		return pUse.CheckLenMoveStopCheckSet( pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pCharaDB.MoveType );
	}

	public override IEnumerator SetSkillParam( CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info )
	{
		//生成を行うキャラ
		Chara pCharaDB = ExcelDBController.GetData( ( CharaLabel )m_ParamA );

		//先に前の分を消す
		//参照切れ対策
		DeleteSummonChara( pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA, pCharaDB.CharaLabel );

		CharaInfo pChara = new CharaInfo();
		// The summon takes the user's Lv, and m_SkillLv + 1 is passed as the last argument.
		pChara.InitCharaData( pCharaDB.CharaLabel, pUse.s.Lv, false, m_SkillLv + 1 );
		pChara.isLoad = true;
		yield return CreateCharaModel( pChara, pTargetMap, pUse.s.Direct );
		// The Contains checks keep the summon from being added twice to PlayerList or
		// BattlePlayerList.
		if( !GlobalParam.I.PlayerList.Contains( pChara ) )
		{
		    GlobalParam.I.PlayerList.AddEx( pChara );
		}
		if( !GlobalParam.I.BattlePlayerList.Contains( pChara ) )
		{
		    GlobalParam.I.BattlePlayerList.AddEx( pChara );
		}

	    //プレイヤー操作をできる設定に
		if( pUse.s.UType == eUType.PLAYE && 
			GlobalParam.I.s.operation == OperationLabel.OPERATION_025 &&
	    	pCharaDB.SummonType == 2 )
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

		// The user's OTH_SUMMON stores m_ParamA, which UseCheck compares against. The summon's
		// OTH_SUMMON_CHARA stores the user's CLabel.
		pUse.SetStateParam( StateLabel.OTH_SUMMON, m_ParamA, 5, eTurnType.ALL, 1 );
		pChara.SetStateParam( StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5 );

		//行動順リストに追加
		GlobalParam.I.CreateBattleOrderList();
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();

		//メインのしろっぽさを変更
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();
	}
}
