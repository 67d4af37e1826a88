/*
 * Summons the character whose database label is m_ParamA onto an empty ground cell. UseCheck
 * allows only player-type users, and refuses while an OTH_SUMMON state with a different parameter
 * is active. TargetCheck rejects occupied cells, map objects that block movement, and cells the
 * summon's move type cannot stop on. SetSkillParam deletes the earlier summon, then builds and
 * places the new one. It adds it to both player lists, tags user and summon with summon states,
 * and rebuilds the turn order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 召喚魔　地属性　小空キャラを召喚する　壊される可能性有り
public class SkillFunc_432 : SkillFuncBase
{
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	public override bool UseCheck( CharaInfo pUse )
	{
		// 発動一者が、プレイヤーの場合のみ発動可能
		if( pUse.s.UType != eUType.PLAYE ) return false;

		// Recasting the same summon, with the same parameter, stays allowed.
		if( 	pUse.IsState( StateLabel.OTH_SUMMON ) == true
			&& 	pUse.GetStateParamA( StateLabel.OTH_SUMMON ) != m_ParamA 
		) 	return false;

		return true;
	}
	
	public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE )
	{
		// 向かいのマスがキャラだったらNG
		CharaInfo pChara = pTargetMap.GetCharaInfo( true );

		if( pChara != null ) return false;


		// 向かいが移動除外セルだったらNG
		MapObjectInfo pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject( pTargetMap.x, pTargetMap.y );
		
		if( pMapObjectInfo != null )
		{
			// マップオブジェ属性にあわせてNG時は、移動先不可
			MapObject pMapObject = ExcelDBController.GetData( pMapObjectInfo.label );
			if( pMapObject != null )
			{
				if( pMapObject.MoveOk == false ) return false;
			}
		}


		// サイズ戻りマスに移動可能かのチェック
		Chara pCharaDB = ExcelDBController.GetData( (CharaLabel)m_ParamA );
		// The cell is checked for a 1x1 body with the summoned character's move type, not the
		// user's.
		if( pUse.CheckLenMoveStopCheckSet( pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pCharaDB.MoveType ) == false ) return false;


		return true;
	}
	

	


	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info )
	{

		Chara pCharaDB = ExcelDBController.GetData( (CharaLabel)m_ParamA );


		// 今まで出現させたキャラを削除する
		DeleteSummonChara( pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA, pCharaDB.CharaLabel );


		// キャラ作成
		CharaInfo pChara = new CharaInfo();
		// The summon takes the user's level and receives m_SkillLv+1 as its skill level.
		pChara.InitCharaData( pCharaDB.CharaLabel, pUse.s.Lv, false, m_SkillLv+1 );
		pChara.isLoad = true;


		// キャラモデル表示共通処理
		yield return CreateCharaModel( pChara, pTargetMap, pUse.s.Direct );

		
		// 行動制限中でも異常回復の足しになるように……
		if( SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Contains( pChara ) == false )
		{
			// The Contains checks keep the summon from being added to either list twice.
			RLib.AddEx( SingletonMonoBehaviour<GlobalParam>.I.PlayerList, pChara );
		}
		if( SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Contains( pChara ) == false )
		{
			RLib.AddEx( SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList, pChara );
		}
		


		// オートフラグ等
		if( 	pUse.s.UType == eUType.PLAYE
			&&	SingletonMonoBehaviour<GlobalParam>.I.s.operation == OperationLabel.OPERATION_025
			&&	pCharaDB.SummonType == 2
		)
		{
			// Only a player user in OPERATION_025 with SummonType 2 gets FuncActv and FuncMove set
			// to true and FuncNum 0. Every other case sets them false, with FuncNum already equal
			// to FuncMax.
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
		
		
		// ステート設定
		pUse.SetStateParam( StateLabel.OTH_SUMMON, m_ParamA, 5, eTurnType.ALL );
		pChara.SetStateParam( StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5 );



		// 順番表示に召喚キャラの行動表示
		SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();
	}
}
