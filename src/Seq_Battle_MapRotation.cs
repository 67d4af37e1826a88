/*
 * Builds the battle map behind a covered screen, then shows it with a rotating camera before the
 * rule screen. Senece_IAwake registers SeqStart and PhaseUpdate. SeqStart clears the cached map
 * object data and sets INIT. The first update in INIT launches UpdataAsync. That coroutine loads
 * the map and spawns enemies, map objects and events from the map's object file. It then fades in
 * and waits for A/B or a 16-second timer, fades out and switches to the Rule sequence. Most state
 * is shared through the GlobalParam singleton and the scene's Scene_Battle_Behaviour.R references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

/// <summary>
/// Seq_Battle_MapRotation の Class.
/// </summary>
public class Seq_Battle_MapRotation : SeqBase
{
	/// <summary>
	/// Object-file data for the current map, filled by MapLoadOFile after the map has loaded. Its
	/// EnemyList, ObjectList and EventList drive the three spawn loops in UpdataAsync, so it must
	/// be set before those loops run.
	/// </summary>
	private Map_O_ScriptableObject m_MapObjectInfo;
	/// <summary>
	/// Seconds left before the intro ends on its own. It starts at 16 and drops by Time.deltaTime
	/// each frame.
	/// </summary>
	private float m_WaitTime;

	/// <summary>
	/// フェーズ.
	/// </summary>
	private enum ePhase
	{
		/// <summary>
		/// INIT is the only phase that does work; MAX marks that the setup coroutine has already
		/// been started.
		/// </summary>
		INIT = 0,
		MAX,
	}

	/// <summary>
	/// フェーズの名称を返す
	/// </summary>
	protected override string GetPhaseName(int no)
	{
		// A number with no matching ePhase member gives its digits as the name, as Enum.ToString
		// does for undefined values.
		return ((ePhase)no).ToString();
	}

	/// <summary>
	/// IEnumerator が設定された時に呼ばれるハンドラ
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Senece_IAwake()
	{
		// Registers only a start handler and an update handler; this sequence has no end handler.
		RegistPhase(SeqStart, null, PhaseUpdate, null);

		yield return null;
	}

	/// <summary>
	/// シーケンス開始.
	/// </summary>
	private IEnumerator SeqStart()
	{
		// Reset so that spawning never reads object data left from an earlier run before
		// MapLoadOFile replaces it.
		m_MapObjectInfo = null;

		SetPhase((int)ePhase.INIT);

		yield break;
	}

	/// <summary>
	/// フレーム更新
	/// </summary>
	/// <returns></returns>
	private bool PhaseUpdate()
	{
		if (GetPhase() == (int)ePhase.INIT)
		{
			// The coroutine runs on the GameSystem singleton rather than on this sequence, so it
			// continues across frames while PhaseUpdate stays idle.
			SingletonMonoBehaviour<GameSystem>.I.StartCoroutine(UpdataAsync());

			// Leaving INIT at once keeps the coroutine from being started again on the next
			// update.
			SetPhase((int)ePhase.MAX);

			return true;
		}

		// Every phase other than INIT returns false.
		return false;
	}

	/// <summary>
	/// 非同期処理
	/// </summary>
	/// <returns></returns>
	public IEnumerator UpdataAsync()
	{
		//　画面の暗幕
		Scene_System_Behaviour.R.SetLoadingMode(true, true);

		//----------------------------------------------------------------------
		// マップの生成 
		Stage stageDB = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);

		//マップの切替
		SingletonMonoBehaviour<GlobalParam>.I.s.MapC = stageDB.MapLabel;
		// MapC was set from the stage's MapLabel just above, so the map loaded here is the current
		// stage's map.
		Scene_Battle_Behaviour.R.battle.MapLoad(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);
		yield return null;

		// Polls once per frame until the map load reports done; nothing else limits the wait.
		while (true)
		{
			if (Scene_Battle_Behaviour.R.battle.MapLoadEnd())
			{
				break;
			}
			yield return null;
		}

		// This size sizes the chip prefabs here and also the heat, area and danger grids
		// initialised after the enemies.
		Vector2Int mapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();

		//マップの生成
		Scene_Battle_Behaviour.R.mapChip.CreatePrefab(mapSize.x, mapSize.y);	//マップチップ
		Scene_Battle_Behaviour.R.mapCursor.SetActive();							//カーソル

		//オブジェクトファイル読み込み
		m_MapObjectInfo = Scene_Battle_Behaviour.R.battle.MapLoadOFile(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);

		//BGMの切替
		if (stageDB.Bgm > 0)
		{
			//BGM再生
			SingletonMonoBehaviour<SoundManager>.I.PlayBGM((int)stageDB.Bgm, (SingletonMonoBehaviour<GlobalParam>.I.s.StoryType == eStoryType.DS) ? 0 : 1, 0.5f, 1f);
		}

		//AIの思考フレームファイル読み込み
		Scene_Battle_Behaviour.R.battle.MapLoadAFile(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);

		//カメラの初期化.
		Scene_Battle_Behaviour.R.mapCamera.Initialize();

		//ズームをセット.
		Scene_Battle_Behaviour.R.mapCamera.SetZoom(ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.MapC).ZoomSize[1]);

		//グリッドの表示
		Scene_Battle_Behaviour.R.battle.SetGridView(SingletonMonoBehaviour<GlobalParam>.I.s.GridView == 0);

		//----------------------------------------------------------------------
		// ルールの読み込み.
		SingletonMonoBehaviour<GlobalParam>.I.ScpRule.Initialize();

		//----------------------------------------------------------------------
		// マップに存在するキャラの削除
		SingletonMonoBehaviour<GlobalParam>.I.s.AddCharaList.Clear();
		// Character parameters are reset after AddCharaList is emptied, so no added characters
		// carry into this map.
		Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.ALL);

		//マップのチェンジ
		SingletonMonoBehaviour<GlobalParam>.I.s.MapC = stageDB.MapLabel;

		// The stage's rule script is loaded, then stepped with UpdateFrame until isEnable turns
		// false. This happens inside this one frame, with no yield between steps.
		SingletonMonoBehaviour<ScpManager>.I.SetData(stageDB.Rule);
		do
		{
			SingletonMonoBehaviour<ScpManager>.I.UpdateFrame();
		}
		while (SingletonMonoBehaviour<ScpManager>.I.isEnable());

		//----------------------------------------------------------------------
		// ゲームモード情報の取得
		ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

		//---------------------------------------------------------
		// マップチップから生成
		for (int i=0; i<m_MapObjectInfo.EnemyList.Count; i++)
		{
			// Every enemy entry gets a CharaInfo in EnemyList, including ones that are not placed
			// on the board.
			MAP_ENEMY mn = m_MapObjectInfo.EnemyList[i];

			CharaInfo pChara = new CharaInfo();
			SingletonMonoBehaviour<GlobalParam>.I.EnemyList.AddEx(pChara);

			//---------------------------------------------------------
			//キャラ生成
			pChara.InitCharaData(mn, true);
			// Waiting on model creation lets the motion, direction and animation calls below act
			// on a model that exists.
			yield return pChara.CreateMapModel(Vector3.zero);

			//モーションのセット
			pChara.SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1, true);
			pChara.SetDirect(pChara.s.Direct, true);
			pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);

			//戦闘情報
			pChara.BattleDataInit(true);

			//盤面
			pChara.s.PosX = -1;
			// -1,-1 stands for off the board; only the placement branch below gives the enemy a
			// real cell.
			pChara.s.PosY = -1;

			//出撃フラグ off && No==-1なら登録しない.
			if ((pChara.s.CharaFlag[2] != 0) || (mn.x == -1) || (mn.y == -1))
			{
				//未登録に
				pChara.SetMapCharaActive(false);
				// An enemy is hidden and flagged NONE when CharaFlag[2] is non-zero or either map
				// coordinate is -1. For example, mn.x = 4 with mn.y = -1 leaves it hidden with
				// BattleFlag NONE.
				pChara.s.BattleFlag = eBattleChara.NONE;
			}
			else
			{
				//盤面に置く
				Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, mn.x, mn.y, true);
				// Only enemies placed on the board get the MAP flag and a visible HP bar.
				pChara.s.BattleFlag = eBattleChara.MAP;

				//ＨＰバーの表示
				pChara.HpBarSetActive(true);
				pChara.HpBarDrawMap();                  //ＨＰバーの描画
			}
		}
		yield return null;

		// ヒートマップの初期化.
		Scene_Battle_Behaviour.R.HeatMapInfo.Initialize(mapSize.x, mapSize.y);
		// エリアマップの初期化.
		Scene_Battle_Behaviour.R.AreaMapInfo.Initialize(mapSize.x, mapSize.y);
		// ダメージヒートの初期化.
		SingletonMonoBehaviour<GlobalParam>.I.DengerDijkstraInfo.Initialize(mapSize.x, mapSize.y);

		//---------------------------------------------------------
		// マップオブジェクト生成
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Count; i++)
		{
			// Every object from the previous map has Destroy called before the list is emptied and
			// refilled.
			SingletonMonoBehaviour<GlobalParam>.I.MapObjectList[i].Destroy();
		}
		SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Clear();

		for (int i = 0; i < m_MapObjectInfo.ObjectList.Count; i++)
		{
			MAP_OBJECT mn = m_MapObjectInfo.ObjectList[i];

			MapObjectInfo pMapObject = new MapObjectInfo(mn.MapEditorID, mn.MapObjectLabel);
			//戦闘開始で初期化されるタイプの場合は初期化させる.
			if (ExcelDBController.GetData(mn.MapObjectLabel).StageReset)
			{
				// Objects whose DB entry sets StageReset get their open flag cleared at every
				// battle start. Other objects keep the value stored in MapObjectOpen, which is
				// indexed by the object label.
				SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[(int)mn.MapObjectLabel] = 0;
			}
			// An object counts as open only when its stored flag is exactly 1.
			bool mfOpen = (SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[(int)mn.MapObjectLabel] == 1);
			// Objects are parented under the map character transform, the same parent the events
			// use.
			pMapObject.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, mfOpen);

			//----------------------------------------------------------
			// セットする.
			pMapObject.SetPosition(mn.x, mn.y);

			// The trap view setting below is applied to this list once it is complete.
			SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.AddEx(pMapObject);
		}
		// 宝箱と罠の表示設定
		SingletonMonoBehaviour<GlobalParam>.I.SetMapObjectTrapView(SingletonMonoBehaviour<GlobalParam>.I.s.TrapView);

		yield return null;

		//---------------------------------------------------------
		// マップイベント生成
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Count; i++)
		{
			// Events from the previous map are destroyed the same way before the list is rebuilt.
			SingletonMonoBehaviour<GlobalParam>.I.MapEventList[i].Destroy();
		}
		SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Clear();

		for (int i = 0; i < m_MapObjectInfo.EventList.Count; i++)
		{
			MAP_EVENT mn = m_MapObjectInfo.EventList[i];

			MapEventInfo pMapEvent = new MapEventInfo(mn.MapEditorID, mn.MapEventLabel);
			// The event's facing comes from its DB entry, not from the map file.
			MapEvent pInfoDB = ExcelDBController.GetData(mn.MapEventLabel);

			//----------------------------------------------------------
			// オブジェクト生成
			pMapEvent.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform);

			//----------------------------------------------------------
			// セットする.
			pMapEvent.SetPosition(mn.x, mn.y, pInfoDB.Direct);

			SingletonMonoBehaviour<GlobalParam>.I.MapEventList.AddEx(pMapEvent);
		}
		yield return null;

		//マップのカメラ位置を出力.
		if (SingletonMonoBehaviour<GlobalParam>.I.s.MapC != MapDataLabel.NONE)
		{
			// The NONE map has no map data entry to read a center or zoom from, so the camera
			// keeps its earlier setting.
			MapData stage = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);

			// The map DB supplies the centre cell for the intro camera.
			int cx = stage.MapCenterX;
			int cy = stage.MapCenterY;

			Scene_Battle_Behaviour.R.mapCamera.SetPos(cx, cy);
			// The intro uses zoom entry 2, replacing the entry-1 zoom set after camera
			// initialisation.
			Scene_Battle_Behaviour.R.mapCamera.SetZoom(stage.ZoomSize[2]);
		}

		//カーソル非表示.
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
		// The cursor is disabled and deselected so it is not shown during the rotating intro.
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

		//カメラ自動回転.
		Scene_Battle_Behaviour.R.mapCamera.SetAutoRotation(true, 0.4f);

		// KeyAnnounceInfo表示設定.
		SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(true, false);
		// A and B share one "next" prompt, matching the two buttons that end the wait loop below.
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_NEXT, true);
		SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		SingletonMonoBehaviour<UIKeyAnnounce>.I.StartAnimation();

		//---------------------------------------------------------
		// 画面のフェードイン.
		Scene_Battle_Behaviour.R.Set3DCameraEnabled(true);
		Scene_System_Behaviour.R.SetLoadingMode(false);
		// The loading cover is dropped before the fade-in starts.
		Scene_System_Behaviour.R.StartFadeIn();
		yield return null;

		//戦闘の開始
		m_WaitTime = 16f;
		// The loop yields first, so every check happens at least one frame after the fade-in
		// starts. The timer keeps counting during fades and language changes even though those
		// skip the checks. If the timer runs out mid-fade, the loop exits on the first frame after
		// the fade ends.
		while (true)
		{
			yield return null;

			//カメラの回転が終わったら終了
			if (m_WaitTime > 0)
			{
				// The timer runs until it reaches zero or below.
				m_WaitTime -= Time.deltaTime;
			}

			// フェード中はスルー.
			if (Scene_System_Behaviour.R.isFade())
			{
				// Button presses are ignored while a fade is running.
				continue;
			}

			// 言語切替中はスルー.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				continue;
			}

			//A.Bボタンに反応.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) ||
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				// A press plays the confirm sound and ends the intro early.
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK, false);
				break;
			}

			if (m_WaitTime <= 0)
			{
				// Timeout ends the intro without a sound.
				break;
			}
		}

		// KeyAnnounce終了アニメーション開始.
		SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

		//フェードアウト
		Scene_System_Behaviour.R.StartFadeOut();
		yield return null;
		// The camera and sequence are changed only after the fade-out has fully finished.
		while (Scene_System_Behaviour.R.isFade()) { yield return null; }

		//カメラ自動回転を終了.
		Scene_Battle_Behaviour.R.mapCamera.SetAutoRotation(false, speed: 0.5f);

		//AI操作なし.
		SingletonMonoBehaviour<GlobalParam>.I.aiFunc = false;
		// AI control is turned off and its parameter set to -1 before the rule sequence starts.
		SingletonMonoBehaviour<GlobalParam>.I.aiFuncParam = -1.0f;

		// The next sequence is the win/lose rule display.
		Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Rule);
	}
}
