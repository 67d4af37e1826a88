using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFunc_677 : SkillFuncBase
{
	/// <summary>
	/// Holds the candidate enemy labels only while SetSkillParam runs.
	/// </summary>
	private List<int> m_SummonList = new List<int>(8);

	// 召喚をするのに、画面を移動する類のターゲットにする（敵は敵のAIやる）
	public override bool GetType_TargetToGround()
	{
		return true;
	}

	// 召喚可能な数が残っているか？
	// あと、召喚するときの条件など入れたければここに入れる
	public override bool UseCheck(CharaInfo pUse)
	{
		if (pUse.s.UType != eUType.ENEMY)
		{
			return false;
		}

		// For example, with m_ParamC = 3 and SummonNum = 3, use is refused.
		if (pUse.s.SummonNum >= m_ParamC)
		{
			return false;
		}

		// 出現できない場合はfalse
		int Cnt = 0;
		for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
		{
			if (GlobalParam.I.EnemyList[i] != null)
			{
				if (GlobalParam.I.EnemyList[i].s.BattleFlag == eBattleChara.MAP)
				{
					Cnt++;
				}
			}
		}

		// Cnt includes every MAP enemy in the list. With m_ParamB = 1, a count of 2 passes and a
		// count of 3 is refused.
		if (Cnt - 1 > m_ParamB)
		{
			return false;
		}

		return true;
	}

	// 目標になる座標が条件を満たしているか
	// 召喚したりするときは、目標場所の条件をここに入れる
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		// キャラが乗っていたらダメ
		if (pTargetMap.GetCharaInfo(true) != null)
		{
			return false;
		}
		
		// マップギミックが乗っていたらダメ
		MapObjectInfo MapObj = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		if (MapObj != null)
		{
			MapObject MObj = ExcelDBController.GetData(MapObj.label);
			if (MObj != null)
			{
				// Blocks the summon only when the object's data exists and has MoveOk false.
				if (!MObj.MoveOk)
				{
					// 移動できない床なので召喚できない
					return false;
				}
			}
		}

		// 敵の移動タイプからOKかダメかをみる
		Enemy pEnemy = ExcelDBController.GetData(pUse.s.ELabel);

		// The movement check uses the summoner's type because the random pick happens later.
		return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, pEnemy.MoveType);
	}

	// スキルの内容を入れる
	// 召喚したりはここで入れる
	public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		m_SummonList.Clear();

		// ParamA {3, 0, 6, 0} leaves [3, 6] as candidates, because zero entries are skipped.
		for (int i = 0; i < m_SkillDB.ParamA.Length; i++)
		{
			if (m_SkillDB.ParamA[i] > 0)
			{
				m_SummonList.AddEx(m_SkillDB.ParamA[i]);
			}
		}

		// 召喚リストからランダムに選んで召喚を行う
		int RandNum = SingletonMonoBehaviour<RandomTableManager>.I.GetRange(m_SummonList.Count);
		int EnemyLabel = m_SummonList[RandNum];
		MAP_ENEMY MapEnemy;

		MapEnemy = new MAP_ENEMY();
		MapEnemy.MapEditorID = -1;
		MapEnemy.EnemyLabel = (global::EnemyLabel)EnemyLabel;
		MapEnemy.x = pTargetMap.x;
		MapEnemy.y = pTargetMap.y;
		MapEnemy.Lv1 = pUse.s.Lv;
		MapEnemy.AIGroup = pUse.s.GmpAIGroup;		// 行動グループをインポート
		MapEnemy.Direct = pUse.s.Direct;
		MapEnemy.AIType = (int)pUse.s.aiType;		// AIタイプをインポート
		// Array elements default to zero, so indices 1 and 2 stay 0, and 3 and 4 become 1.
		MapEnemy.Flag2 = new int[9];
		MapEnemy.Flag2[1] = 0;
		MapEnemy.Flag2[2] = 0;
		MapEnemy.Flag2[3] = 1;						// 復活できないようにする
		MapEnemy.Flag2[4] = 1;						// 経験値を渡さない

		CharaInfo LoadChara = new CharaInfo();
		LoadChara.InitCharaData(MapEnemy, true);
		LoadChara.isLoad = true;

		// キャラクターモデルを作成
		yield return CreateCharaModel(LoadChara, pTargetMap, pUse.s.Direct);

		// Executes once model creation has finished, and never lists the same object twice.
		if (!GlobalParam.I.EnemyList.Contains(LoadChara))
		{
			GlobalParam.I.EnemyList.AddEx(LoadChara);
		}

		// 敵が増えるのでMAXを増やす
		LoadChara.s.FuncActv = false;
		LoadChara.s.FuncMove = false;
		LoadChara.s.FuncNum = 1;
		LoadChara.s.FuncMax = 1;

		// 敵が増えるので、BATTLE_ORDERリストを作り直す
		GlobalParam.I.CreateBattleOrderList();
		// Updates the UI only after the order list includes the newly added enemy.
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();

		// 立ち位置が変わるので、画面全体のカラーと密度を変更
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();

		// 召喚したのでSummonNumを増やす
		pUse.s.SummonNum++;
	}
}
