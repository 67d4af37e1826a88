/*
 * Runs the map-related commands of a line-based script interpreter. func reads the command word
 * two tokens past the line's cursor and dispatches on it. bLOAD, bMAP_SET and bRELOAD_C run over
 * several calls: the first call, in state active, starts the work and sets state check, and later
 * calls poll MapLoadEnd and the per-character isLoad flags until everything is ready. bMAP_SET
 * keeps m_MapObjectInfo between those calls and starts one CharaModelLoad coroutine per enemy.
 * Returning 0 before the final state assignment leaves the line in check, while falling out of the
 * switch marks it end.
 */
using System.Collections;
using UnityEngine;
using lorriMex;

/// <summary>
/// マップシステムコマンド
/// </summary>
public class ScpFuncMap
{
	/// <summary>
	/// Set in the active pass of bMAP_SET and read again in its later check passes, so both passes
	/// work on the same enemy list; it stays null until bMAP_SET first runs.
	/// </summary>
	Map_O_ScriptableObject m_MapObjectInfo;

	/// <summary>
	/// マップのキャラ読み込み待ち
	/// </summary>
	public IEnumerator CharaModelLoad(CharaInfo pChara, MAP_ENEMY pEnemy)
	{
		// Raised for the whole load; the check pass of bMAP_SET returns early while any character
		// still has this set.
		pChara.isLoad = true;

		pChara.InitCharaData(pEnemy);
		// Waits for the model coroutine to finish, creating the model at the origin; real
		// placement happens below.
		yield return pChara.CreateMapModel(Vector3.zero);

		pChara.SetDirect(pChara.s.Direct, true);
		pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0);
		// Resets the grid position to -1 before the branch below decides whether the character is
		// placed.
		pChara.s.PosX = -1;
		pChara.s.PosY = -1;

