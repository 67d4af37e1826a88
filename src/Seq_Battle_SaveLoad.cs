/*
 * Restores a battle on a coroutine owned by the game system rather than by this sequence: the
 * sequence's only phase launches UpdataAsync and moves to MAX at once. UpdataAsync copies the save
 * into the global state first, because every later step reads stage, map, trap, beast-power, grid
 * and random values from it. It then loads the map and waits for it, rebuilds characters, objects,
 * events and traps, restores UI and random state, fades in and finally picks the next battle
 * sequence. The three lookup helpers read m_MapObjectInfo, which is only filled during that load.
 */
using System.Collections;
using lorriMex;

/// <summary>
/// Rebuilds a battle from save slot 1: map, characters, objects, events, traps, UI and random
/// state, then hands off to the turn, unit-start or command sequence.
/// </summary>
public class Seq_Battle_SaveLoad		: SeqBase
{
	#region SeqPhase

	enum ePhase
	{
		INIT = 0,

		//---------

		MAX,
	};

	protected override string GetPhaseName(int no) { return ((ePhase)no).ToString(); }
	#endregion

	/// <summary>
	/// Layout data for the current map, filled by MapLoadOFile; the lookup helpers return null
	/// while it is null.
	/// </summary>
	Map_O_ScriptableObject m_MapObjectInfo;

	//---------------------------------------

	#region SeqPhase

	public override IEnumerator Senece_IAwake()
	{
		RegistPhase
		(
			SeqStart,
			null,
			PhaseUpdate,
			null
		);

		yield return null;
	}

	IEnumerator SeqStart()
	{
		yield return null;
		SetPhase((int)ePhase.INIT);
	}

	bool PhaseUpdate()
	{
		if (GetPhase() == (int)ePhase.INIT)
		{
			// Runs on the game system's coroutine runner, so the load keeps going after this phase
			// has moved to MAX.
			SingletonMonoBehaviour<GameSystem>.I.StartCoroutine(UpdataAsync());
			SetPhase((int)ePhase.MAX);
			return true;
		}
		return false;
	}
	#endregion

	public IEnumerator UpdataAsync ()
	{
		// Cleared first, so the lookup helpers return null until the new map's data has been read.
		m_MapObjectInfo = null;

		Scene_System_Behaviour.R.StartFadeOut();
		yield return null;

		while (Scene_System_Behaviour.R.isFade())
		{
			yield return null;
		}
		Scene_System_Behaviour.R.SetLoadingMode(true);

		SaveDataSlot pData = GlobalParam.I.SlotData1;
		// The save is copied into the global state before anything else, because the stage number,
		// map label and the flags read further down all come from it.
		pData.SaveData.CreateCopy(GlobalParam.I.s);
		GlobalParam.I.s.DataArrayCheck();

		Stage pStageDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow);
		GlobalParam.I.s.MapC = pStageDB.MapLabel;
		Scene_Battle_Behaviour.R.battle.MapLoad(GlobalParam.I.s.MapC);
		yield return null;

		// Map size and the per-map files are only read after the map reports that loading has
		// ended.
		while (Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false)
		{
			yield return null;
		}
		UnityEngine.Vector2Int pMapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();

		Scene_Battle_Behaviour.R.mapChip.CreatePrefab(pMapSize.x, pMapSize.y);

		Scene_Battle_Behaviour.R.mapCursor.SetActive();

		m_MapObjectInfo = Scene_Battle_Behaviour.R.battle.MapLoadOFile(GlobalParam.I.s.MapC);
		Scene_Battle_Behaviour.R.battle.MapLoadAFile(GlobalParam.I.s.MapC);

		Scene_Battle_Behaviour.R.mapCamera.Initialize();

		//------------------------
		//	ルール情報の更新
		GlobalParam.I.ScpRule = new SCP_RULE_DATA();
		GlobalParam.I.ScpRule.Initialize();
		SingletonMonoBehaviour<ScpManager>.I.SetData(pStageDB.Rule, false, null);
		// Runs the stage's rule script to completion within this frame: UpdateFrame is called
		// repeatedly, without yielding, until the script manager reports it is no longer enabled.
		while (true)
		{
			SingletonMonoBehaviour<ScpManager>.I.UpdateFrame();
			if (SingletonMonoBehaviour<ScpManager>.I.isEnable() == false)
			{
				break;
			}
		}


