/*
 * Summons the character labelled m_ParamA onto an empty, reachable ground cell, and only a player
 * unit can use it. SetSkillParam first removes the caster's previous elemental summon. It then
 * creates and loads the new character and puts it in both player lists. It ties caster and summon
 * together with OTH_ELEMENTAL states holding the adjusted MP value, and rebuilds the turn order.
 */
using lorriMex;
using System.Collections;

public class SkillFunc_469 : SkillFuncBase
{
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	public override bool UseCheck(CharaInfo pUse)
	{
		//プレイヤー以外は使わない
		if(pUse.s.UType != eUType.PLAYE)	return false;
		return true;
	}

	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		// An occupied cell can't receive the summon.
		if(pTargetMap.GetCharaInfo(true) != null)	return false;
		MapObjectInfo work_mapObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		// The cell is refused only when its map object has a DB entry with MoveOk false.
		if(work_mapObject != null)
		{
			MapObject work_mapObjectDB = ExcelDBController.GetData((MapObjectLabel)work_mapObject.label);
			if(work_mapObjectDB != null)
			{
				if(!work_mapObjectDB.MoveOk)	return false;
			}
		}
		Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
		// Range is checked as a 1x1 unit using the summon's move type.
		return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pCharaDB.MoveType);
	}

	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		Chara pCharaDB = ExcelDBController.GetData((CharaLabel)m_ParamA);
		
		//既に召喚している召喚キャラを削除(召喚解除は不具合防止で行わない)
		DeleteSummonChara(pUse.s.CLabel, StateLabel.OTH_ELEMENTAL_CHARA, CharaLabel.NONE);
		
		CharaInfo pChara = new CharaInfo();
		// The caster's level is used, along with the skill level plus one.
		pChara.InitCharaData(pCharaDB.CharaLabel, pUse.s.Lv, false, m_SkillLv + 1, RandomNameLabel.NONE, JobLabel.NONE, JobLabel.NONE);
		pChara.isLoad = true;
		//モデルの読み込み
		yield return CreateCharaModel(pChara, pTargetMap, pUse.s.Direct);
		//行動キャラリストに登録
		if(!GlobalParam.I.PlayerList.Contains(pChara))
		{
			// Both list additions are guarded by Contains, so no duplicates are added.
			GlobalParam.I.PlayerList.AddEx(pChara);
		}
		if(!GlobalParam.I.BattlePlayerList.Contains(pChara))
		{
			GlobalParam.I.BattlePlayerList.AddEx(pChara);
		}
		//召喚キャラを自由にするオペレーション
		if(pUse.s.UType == eUType.PLAYE && GlobalParam.I.s.operation == OperationLabel.OPERATION_025 && pCharaDB.SummonType == 2)
		{
			// Free action at summon time needs all three: a player caster, OPERATION_025 and
			// SummonType 2. Every other case gives FuncNum 1 of FuncMax 1 with both flags false.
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

		// The passive adds its A value to m_ParamB, e.g. 8 + (-2) = 6. The result is the value
		// stored on both linked states.
		int changeMp = m_ParamB;
		//エレメタルコスト変更パッシブ
		if(pUse.IsPassiveSkillToEquip(SkillLabel.SKILL_467_KAMIILAH_ELEMENTALMPCOST))	changeMp += pUse.GetSkillParamA(SkillLabel.SKILL_467_KAMIILAH_ELEMENTALMPCOST);
		// The caster records which summon it made and the summon records its caster's label. That
		// caster label is how the summon is found again later.
		pUse.SetStateParam(StateLabel.OTH_ELEMENTAL, m_ParamA, changeMp, eTurnType.ALL, 1);
		pChara.SetStateParam(StateLabel.OTH_ELEMENTAL_CHARA, (int)pUse.s.CLabel, changeMp, eTurnType.ALL, 1);
		
		//オーダーリストを作成
		GlobalParam.I.CreateBattleOrderList();
		//Mapにオーダーリストを渡す
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();
	}

}