		// 描画
		if (pChara.s.CharaFlag[(int)eCharaFlag.DEAD] != 0 || pEnemy.x == -1 || pEnemy.y == -1)
		{
			// 出撃しない
			pChara.SetMapCharaActive(false);
			// A dead enemy, or one whose map entry has x or y equal to -1, is hidden and flagged
			// as not taking part.
			pChara.s.BattleFlag = eBattleChara.NONE;
		}
		else
		{
			// 出撃
			Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, pEnemy.x, pEnemy.y);
			pChara.s.BattleFlag = eBattleChara.MAP;
		}

		// Clearing the flag is what lets the polling loop in func move on.
		pChara.isLoad = false;
	}

	/// <summary>
	/// マップシステムコマンド
	/// </summary>
	public int func(ScpCopyData scp_data, int line_pos)
	{
		// The cursor start is saved so multi-call commands can rewind to it, which makes each
		// later call parse the same tokens.
		ScpLineData line = scp_data.line[line_pos];
		int process_pos = line.listPos;

		// Skips two tokens to reach the command word. For example, with listPos 0 the command is
		// at index 2 and the first argument at index 3.
		line.listPos += 2;
		string _S = line.list[line.listPos];
		line.listPos++;

		switch (_S)
		{
			case "bLOAD":
				//[bLOAD,mapSample_1]
				{
					string _name = line.list[line.listPos];
					line.listPos++;
					// Rewinds right after reading the name so the later polling calls find the
					// cursor where they expect it.
					line.listPos = process_pos;

					if (line.state == eScpLineState.active)
					{
						//マップ読み込み開始
						GlobalParam.I.s.MapC = ExcelDBController.GetDataMapData(_name).MapDataLabel;
						// An unknown name is only logged; the load still goes ahead with NONE.
						if (GlobalParam.I.s.MapC == MapDataLabel.NONE)
						{
							Debug.LogError("不明なマップを読み込もうとしています >> " + _name);
						}
						Scene_Battle_Behaviour.R.battle.MapLoad(GlobalParam.I.s.MapC, false);

						// The next call skips the load start and goes straight to polling
						// MapLoadEnd.
						line.state = eScpLineState.check;
						return 0;
					}

					if (false == Scene_Battle_Behaviour.R.battle.MapLoadEnd())
					{
						return 0;
					}

					Scene_Battle_Behaviour.R.mapCamera.Initialize();
					// Index 1 of the map's ZoomSize table is used as the starting zoom.
					Scene_Battle_Behaviour.R.mapCamera.SetZoom(ExcelDBController.GetData(GlobalParam.I.s.MapC).ZoomSize[1]);
					Scene_Battle_Behaviour.R.battle.SetGridView(false);
					Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN_OPEN);
					Scene_Battle_Behaviour.R.Set3DCameraEnabled(true, true);

					// Setting END is the last step, after camera, grid and reset setup.
					ScpManager.I.MessageSeq = eMsgSeq.END;
				}
				break;

			case "bMAP_SET":
				//[bMAP_SET,mapSample_1]
				if (line.state == eScpLineState.active)
				{
					string _name = line.list[line.listPos];
					line.listPos++;

					line.listPos = process_pos;
					GlobalParam.I.s.MapC = ExcelDBController.GetDataMapData(_name).MapDataLabel;
					Scene_Battle_Behaviour.R.battle.MapLoad(GlobalParam.I.s.MapC, false);

					// Loads the map's object data, whose EnemyList drives both passes.
					m_MapObjectInfo = Scene_Battle_Behaviour.R.battle.MapLoadOFile(GlobalParam.I.s.MapC);

					for (int i = 0; i < m_MapObjectInfo.EnemyList.Count; i++)
					{
						MAP_ENEMY pEnemy = m_MapObjectInfo.EnemyList[i];
						CharaInfo pChara = new CharaInfo();
						pChara.InitCharaData(pEnemy);
						// The check pass reads createList[i] for EnemyList[i], so the two lists
						// are paired by index.
						RLib.AddEx<CharaInfo>(ScpManager.I.createList, pChara);
						// The coroutines run on ScpManager, so they go on while func keeps
						// returning 0.
						ScpManager.I.StartCoroutine(CharaModelLoad(pChara, pEnemy));
					}
												
					line.state = eScpLineState.check;
					return 0;

				}
				else
				{
					line.listPos = process_pos;
					if (false == Scene_Battle_Behaviour.R.battle.MapLoadEnd())
					{
						return 0;
					}

					// 全モデル読み込み待ち
					for (int i = 0; i < m_MapObjectInfo.EnemyList.Count; i++)
					{
						// If any model is still loading, the call returns and polls again on the
						// next call.
						if (ScpManager.I.createList[i].isLoad)
						{
							return 0;
						}
					}

					// 敵生成
					for (int i = 0; i < m_MapObjectInfo.EnemyList.Count; i++)
					{
						MAP_ENEMY pEnemy = m_MapObjectInfo.EnemyList[i];
						CharaInfo pChara = ScpManager.I.createList[i];
						
						// モデル
						while (pChara.isLoad)
						{
							// The loop above already made sure isLoad is false, so this return
							// does not fire here.
							return 0;
						}

						// リストに追加
						ScpManager.I.characterList.Add("bMAP_SET_ENEMY_" + i.ToString(), pChara);

						// Direction, animation and position reset repeat what CharaModelLoad did,
						// followed by the same dead-or-unplaced check.
						pChara.SetDirect(pChara.s.Direct, true);
						pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0);
						pChara.s.PosX = -1;
						pChara.s.PosY = -1;

						// 描画
						if (pChara.s.CharaFlag[(int)eCharaFlag.DEAD] != 0 || pEnemy.x == -1 || pEnemy.y == -1)
						{
							// 出撃しない
							pChara.SetMapCharaActive(false);
							pChara.s.BattleFlag = eBattleChara.NONE;
						}
						else
						{
							// 出撃
							Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, pEnemy.x, pEnemy.y);
							pChara.s.BattleFlag = eBattleChara.MAP;
							// Placed enemies show equipment according to weaponView and start with
							// their HP bar hidden.
							pChara.Model.SetEquipRendererEnable(ScpManager.I.weaponView);
							pChara.HpBarSetActive(false);
						}
					}

					Scene_Battle_Behaviour.R.mapCamera.Initialize();
					Scene_Battle_Behaviour.R.mapCamera.SetZoom(ExcelDBController.GetData(GlobalParam.I.s.MapC).ZoomSize[1]);
					Scene_Battle_Behaviour.R.battle.SetGridView(false);
					Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN_OPEN);
					Scene_Battle_Behaviour.R.Set3DCameraEnabled(true, true);

					ScpManager.I.MessageSeq = eMsgSeq.END;
				}
				break;

			case "GRID_ACTIVE":
				//[GRID_ACTIVE,マップ左上21コマ,TRUE]
				//[GRID_ACTIVE,MapGridController名,TRUE]
				//[GRID_ACTIVE,マップ左上21コマ,FALSE]
				{
					string name = line.list[line.listPos];
					line.listPos++;

					string flag = line.list[line.listPos];
					line.listPos++;

					// An unknown grid name gives null and the command does nothing.
					MapGridController controller = Scene_Battle_Behaviour.R.battle.GetGridController(name);
					if (controller != null)
					{
						// Only the exact token "TRUE" activates; any other value deactivates.
						RLib.SetSelfActive(controller.gameObject, flag == "TRUE");
					}
				}
				break;

			case "bRELOAD_C":
				//[bRELOAD_C,1]
				//[bRELOAD_E]
				//[bRELOAD_EC]
				if (line.state == eScpLineState.active)
				{
					// The argument is read but not used, because the reload always targets the
					// current MapC.
					string _name = line.list[line.listPos];
					line.listPos++;

					//再読み込み開始
					line.listPos = process_pos;
					Scene_Battle_Behaviour.R.battle.MapDataChange(GlobalParam.I.s.MapC);

					line.state = eScpLineState.check;
					return 0;
				}
				else
				{
					line.listPos = process_pos;
					if (false == Scene_Battle_Behaviour.R.battle.MapLoadEnd())
					{
						return 0;
					}

					// After the reload finishes, the battle chips and ZOC are rebuilt before the
					// sequence ends.
					Scene_Battle_Behaviour.R.battle.InitBattleChipAll();
					Scene_Battle_Behaviour.R.battle.SetZoc();

					ScpManager.I.MessageSeq = eMsgSeq.END;
				}
				break;

			default:
				// An unknown command word is only logged, and the line is still marked end.
				Debug.LogError("NONE define map type::" + _S);
				break;
		}

		// パラメータから終了判定
		line.state = eScpLineState.end;

		return 0;
	}
}