		//------------------------
		//	リストの作成
		GlobalParam.I.BattlePlayerList.Clear();


		//------------------------
		//	領域情報の作成
		Scene_Battle_Behaviour.R.HeatMapInfo.Initialize(pMapSize.x, pMapSize.y, 10);
		Scene_Battle_Behaviour.R.AreaMapInfo.Initialize(pMapSize.x, pMapSize.y);
		GlobalParam.I.DengerDijkstraInfo.Initialize(pMapSize.x, pMapSize.y);
		yield return null;

		//------------------------
		//	TurnLimitの設定
		GlobalParam.I.turnLimit = -1;
		for (int i = 0; i < 3; ++i)
		{
			if (pStageDB.WinAct[i] == eWinLose.TURN)
			{
				GlobalParam.I.turnLimit = pStageDB.WinVal[i];
			}
		}

		for (int i = 0; i < 3; ++i)
		{
			if (pStageDB.LoseAct[i] == eWinLose.TURN)
			{
				GlobalParam.I.turnLimit = pStageDB.LoseVal[i];
			}
		}

		//------------------------

		GlobalParam.I.battleBackLogList.Clear();
		yield return null;

		//------------------------
		//	NPCキャラ情報の作成

		GlobalParam.I.NpcList.Clear();
		for (int i = 0; i < pData.NpcList.Count; ++i)
		{
			CharaInfo pInfo = new CharaInfo();

			pData.NpcList[i].CreateCopy(pInfo.s);
			// The restored state list is sized to StateLabel.MAX; the same is done for every
			// character copied from the save below.
			pInfo.s.Status.Capacity = (int)StateLabel.MAX;
			GlobalParam.I.NpcList.AddEx(pInfo);
		}

		//------------------------
		//	プレイヤーキャラ情報の作成

		GlobalParam.I.PlayerList.Clear();
		GlobalParam.I.BattlePlayerList.Clear();

