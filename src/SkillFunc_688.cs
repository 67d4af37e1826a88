/*
 * Summon skill for enemies. UseCheck lets an enemy use it only while its SummonNum is below ParamC
 * and the count of enemies in the MAP battle state is small enough. TargetCheck needs an empty
 * tile that any map object on it allows movement into and that the user can reach with its own
 * move type. SetSkillParam picks a random positive ID from ParamA and builds a MAP_ENEMY that
 * takes level, AI group, direction and AI type from the user. It then creates the model, registers
 * it in EnemyList and leaves it unable to act. Last it rebuilds the turn order and UI and counts
 * the summon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

//召喚する
public class SkillFunc_688 : SkillFuncBase
{
	public override bool GetType_TargetToGround() { return(true); } //発動対象になるのは影以外の床

	public override bool UseCheck(CharaInfo pUse)
	{
		if(pUse.s.UType != eUType.ENEMY) return(false);

		//召喚数
		if(pUse.s.SummonNum >= m_ParamC) return(false);

		//現在のエネミーの召喚モンスター以外の匹数
		var count = 0;
		for(var i = 0; i < GlobalParam.I.EnemyList.Count; i++)
		{
			if(GlobalParam.I.EnemyList[i] == null) continue;
			if(GlobalParam.I.EnemyList[i].s.BattleFlag != eBattleChara.MAP) continue;
			++count;
		}
		// The count is reduced by one before the compare, e.g. with ParamB 3, a count of 4 gives 3
		// and passes, while 5 gives 4 and blocks the summon.
		if(count - 1 > m_ParamB) return(false);
		return(true);
	}

	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		// A non-null occupant means the tile is taken, so no summon can be placed there.
		if(pTargetMap.GetCharaInfo(true) != null) return(false);

		var mobj = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		if(mobj != null)
		{
			var map_data = ExcelDBController.GetData(mobj.label);
			if(map_data != null)
			{
				if(map_data.MoveOk == false) return(false);
			}
		}

		var info  = ExcelDBController.GetData(pUse.s.ELabel);
		// Reach is checked with a 1x1 size and the user's own move type from its DB entry, not the
		// summoned enemy's.
		return(pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, info.MoveType));
	}

	//****************************************************
	// 
	// スキル効果情報の設定
	// 
	// 引数：pUse     使用者のキャラクター情報クラス
	// 引数：pTarget  使用対象のキャラクター情報クラス
	// 引数：damage_info  ダメージ処理の結果(変更しないこと)
	//
	//****************************************************
	List<int>	m_SummonList = new List<int>(8);
	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		//***********
		//召喚可能なエネミーのリストを作る
		//***********
		m_SummonList.Clear();
		for(var i = 0; i < m_SkillDB.ParamA.Length; i++)
		{
			if(m_SkillDB.ParamA[i] <= 0) continue;
			// Entries of zero or below are skipped, so they are never drawn as summons.
			m_SummonList.AddEx(m_SkillDB.ParamA[i]);
		}

		//***********
		//エネミーラベルを作る
		//***********
		var num = RandomTableManager.I.GetRange(m_SummonList.Count);
		// GetRange takes the list count, and its result is used straight as the index into
		// m_SummonList.
		var man_label = m_SummonList[num];

		//***********
		//マップエネミーエディタ処理
		//***********
		var ene = new MAP_ENEMY();
		ene.MapEditorID = -1;
		ene.EnemyLabel = (EnemyLabel)man_label;
		ene.x = pTargetMap.x;
		ene.y = pTargetMap.y;
		//
		ene.Lv1 = pUse.s.Lv;
		ene.AIGroup = pUse.s.GmpAIGroup;
		ene.Direct = pUse.s.Direct;
		ene.AIType = (int)pUse.s.aiType;
		//
		ene.Flag2 = new int[9];
		ene.Flag2[1] = 0;		//0=弱点の内容ランダム 1=弱点の内容は召還者と同じ
		ene.Flag2[2] = 0;		//0=性格ランダム 1=性格は召喚者と同じ
		ene.Flag2[3] = 1;		//0=取得装備ランダム 1=取得装備は召喚者と同じ
		ene.Flag2[4] = 1;		//0=アイテムのドロップなし 1=召喚者と同じ

		var c_info = new CharaInfo();
		c_info.InitCharaData(ene, true);

		//***********
		//キャラクターデータを作る
		//***********
		c_info.isLoad = true;
		yield return CreateCharaModel(c_info, pTargetMap, pUse.s.Direct);
		// The Contains check stops the same CharaInfo from being added to EnemyList twice.
		if(GlobalParam.I.EnemyList.Contains(c_info) == false) GlobalParam.I.EnemyList.AddEx(c_info);	//リストが初期化されているので必要

		//行動できない設定にして行動順を作成
		c_info.s.FuncActv = false;
		c_info.s.FuncMove = false;
		c_info.s.FuncNum = 1;
		c_info.s.FuncMax = 1;

		// The order list is rebuilt only after the summon is in EnemyList, so the new enemy is
		// part of the order the UI then shows.
		GlobalParam.I.CreateBattleOrderList();
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();

		//召喚数を更新
		++pUse.s.SummonNum;
	}
}
