/*
 * Summons the m_ParamA character onto an empty, reachable ground cell, for player units only.
 * Unlike the elemental summons, it deletes the earlier summon by state OTH_SUMMON_CHARA and the
 * summon's label. It sets the new summon's hate directly to m_ParamB. The caster holds OTH_SUMMON,
 * and the summon holds OTH_SUMMON_CHARA for 5 turns.
 */
using lorriMex;
using System.Collections;

public class SkillFunc_480 : SkillFuncBase
{
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	public override bool UseCheck(CharaInfo pUse)
	{
		//プレイヤー以外は使わない
		if(pUse.s.UType != eUType.PLAYE)	return false;
		// A caster already holding OTH_SUMMON may only recast for the same summon label. A
		// different label blocks the skill.
		if(pUse.IsState(StateLabel.OTH_SUMMON) && pUse.GetStateParamA(StateLabel.OTH_SUMMON) != m_ParamA)	return false;
		return true;
	}

	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		if(pTargetMap.GetCharaInfo(true) != null)	return false;
		MapObjectInfo work_mapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		if(work_mapObject != null)
		{
			MapObject work_mapObjectDB = ExcelDBController.GetData((MapObjectLabel)work_mapObject.label);
			if(work_mapObjectDB != null)
			{
				// Only a map object whose DB entry has MoveOk false blocks the cell.
				if(!work_mapObjectDB.MoveOk)	return false;
			}
		}
		Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
		return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pCharaDB.MoveType);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
		
		//既に召喚している召喚キャラを削除(召喚解除は不具合防止で行わない)
		DeleteSummonChara(pUse.s.CLabel, StateLabel.OTH_SUMMON_CHARA, pCharaDB.CharaLabel);
		
		CharaInfo pChara = new CharaInfo();
		// The summon uses the caster's level, and skill level plus one is passed as an extra init
		// value.
		pChara.InitCharaData(pCharaDB.CharaLabel, pUse.s.Lv, false, m_SkillLv + 1, RandomNameLabel.NONE, JobLabel.NONE, JobLabel.NONE);
		pChara.isLoad = true;
		//モデルの読み込み
		yield return CreateCharaModel(pChara, pTargetMap, pUse.s.Direct);
		//行動キャラリストに登録
		if(!GlobalParam.I.PlayerList.Contains(pChara))
		{
			// The Contains checks keep either list from getting this summon twice.
			GlobalParam.I.PlayerList.AddEx(pChara);
		}
		if(!GlobalParam.I.BattlePlayerList.Contains(pChara))
		{
			GlobalParam.I.BattlePlayerList.AddEx(pChara);
		}
		//召喚キャラのヘイトそのものを指定
		pChara.s.Hate = m_ParamB;
		//召喚キャラを自由にするオペレーション
		if(pUse.s.UType == eUType.PLAYE && GlobalParam.I.s.operation == OperationLabel.OPERATION_025 && pCharaDB.SummonType == 2)
		{
			// Free action at once needs a player caster in OPERATION_025 with a SummonType 2
			// summon. Otherwise FuncNum starts at 1 of 1.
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
		// The caster's A value is the summon label that UseCheck reads back. The summon stores the
		// caster's label and lasts 5 turns.
		pUse.SetStateParam(StateLabel.OTH_SUMMON, m_ParamA, 5, eTurnType.ALL, 1);
		pChara.SetStateParam(StateLabel.OTH_SUMMON_CHARA, (int)pUse.s.CLabel, eTurnType.TURN, 5);
		
		//オーダーリストを作成
		GlobalParam.I.CreateBattleOrderList();
		//Mapにオーダーリストを渡す
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();
	}

}