		for (int i = 0; i < pData.PlayerList.Count; ++i)
		{
			var pChara = new CharaInfo();

			pData.PlayerList[i].CreateCopy(pChara.s);
			pChara.s.Status.Capacity = (int)StateLabel.MAX;
			// Only characters taking part in the battle get a map model; an OFF character is still
			// added to PlayerList.
			if (pChara.s.BattleFlag != eBattleChara.OFF)
			{
				yield return pChara.CreateMapModel(UnityEngine.Vector3.zero);
			}
			GlobalParam.I.PlayerList.AddEx(pChara);

			//------------------------
			//	名前を保存
			if (pChara.s.NpcFlag || pChara.s.GuestFlag)
			{
				// NPC or guest members register their saved random name with the global NPC info.
				GlobalParam.I.UpdateNpcInfo(pChara.s.CLabel, pChara.s.RandomName, pChara);
			}
		}
		{
			// This second pass sets up skills, battle data and runes only once every saved player
			// is in PlayerList.
			for (int i = 0; i < GlobalParam.I.PlayerList.Count; ++i)
			{
				var pChara = GlobalParam.I.PlayerList[i];
				pChara.SetActiveSkillList();
				pChara.SetPassiveSkillList();
				pChara.BattleDataInit(false);
				pChara.InitPlayer(pChara.s.Direct, false);
				pChara.SetEquipRuneList();

				if (pChara.s.BattleFlag != eBattleChara.OFF)
				{
					pChara.SetDirect(pChara.s.Direct, true);
					pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);
					// The saved coordinates are kept in locals, and the stored ones are reset to
					// -1, before SetMapChara receives the locals.
					int pPosX = pChara.s.PosX;
					int pPosY = pChara.s.PosY;
					pChara.s.PosX = -1;
					pChara.s.PosY = -1;
					if ( pChara.s.BattleFlag != eBattleChara.OFF )
					{
						if ( pChara.s.BattleFlag == eBattleChara.DEAD )
						{
							// A dead participant is still placed on the map, but is switched to
							// its down animation first.
							pChara.SetAnime(eAnimatorTrigger.TriggerDown);
						}
					
						Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, pPosX, pPosY, true);
						pChara.SetStatusIcon();
						pChara.HpBarSetActive(true);

						//	ステート演出の復帰
						for (StateLabel j = StateLabel.NONE; j < StateLabel.MAX; ++j)
						{
							// Replays the visual effect of each state the character still holds,
							// scanning every label from NONE up to MAX.
							if (pChara.IsState(j))
							{
								pChara.SetStateEffect(j);
							}
						}					
					}
					else
					{
						pChara.SetMapCharaActive(false);
					}

					//	HP-MPの調整
					if (pChara.s.HpNow > (uint)(pChara.GetParam(eCharaParam.HP)))
					{
						// Clamps saved HP to the current maximum, so 120 saved against a maximum
						// of 100 becomes 100; MP is treated the same way.
						pChara.s.HpNow = pChara.GetParam(eCharaParam.HP);
					}
					if (pChara.s.MpNow > (uint)(pChara.GetParam(eCharaParam.MP)))
					{
						pChara.s.MpNow = pChara.GetParam(eCharaParam.MP);
					}

					//	バトルリストに追加
					if (GlobalParam.I.BattlePlayerList.Contains(pChara) == false)
					{
						// The Contains check keeps a character from appearing twice in the battle
						// list.
						GlobalParam.I.BattlePlayerList.AddEx(pChara);
					}
				}
			}
			// Ordered by BattleID through CharaInfoBattleID.
			GlobalParam.I.BattlePlayerList.Sort(CharaInfoBattleID);
		}
		yield return null;

		//------------------------
		//	ステージ途中で追加されたキャラの作成
		GlobalParam.I.CharaAddList.Clear();
		// Characters added mid-stage are rebuilt and set up, but get no map model or placement
		// here.
		for (int i = 0; i < pData.ForceAddList.Count; ++i)
		{
			CharaInfo pInfo = new CharaInfo();
			pData.ForceAddList[i].CreateCopy(pInfo.s);
			pInfo.s.Status.Capacity = (int)StateLabel.MAX;
			GlobalParam.I.CharaAddList.AddEx(pInfo);
		}
		for (int i = 0; i < GlobalParam.I.CharaAddList.Count; ++i)
		{
			var pChara = GlobalParam.I.CharaAddList[i];
			pChara.SetActiveSkillList();
			pChara.SetPassiveSkillList();
			pChara.BattleDataInit(false);
			pChara.InitPlayer(pChara.s.Direct, false);
			pChara.SetEquipRuneList();
		}
		yield return null;

		//------------------------
		//	エネミーのロード
		GlobalParam.I.EnemyList.Clear();

		for (int i = 0; i < pData.EnemyList.Count; ++i)
		{
			var pChara = new CharaInfo();
			pData.EnemyList[i].CreateCopy(pChara.s);
			pChara.s.Status.Capacity = (int)StateLabel.MAX;
			// Every enemy gets a map model, but only those whose flag is MAP are placed; the
			// others are hidden.
			yield return pChara.CreateMapModel(UnityEngine.Vector3.zero);

			pChara.LoadEnemyData();
			pChara.BattleDataInit(false);
			pChara.SetEquipRuneList();
			pChara.SetDirect(pChara.s.Direct, true);

			pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);
		
			int pPosX = pChara.s.PosX;
			int pPosY = pChara.s.PosY;
			pChara.s.PosX = -1;
			pChara.s.PosY = -1;
			if (pChara.s.BattleFlag == eBattleChara.MAP)
			{
				Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, pPosX, pPosY, true);
				pChara.SetStatusIcon();
				pChara.HpBarSetActive(true);

				//	ステート演出の復帰
				for (StateLabel j = StateLabel.NONE; j < StateLabel.MAX; ++j)
				{
					if (pChara.IsState(j))
					{
						pChara.SetStateEffect(j);
					}
				}
			}
			else
			{
				pChara.SetMapCharaActive(false);
			}

			//	HP-MPの調整
			if (pChara.s.HpNow > (uint)(pChara.GetParam(eCharaParam.HP)))
			{
				pChara.s.HpNow = pChara.GetParam(eCharaParam.HP);
			}
			if (pChara.s.MpNow > (uint)(pChara.GetParam(eCharaParam.MP)))
			{
				pChara.s.MpNow = pChara.GetParam(eCharaParam.MP);
			}

			GlobalParam.I.EnemyList.AddEx(pChara);
		}

		Scene_Battle_Behaviour.R.battle.HpBarDrawAll();
		yield return null;

		//------------------------
		//	マップオブジェクトのロード

		GlobalParam.I.MapObjectList.Clear();
		// Editor IDs are looked up as 1..Count, so three entries means IDs 1, 2 and 3 are
		// searched; an ID with no entry is skipped. Saved object data, when present, overwrites
		// the fresh info.
		for (int i = 0; i < m_MapObjectInfo.ObjectList.Count; ++ i)
		{
			var mapObject = _GetMapObject(i + 1);
			if (mapObject == null)
			{
				continue;
			}
			var info = new MapObjectInfo(mapObject.MapEditorID, mapObject.MapObjectLabel);
			var saveData = pData.GetObjectData(mapObject.MapEditorID);
			if (saveData != null)
			{
				saveData.CreateCopy(info.s);
			}
			// An object counts as open when its label's entry in MapObjectOpen equals 1.
			bool bOpen = GlobalParam.I.s.MapObjectOpen[(int)mapObject.MapObjectLabel] == 1;
			info.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, bOpen);
			info.SetPosition(mapObject.x, mapObject.y);
			GlobalParam.I.MapObjectList.AddEx(info);
		}

		GlobalParam.I.SetMapObjectTrapView(GlobalParam.I.s.TrapView);
		yield return null;

		GlobalParam.I.MapEventList.Clear();
		for (int i = 0; i < m_MapObjectInfo.EventList.Count; ++ i)
		{
			var mapEvent = _GetMapEvent(i + 1);
			if (mapEvent == null)
			{
				continue; 
			}
			var info = new MapEventInfo(mapEvent.MapEditorID, mapEvent.MapEventLabel);
			var saveData = pData.GetEventData(mapEvent.MapEditorID);
			if (saveData != null)
			{
				saveData.CreateCopy(info.s);
			}
			// Events take their open state from the copied save data rather than from a global
			// table, and their facing from the event record.
			bool bOpen = info.s.open == true;
			var eventData = ExcelDBController.GetData(mapEvent.MapEventLabel);
			info.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, bOpen);
			info.SetPosition(mapEvent.x, mapEvent.y, eventData.Direct);
			GlobalParam.I.MapEventList.AddEx(info);
		}
		yield return null;


		//------------------------
		//	わなオブジェクトのロード
		GlobalParam.I.MapTrapList.Clear();
		for (int i = 0; i < pData.TrapList.Count; ++ i)
		{
			// Traps come straight from the saved list, with no map-file lookup.
			var info = new MapTrapInfo(pData.TrapList[i]);
			GlobalParam.I.MapTrapList.AddEx(info);
		}
		yield return null;

		//------------------------
		//	カーソルの設定
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);

		//------------------------
		//	カメラの設定
		Scene_Battle_Behaviour.R.mapCamera.LoadCameraData();

		//------------------------
		//	UIの設定
		if (GlobalParam.I.GetBeastPowerOpen())
		{
			Scene_Battle_Behaviour.R.uiMain.beastPower.StartAnimation();
			Scene_Battle_Behaviour.R.uiMain.beastPower.SetParam(GlobalParam.I.s.BeastPower, false);
		}

		Scene_Battle_Behaviour.R.uiMain.aiButton.StartAnimation();
		Scene_Battle_Behaviour.R.uiMain.aiButton.SetParam(GlobalParam.I.aiFunc);

		// The grid is shown when the saved GridView value is 0.
		Scene_Battle_Behaviour.R.battle.SetGridView(GlobalParam.I.s.GridView == 0);

		//------------------------
		//	リストの作成

		GlobalParam.I.CreateBattleOrderList();
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);

		Scene_Battle_Behaviour.R.battle.SetMainColorPower();

		//------------------------
		//	ランダムの設定
		SingletonMonoBehaviour<RandomTableManager>.I.Initialize(GlobalParam.I.s.RndNum);
		// The random table is reseeded with the saved seed and moved to the saved position, so
		// rolls continue from the saved point.
		SingletonMonoBehaviour<RandomTableManager>.I.SetNowPos(GlobalParam.I.s.RndParam);

		if (StaticParam.GetDebugEnable(eDebugSave.RANDOM))
		{
			// With the RANDOM debug switch on, the table is reseeded from a Unity random value
			// between 0 and 65534, after the saved state was applied.
			SingletonMonoBehaviour<RandomTableManager>.I.Initialize(UnityEngine.Random.Range(0, 65535));
		}

		GlobalParam.I.aiFunc = false;
		GlobalParam.I.aiFuncParam = -1.0f;
		Scene_System_Behaviour.R.SetLoadingMode(false);

		//------------------------
		//	BGMの再生
		pStageDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow);
		if (pStageDB.Bgm > BGMFileLabel.NONE)
		{
			// The second argument is 0 for DS stories and 1 otherwise.
			SingletonMonoBehaviour<SoundManager>.I.PlayBGM((int)pStageDB.Bgm, GlobalParam.I.s.StoryType == eStoryType.DS ? 0 : 1);
		}

		Scene_Battle_Behaviour.R.Set3DCameraEnabled(true, true);
		Scene_System_Behaviour.R.StartFadeIn();

		//	勝利or敗北チェック
		if (MBattle.EndCheck(true) == true)
		{
			// If the loaded battle is already won or lost, no next sequence is chosen here.
			yield break;
		}

		// 予約されているゲームプロセス中にキャラが歩いてる所から始まる可能性を排除
		if ((int)GlobalParam.I.loadSlot >= 100 && // オートセーブのスロット番号(100)
			(int)GlobalParam.I.loadSlot <= 109) // オートセーブの最大数(10)
		{
			// Autosave loads skip the next autosave and restart from the Turn sequence.
			GlobalParam.I.autoSaveSkip = true;
			GlobalParam.I.battleInitState = eBattleState.Turn;
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Turn);
		}
		else
		{
			// Other loads make the character returned by GetFastChara active and clear the AI
			// state again.
			GlobalParam.I.ActiveChara = GlobalParam.I.GetFastChara();
			GlobalParam.I.aiFunc = false;
			GlobalParam.I.aiFuncParam = -1.0f;
			// A character not under AI control goes back to its command selection; an AI character
			// starts its turn at once with the key hint hidden.
			if (GlobalParam.I.ActiveChara.GetAIFunc() == false)
			{
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
			}
			else
			{
				Scene_Battle_Behaviour.R.uiMain.charaInfoSub.SetKeyImageEnable(false);
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaStart);
			}
		}
	}

	/// <summary>
	/// Linear search of the map's enemy list by editor ID; returns null when there is no map data
	/// or no match.
	/// </summary>
	MAP_ENEMY _GetMapEnemy (int editor_id)
	{
		if (m_MapObjectInfo == null)
		{
			return null;
		}
		
		for (int i = 0; i < m_MapObjectInfo.EnemyList.Count; ++ i)
		{
			if (m_MapObjectInfo.EnemyList[i].MapEditorID == editor_id)
			{
				return m_MapObjectInfo.EnemyList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same search over the object list; the load calls it with IDs from 1 upward.
	/// </summary>
	MAP_OBJECT _GetMapObject (int editor_id)
	{
		if (m_MapObjectInfo == null)
		{
			return null;
		}
		
		for (int i = 0; i < m_MapObjectInfo.ObjectList.Count; ++ i)
		{
			if (m_MapObjectInfo.ObjectList[i].MapEditorID == editor_id)
			{
				return m_MapObjectInfo.ObjectList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same search over the event list.
	/// </summary>
	MAP_EVENT _GetMapEvent (int editor_id)
	{
		if (m_MapObjectInfo == null)
		{
			return null;
		}
		
		for (int i = 0; i < m_MapObjectInfo.EventList.Count; ++ i)
		{
			if (m_MapObjectInfo.EventList[i].MapEditorID == editor_id)
			{
				return m_MapObjectInfo.EventList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Comparison for List.Sort on BattleID: a higher first-argument ID returns LEFT_UP, a lower
	/// one returns LEFT_DOWN, and equal IDs return 0, whose relative order List.Sort does not keep.
	/// </summary>
	public static int CharaInfoBattleID(CharaInfo rInfo, CharaInfo lInfo)
	{
		if (rInfo.s.BattleID > lInfo.s.BattleID)
		{
			return MCompare.LEFT_UP;
		}
		else if (rInfo.s.BattleID < lInfo.s.BattleID)
		{
			return MCompare.LEFT_DOWN;
		}

		return 0;
	}
}
