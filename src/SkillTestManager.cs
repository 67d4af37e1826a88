/*
 * Runs a skill-effect test scene: it boots the game systems, loads one map, places a user and
 * three enemies from inspector settings, and replays the effect of any selectable skill. Start
 * runs the boot chain and fills the skill list, then Update drives the phase machine and launches
 * MapLoad once from the Start phase. OnSkillPlay builds the target tiles and starts the effect
 * sequence, which calls back OnEffectDamage. That callback runs _SetDamage and the skill's own
 * parameter step, both using the shared two-entry m_SetDamage array. After each play the Wait
 * phase restores the characters and the zoom so the skill can be replayed.
 */
using UnityEngine;
using lorriMex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class SkillTestManager : SingletonMonoBehaviour<SkillTestManager>
{
	//--------------------------------------------------------------------------------------
	#region [public 変数]
	[Header("攻撃結果")]
	public int m_Damage = 999;
	/// <summary>
	/// Sets only the chip label shown with the damage, never the amount: below 50 weak2, 50 to 99
	/// weak1, exactly 100 none, 101 to 150 strong1, 151 to 200 strong2, above 200 strong3. For
	/// example, 120 gives strong1.
	/// </summary>
	public int m_DefRegi = 100;

	[Header("マップ")]
	public MapDataLabel initMapNo = MapDataLabel.MAP_002_EV;

	[Header("使用者")]
	public CharaLabel playerLabel = CharaLabel.CHARA_001;
	public EquipLabel playerEquip = EquipLabel.EQUIP_ONESWORD_01;
	[Header("対象者1")]
	public EnemyLabel target1Label = EnemyLabel.ENEMY_CAT01_02;
	[Header("対象者2")]
	public EnemyLabel target2Label = EnemyLabel.ENEMY_CAT01_02;
	[Header("対象者3")]
	public EnemyLabel target3Label = EnemyLabel.ENEMY_CAT01_02;

	[Header("システム")]
	public SceneBehaviour battleManager;

	public Text effectNameCText;
	public Text frameText;
	public Text gridText;
	public Slider sliderBar;
	public ColorList colorList;

	/// <summary>
	/// When false only the first target is hit; when true all three are hit and the cursor tile is
	/// the centre. Skills with target type M ignore this and hit the user's own tile.
	/// </summary>
	public bool m_MultiTarget;
	/// <summary>
	/// Turns off the hit flag on every target tile and makes _SetDamage show a miss with no damage.
	/// </summary>
	public bool m_Miss;
	/// <summary>
	/// Halves damage against a target whose unit type differs from the user's and skips the damage
	/// animation. Parry and guard are checked only when this is off.
	/// </summary>
	public bool m_Deffence;
	/// <summary>
	/// Parry and guard apply only when the skill's guard flag is set. Parry sets damage to none,
	/// while guard plays the guard animation and message and leaves the damage amount unchanged.
	/// </summary>
	public bool m_Pary;
	public bool m_Guard;
	/// <summary>
	/// A critical display is shown only when the skill's critical flag is also set.
	/// </summary>
	public bool m_Cri;

	/// <summary>
	/// Seconds the Wait phase holds after the effect ends before the characters are reset. A value
	/// of zero ends the wait on the first Wait frame.
	/// </summary>
	public float m_EndWait;

	/// <summary>
	/// Phases run in this order: Awake is the default during loading, and Start is set when Start
	/// finishes. Update then moves to Idle and launches MapLoad, OnSkillPlay moves Idle to Effect,
	/// the sequence ending moves to Wait, and the countdown returns to Idle.
	/// </summary>
	public enum ePhase
	{
		Awake,
		Start,
		Idle,
		Effect,
		Wait,
	}
	#endregion

	//--------------------------------------------------------------------------------------
	#region [private 変数]
	private bool m_IsLoad = false;
	private bool m_IsMapLoad = false;
	private ePhase m_Phase;
	private int m_SelectSkill = 0;
	/// <summary>
	/// Labels of the selectable skills, indexed by m_SelectSkill and mirrored by the slider's range
	/// of 0 to Count-1.
	/// </summary>
	private List<SkillLabel> m_SkillList = new List<SkillLabel>();
	private bool m_GridView = true;

	private CharaInfo m_User = null;
	[Header("カーソル位置")]
	public Vector2Int cursolPos = new Vector2Int();
	public Vector2Int playerMapPos = new Vector2Int();
	public eDirect playerDirect = eDirect.U;
	public Vector2Int targetMap1Pos = new Vector2Int();
	public eDirect target1Direct = eDirect.U;
	public Vector2Int targetMap2Pos = new Vector2Int();
	public eDirect target2Direct = eDirect.U;
	public Vector2Int targetMap3Pos = new Vector2Int();
	public eDirect target3Direct = eDirect.U;
	/// <summary>
	/// All three slots are created in MapLoad, and every per-frame loop over this array relies on
	/// that.
	/// </summary>
	private CharaInfo[] m_Target = new CharaInfo[3];

	private Battle_EffectSeqManager m_EffectManager = new Battle_EffectSeqManager();

	private SkillFuncBase m_SkillFunc = null;
	private List<MapInfo> m_TargetMapList = new List<MapInfo>();
	/// <summary>
	/// Two damage entries shared by GetDamageSkill, _SetDamage and OnEffectDamage. Each entry is
	/// created on first use and initialized again before every fill.
	/// </summary>
	private DamageInfo[] m_SetDamage = new DamageInfo[2];

	/// <summary>
	/// Zoom saved when a play starts. It is animated back after the Wait phase if the effect
	/// changed it.
	/// </summary>
	private float m_SaveZoom;

	public Vector2Int cameraPos = new Vector2Int();

	private float m_WaitTime = 0.0f;

	/// <summary>
	/// Tells the effect sequence to use simple playback. The Y button toggles it through
	/// OnGridView; it is separate from m_GridView, which only sets the map grid at load.
	/// </summary>
	private bool m_EffectSimple = false;
	private Battle_UIMain m_UIMain = null;

	private string m_FrameString = "";
	private float m_FPS = 0.0f;
	/// <summary>
	/// Holds up to ten of the latest frame timings, read on each Idle frame for the GPU time
	/// display.
	/// </summary>
	FrameTiming[] frameTimings = new FrameTiming[10];
	#endregion
	//--------------------------------------------------------------------------------------
	#region [初期化メソッド]
	/**********************************************************/
	///<summary>
	///オブジェクト初期化処理
	///</summary>
	/**********************************************************/
	override protected void OnSelfAwake()
	{
		// Keeps Update idle until Start's boot chain clears this flag.
		Debug.Log("[SkillTestManager] Awake");
		m_IsLoad = true;
	}
	/**********************************************************/
	///<summary>
	///オブジェクト初期化処理
	///</summary>
	/**********************************************************/
	private IEnumerator Start()
	{
		// Each boot step waits for the one before it, by yield or by polling. The order is asset
		// bundles, global parameters, game system, sound, battle scene, prefab pools, then skill
		// and item functions.
		Debug.Log("[SkillTestManager] Start");

		//アセットバンドル初期化待ち
		if(StaticParam.isDefine("ASSET_BUNDLE_USE") == true)
		{
			yield return AssetBundleSystemManager.IUpdate();
			while(AssetBundleSystemManager.IsLoading() == true){ yield return null; }
			AssetBundleSystemManager.SetLoadingCallback(null);
		}
		Debug.Log("[SkillTestManager] AssetBundleロード 完了");
		while(GlobalParam.IsActive() == false){ yield return null; }
		StaticParam.InitializeSave();
		GlobalParam.I.Initialize();

		Debug.Log("[MapTestManager] GlobalParamロード 完了");

		//ゲームシステムロードスタート
		yield return GameSystem.I.LoadStart(false);
		while(GameSystem.I.isLoad == true){ yield return null; }
		Debug.Log("[MapTestManager] ゲームシステムロード 完了");

		//サウンド初期化設定
		yield return this._InitializeSound();
		Debug.Log("[MapTestManager] サウンドシステムロード 完了");

		//シーンロード
		battleManager.Scene_InitStart();
		yield return battleManager.Scene_IInit();
		yield return null;
		Debug.Log("[MapTestManager] シーンロード 完了");

		// Map chips and damage numbers are registered before Create so the pool builds them. The
		// loop then waits until the pool reports it is initialized.
		while(PrefabPoolManager.IsActive() == false){ yield return null; }
		PrefabPoolManager.I.Setup_MapChip();
		PrefabPoolManager.I.Setup_DamageNum();
		PrefabPoolManager.I.Create(null);
		while(PrefabPoolManager.I.isInitialized() == false){ yield return null; }

		GlobalParam.I.InitializeColor(colorList);

		yield return GlobalParam.I.InitializeSkillFunc();
		yield return GlobalParam.I.InitializeItemFunc();

		// Walks every label from NONE up to MAX. It keeps only those whose data has a real label
		// and a type other than NONE or passive.
		m_SkillList.Clear();
		for(SkillLabel i = SkillLabel.NONE; i < SkillLabel.MAX; i++)
		{
			Skill skillDB = GlobalParam.I.GetSkillFunc(i).GetDB();

			if(skillDB.SkillLabel == SkillLabel.NONE){continue;}
			if(skillDB.SkillType == SkillTypeLabel.NONE){continue;}
			if(skillDB.SkillType == SkillTypeLabel.PASSIVE){continue;}

			m_SkillList.Add(i);
		}
		m_SelectSkill = 0;

		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 60;

		// Clearing the load flag and setting Start lets the next Update launch MapLoad. Both
		// happen only after the skill list exists.
		m_IsLoad = false;
		m_Phase = ePhase.Start;

		// The slider spans indices 0 to Count-1, so with ten skills its maximum is 9.
		sliderBar.maxValue = m_SkillList.Count - 1;

		m_UIMain = Scene_Battle_Behaviour.R.uiMain;

		Debug.Log("[SkillTestManager] Start End");
	}
	/**********************************************************/
	///<summary>
	///マップロード
	///</summary>
	/**********************************************************/
	private IEnumerator MapLoad(MapDataLabel map_label)
	{
		// Set before the first yield, so Update's check right after StartCoroutine already sees
		// the load and skips input. Every exit path clears it.
		m_IsMapLoad = true;

		Debug.Log(map_label.ToString() + " Load");
		MapData pMapDataDB = ExcelDBController.GetData(map_label);

		Debug.Log(pMapDataDB.MmeCFileName[0] + " Load");

		yield return null;

		//メモリ解放
		yield return rResources.UnloadUnusedAssets();
		yield return null;

		// A NONE label or a map with no asset bundle name ends the load with no map or characters.
		// The flag is cleared so Update is not blocked.
		if(map_label == MapDataLabel.NONE)
		{
			m_IsMapLoad = false;
			yield break;
		}
		
		if(string.IsNullOrEmpty(pMapDataDB.AssetBundleName) == true)
		{
			Debug.Log("[MapTestManager] AssetBundle名が存在していません");
			m_IsMapLoad = false;
			yield break;
		}

		float startTime = Time.realtimeSinceStartup;

		//データを記録
		GlobalParam.I.s.MapC = ExcelDBController.GetData(map_label).MapDataLabel;
		
		//マップ読み込み
		Scene_Battle_Behaviour.R.battle.MapLoad(GlobalParam.I.s.MapC,false);
		yield return null;

		//ロード待ち
		while(Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false){ yield return null; }

		//マップチップの配置を開始する
		Vector2Int mapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();
		// Map chips are sized from the loaded map, so this runs only after MapLoadEnd reports
		// completion.
		Scene_Battle_Behaviour.R.mapChip.CreatePrefab(mapSize.x,mapSize.y);

		//カーソルの表示を場所を合わせる
		Scene_Battle_Behaviour.R.mapCursor.SetActive();

		// The camera is reset, zoomed to the map's second zoom size and moved to the inspector
		// camera position.
		Scene_Battle_Behaviour.R.mapCamera.Initialize();
		Scene_Battle_Behaviour.R.mapCamera.SetZoom(pMapDataDB.ZoomSize[1]);
		Scene_Battle_Behaviour.R.mapCamera.SetPos(this.cameraPos.x,this.cameraPos.y);
		Scene_Battle_Behaviour.R.Set3DCameraEnabled(true,true);

		Scene_Battle_Behaviour.R.battle.SetGridView(m_GridView);

		Debug.Log(" Load END");

		yield return null;

		//バトルキャラクターを生成する
		GlobalParam.I.BattlePlayerList.Clear();
		// The battle player list is rebuilt with the user first, then targets one to three. Each
		// model is created at the origin and later moved to its inspector tile by InitializeChara.
		m_User = new CharaInfo();
		for(int i = 0; i < m_Target.Length; i++)
		{
			m_Target[i] = new CharaInfo();
		}
		m_User.InitCharaData(playerLabel);
		// The chosen equipment goes into the first equipment slot before the model is created.
		m_User.s.EquipInfo[0].Label4 = playerEquip;
		yield return m_User.CreateMapModel(Vector3.zero);
		m_User.SetMapCharaActive(true);
		GlobalParam.I.BattlePlayerList.Add(m_User);

		m_Target[0].InitCharaData(target1Label,1);
		yield return m_Target[0].CreateMapModel(Vector3.zero);
		m_Target[0].SetMapCharaActive(true);
		GlobalParam.I.BattlePlayerList.Add(m_Target[0]);

		m_Target[1].InitCharaData(target2Label,1);
		yield return m_Target[1].CreateMapModel(Vector3.zero);
		m_Target[1].SetMapCharaActive(true);
		GlobalParam.I.BattlePlayerList.Add(m_Target[1]);

		m_Target[2].InitCharaData(target3Label,1);
		yield return m_Target[2].CreateMapModel(Vector3.zero);
		m_Target[2].SetMapCharaActive(true);
		GlobalParam.I.BattlePlayerList.Add(m_Target[2]);

		// Shows the skill at the current index, which needs at least one entry in m_SkillList.
		this._SetSkillText(m_SkillList[m_SelectSkill]);

		this._SetGridText();

		InitializeChara();

		m_IsMapLoad = false;
	}
	/**********************************************************/
	///<summary>
	///初期化 キャラ
	///</summary>
	/**********************************************************/
	private void InitializeChara()
	{
		// Restores each character's inspector direction and tile, refills HP to its HP parameter
		// and resets the animation. Wait calls this after every play, so damage from one play
		// never carries into the next.
		m_User.SetDirect(playerDirect,true);
		m_User.SetPosition(playerMapPos);
		m_User.s.HpNow = m_User.GetParam(eCharaParam.HP);
		m_User.SetAnime(eAnimatorTrigger.TriggerAnimChange,0);

		m_Target[0].SetDirect(target1Direct,true);
		m_Target[0].SetPosition(targetMap1Pos);
		m_Target[0].s.HpNow = m_Target[0].GetParam(eCharaParam.HP);
		m_Target[0].SetAnime(eAnimatorTrigger.TriggerAnimChange,0);

		m_Target[1].SetDirect(target2Direct,true);
		m_Target[1].SetPosition(targetMap2Pos);
		m_Target[1].s.HpNow = m_Target[1].GetParam(eCharaParam.HP);
		m_Target[1].SetAnime(eAnimatorTrigger.TriggerAnimChange,0);

		m_Target[2].SetDirect(target3Direct,true);
		m_Target[2].SetPosition(targetMap3Pos);
		m_Target[2].s.HpNow = m_Target[2].GetParam(eCharaParam.HP);
		m_Target[2].SetAnime(eAnimatorTrigger.TriggerAnimChange,0);

		//カーソルを元の場所にする
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(cursolPos.x,cursolPos.y);
	}
	#endregion

	//--------------------------------------------------------------------------------------
	#region [public メソッド]
	/**********************************************************/
	///<summary>
	///フレーム更新処理
	///</summary>
	/**********************************************************/
	private void Update()
	{
		// Nothing runs while Start's boot chain is still going.
		if(m_IsLoad == true){return;}

		if(m_Phase == ePhase.Start)
		{
			m_Phase = ePhase.Idle;
			this.StartCoroutine(this.MapLoad(this.initMapNo));
		}

		// While MapLoad runs, input, effect and wait handling are all skipped.
		if(m_IsMapLoad == true){return;}

		if(m_Phase == ePhase.Idle)
		{
			// Camera controls, skill play and model updates need a loaded map. Skill selection and
			// the frame display below run either way.
			if(Scene_Battle_Behaviour.R.battle.MapLoadEnd() == true)
			{
				//カメラ回転コントロール
				if(GameSystem.I.GetPad_Press(rPad.A) == false && GameSystem.I.GetPad_Press(rPad.B) == false)
				{
					// The pad moves the camera only when neither A nor B is held, since those
					// buttons reuse the pad for zoom and rotation.
					float addLX = 0;
					float addLY = 0;
					float cameraSpeed = 5.0f;
					if(GameSystem.I.GetPad_Press(rPad.R) == true){addLX = 1.0f;}
					if(GameSystem.I.GetPad_Press(rPad.L) == true){addLX = -1.0f;}
					if(GameSystem.I.GetPad_Press(rPad.U) == true){addLY = 1.0f;}
					if(GameSystem.I.GetPad_Press(rPad.D) == true){addLY = -1.0f;}
					Scene_Battle_Behaviour.R.mapCamera.SetMove(addLX,addLY,cameraSpeed);
				}

				//ズームコントロール
				if(GameSystem.I.GetPad_Press(rPad.B) == true)
				{
					float addL = 0.0f;
					if(GameSystem.I.GetPad_Press(rPad.U) == true){addL = 1.0f;}
					else if(GameSystem.I.GetPad_Press(rPad.D) == true){addL = -1.0f;}
					if(addL != 0.0f)
					{
						float addZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();
						// Zoom changes at five units per second and is clamped to the range 1 to
						// 20. For example, holding up for 0.1 s at zoom 19.8 gives 20.3, which is
						// clamped to 20.
						addZoom = addZoom + (Time.deltaTime * addL * 5.0f);
						if(addZoom < 1.0f){addZoom = 1.0f;}
						if(addZoom > 20.0f){addZoom = 20.0f;}
						Scene_Battle_Behaviour.R.mapCamera.SetZoom(addZoom);
					}
				}

				//回転コントロール
				if(GameSystem.I.GetPad_Press(rPad.A) == true)
				{
					// With A held, right and left pass the second rotation argument and up and
					// down pass the first, once per frame while held.
					float addL = 0.0f;
					if(GameSystem.I.GetPad_Press(rPad.R) == true){addL = 1.0f;}
					else if(GameSystem.I.GetPad_Press(rPad.L) == true){addL = -1.0f;}
					if(addL != 0.0f)
					{
						Scene_Battle_Behaviour.R.mapCamera.AddRotate(0.0f,addL);
					}

					addL = 0.0f;
					if(GameSystem.I.GetPad_Press(rPad.U) == true){addL = 1.0f;}
					else if(GameSystem.I.GetPad_Press(rPad.D) == true){addL = -1.0f;}
					if(addL != 0.0f)
					{
						Scene_Battle_Behaviour.R.mapCamera.AddRotate(addL,0.0f);
					}
				}

				// X replays the selected skill, and Y toggles simple playback.
				if(GameSystem.I.GetPad_Trigger(rPad.X) == true)
				{
					this.OnSkillPlay();
				}
				if(GameSystem.I.GetPad_Trigger(rPad.Y) == true)
				{
					this.OnGridView();
				}

				// Models are advanced every Idle frame so their animations keep playing between
				// plays.
				m_User.UpDateModel(Time.deltaTime);
				for(int i = 0; i < m_Target.Length; i++)
				{
					m_Target[i].UpDateModel(Time.deltaTime);
				}
			}

			// L1 and R1 use repeat input, so holding either one keeps stepping through the skills
			// with wrap-around.
			if(GameSystem.I.GetPad_Repeat(rPad.L1) == true)
			{
				this.OnSkillSelect(-1);
			}
			
			if(GameSystem.I.GetPad_Repeat(rPad.R1) == true)
			{
				this.OnSkillSelect(1);
			}

			FrameTimingManager.CaptureFrameTimings();
			// Each GPU frame time in milliseconds becomes a rate, so 16.7 ms gives 1 / 16.7 × 1000
			// ≈ 59.9 fps. Every returned timing is listed, and m_FPS keeps the last one.
			uint n = FrameTimingManager.GetLatestTimings((uint)frameTimings.Length, frameTimings);
			if(n > 0)
			{
				m_FrameString = "";
				for(int i = 0; i < (int)n; i++)
				{
					m_FPS = 1.0f / (float)frameTimings[i].gpuFrameTime * 1000.0f;
					m_FrameString = m_FrameString + "\nGPU:" + frameTimings[i].gpuFrameTime.ToString("f1") + "ms/" + m_FPS.ToString("f1") + "fps";
				}
				frameText.text = m_FrameString;
			}
		}

		if(m_Phase == ePhase.Effect)
		{
			// The effect ends when the sequence stops reporting busy. The camera is then detached
			// and the countdown starts from m_EndWait.
			if(m_EffectManager.IsBusy() == false)
			{
				Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

				m_WaitTime = m_EndWait;
				m_Phase = ePhase.Wait;
			}

			m_User.UpDateModel(Time.deltaTime);
			for(int i = 0; i < m_Target.Length; i++)
			{
				m_Target[i].UpDateModel(Time.deltaTime);
			}
		}

		if(m_Phase ==ePhase.Wait)
		{
			// For example, an m_EndWait of 0.5 at 60 fps reaches zero after about 30 frames. The
			// camera then detaches, the phase returns to Idle and the characters are reset.
			if(m_WaitTime >= 0.0f)
			{
				m_WaitTime -= Time.deltaTime;
				if(m_WaitTime <= 0.0f)
				{
					Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
					m_Phase = ePhase.Idle;

					this.InitializeChara();

					// Zoom is animated back only if it differs from the value saved when the play
					// started.
					if(Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
					{
						Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom,0.5f,0.05f);
					}
				}
			}

			m_User.UpDateModel(Time.deltaTime);
			for(int i = 0; i < m_Target.Length; i++)
			{
				m_Target[i].UpDateModel(Time.deltaTime);
			}
		}
	}
	/**********************************************************/
	///<summary>
	///スキル演出開始
	///</summary>
	/**********************************************************/
	public void OnSkillPlay()
	{
		// Only one play runs at a time: the phase must be Idle here, and it becomes Effect at the
		// end of this method.
		if(m_Phase != ePhase.Idle){return;}

		//演出開始前カメラ制御処理
		m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();

		//対象スキルのデータを作成
		m_SkillFunc = GlobalParam.I.GetSkillFunc(m_SkillList[m_SelectSkill]);
		// Skills always play at level 1. The cursor position is also written to the global cursor
		// values.
		m_SkillFunc.SetLv(1);
		
		//カーソルを目標地点に
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(cursolPos.x,cursolPos.y);
		GlobalParam.I.s.CslX = cursolPos.x;
		GlobalParam.I.s.CslY = cursolPos.y;

		//ターゲット設定
		MapInfo pTargetMap;
		Skill skillDB = m_SkillFunc.GetDB();

		//キラキラ
		m_User.colorSetIgnore = false;

		// The flags on the user and on all targets are cleared first, then set on the user and
		// each chosen target. This way a previous multi-target play leaves no flag on targets that
		// are not chosen now.
		for(int i = 0; i < m_Target.Length; i++)
		{
			if(m_Target[i] == null){continue;}
			m_Target[i].colorSetIgnore = false;
		}

		m_User.colorSetIgnore = true;

		m_TargetMapList.Clear();
		pTargetMap = Scene_Battle_Behaviour.R.battle.GetMapData(cursolPos.x,cursolPos.y);

		//Mだった場合
		if(skillDB.TargetType == eTargetType.M)
		{
			//現在位置から取れるデータを取得する
			pTargetMap = Scene_Battle_Behaviour.R.battle.GetMapData(m_User.s.PosX,m_User.s.PosY);

			//中央地点はキャラクター情報を取得しなおす
			pTargetMap.pUnit = m_User;

			//セットする
			m_TargetMapList.Add(pTargetMap);
		}
		else if(m_MultiTarget == false)
		{
			//現在位置から取れるデータを取得する
			pTargetMap = Scene_Battle_Behaviour.R.battle.GetMapData(m_Target[0].s.PosX,m_Target[0].s.PosY);

			//中央地点はキャラクター情報を取得しなおす
			pTargetMap.pUnit = m_Target[0];

			//セットする
			m_TargetMapList.Add(pTargetMap);

			//キラキラ
			m_Target[0].colorSetIgnore = true;
		}
		else
		{
			// Each chosen tile's pUnit is set to its character, so that character is the tile's
			// unit when the damage callback reads the tile.
			MapInfo pTargetMap1 = Scene_Battle_Behaviour.R.battle.GetMapData(m_Target[0].s.PosX,m_Target[0].s.PosY);
			pTargetMap1.pUnit = m_Target[0];

			MapInfo pTargetMap2 = Scene_Battle_Behaviour.R.battle.GetMapData(m_Target[1].s.PosX,m_Target[1].s.PosY);
			pTargetMap2.pUnit = m_Target[1];

			MapInfo pTargetMap3 = Scene_Battle_Behaviour.R.battle.GetMapData(m_Target[2].s.PosX,m_Target[2].s.PosY);
			pTargetMap3.pUnit = m_Target[2];

			m_TargetMapList.Add(pTargetMap1);
			m_TargetMapList.Add(pTargetMap2);
			m_TargetMapList.Add(pTargetMap3);

			//ターゲットの中心位置を取得する
			pTargetMap = Scene_Battle_Behaviour.R.battle.GetMapData(cursolPos.x,cursolPos.y);

			//キラキラ
			m_Target[0].colorSetIgnore = true;
			m_Target[1].colorSetIgnore = true;
			m_Target[2].colorSetIgnore = true;
		}

		//回避の場合はヒットフラグを強制OFF
		for(int i = 0; i < m_TargetMapList.Count; i++)
		{
			// Every target tile gets the inverse of m_Miss. After this loop the centre is read
			// again from the cursor tile whatever branch ran. That tile goes to the sequence and
			// sets the user's facing, and the target number passed to OnEffectDamage indexes this
			// tile list.
			m_TargetMapList[i].HitFlag = !m_Miss;
		}

		//中央地点を取得する
		pTargetMap = Scene_Battle_Behaviour.R.battle.GetMapData(cursolPos.x,cursolPos.y);

		//開始
		this.StartCoroutine(m_EffectManager.SetParam(
			m_SkillList[m_SelectSkill],
			m_User,
			pTargetMap,
			m_TargetMapList,
			null,
			this.OnEffectDamage,
			null,
			m_EffectSimple));

		//ターゲットを見る
		m_User.SetArrowTarget(pTargetMap.x,pTargetMap.y);

		//バトルへ
		m_Phase = ePhase.Effect;
	}
	/**********************************************************/
	///<summary>
	///エフェクトダメージ結果
	///</summary>
	/**********************************************************/
	public IEnumerator OnEffectDamage(float delay,int target_no)
	{
		// The delay is counted down by frame time before damage is applied. A target_no outside
		// the tile list leaves both the map and the character null.
		rDebug.Log_Scp("[Effect] OnEffectDamage = " + delay + "：対象 = " + target_no);
		//指定された時間まで待つ
		while(delay > 0.0f)
		{
			delay -= Time.deltaTime;
			yield return null;
		}

		//補助効果を設定
		CharaInfo pTargetChara = null;
		MapInfo pMap = null;
		if(target_no >= 0 && target_no < m_TargetMapList.Count)
		{
			pMap = m_TargetMapList[target_no];
			pTargetChara = m_TargetMapList[target_no].GetCharaInfo();
		}

		// Damage is shown first. The shared array is then initialized again, so the skill's
		// parameter step starts from two cleared entries.
		yield return this._SetDamage(m_User,pMap);

		//特殊処理
		rDebug.Log_Scp("[Effect] SetSkillParam 開始");
		for(int i = 0; i < 2; i++)
		{
			if(m_SetDamage[i] == null){m_SetDamage[i] = new DamageInfo();}
			m_SetDamage[i].Initialize();
		}

		// Ground-target skills get the tile; others get the character and the hit result, and are
		// skipped when the tile holds no character.
		if(m_SkillFunc.GetType_TargetToGround() == true)
		{
			yield return m_SkillFunc.SetSkillParam(m_User,pMap,m_SetDamage);
		}
		else
		{
			if(pTargetChara != null)
			{
				yield return m_SkillFunc.SetSkillParam(m_User,pTargetChara,!m_Miss,m_SetDamage);
			}
		}
	}
	/**********************************************************/
	///<summary>
	///ダメージ情報を取得
	///</summary>
	/**********************************************************/
	public DamageInfo[] GetDamageSkill()
	{
		// Fills both entries from skill data: the target type from DamageTarget, and damage from
		// parameter A or B per DamageParam. Damage is then replaced by m_Damage for physical,
		// multi-hit, magic and heal types, so a magic skill using PARAM_A gets 999 by default.
		// Returns the shared array itself.
		Skill pSkillDB = m_SkillFunc.GetDB();

		for(int i = 0; i < 2; i++)
		{
			if(m_SetDamage[i] == null){m_SetDamage[i] = new DamageInfo();}
			m_SetDamage[i].Initialize();

			m_SetDamage[i].targetType = pSkillDB.DamageTarget[i];

			if(pSkillDB.DamageParam[i] == eDamageParam.PARAM_A)
			{
				m_SetDamage[i].damage = m_SkillFunc.GetParamA();
			}
			if(pSkillDB.DamageParam[i] == eDamageParam.PARAM_B)
			{
				m_SetDamage[i].damage = m_SkillFunc.GetParamB();
			}

			if(pSkillDB.SkillType == SkillTypeLabel.PHYSICE)
			{
				m_SetDamage[i].damage = m_Damage;
			}
			if(pSkillDB.SkillType == SkillTypeLabel.MULTIHIT)
			{
				m_SetDamage[i].damage = m_Damage;
			}
			if(pSkillDB.SkillType == SkillTypeLabel.MAGIC)
			{
				m_SetDamage[i].damage = m_Damage;
			}
			if(pSkillDB.SkillType == SkillTypeLabel.HEAL)
			{
				m_SetDamage[i].damage = m_Damage;
			}
		}

		return m_SetDamage;
	}
	/**********************************************************/
	///<summary>
	///ダメージ結果
	///</summary>
	/**********************************************************/
	public IEnumerator _SetDamage(CharaInfo pAtk, MapInfo pTargetMap)
	{
		// Stops at the first of these it finds: no character on the tile, a forced miss (which
		// shows only a miss), or no damage in entry zero. Only entry zero drives the display.
		CharaInfo pTargetChara = pTargetMap.GetCharaInfo();

		//ダメージ結果を指示
		if(pTargetChara == null)
		{
			//被害者がおらんっす
			yield break;
		}

		if(m_Miss == true)
		{
			pTargetChara.SetDamageView(StateLabel.VIEW_MISS,0);
			yield break;
		}

		m_SetDamage = this.GetDamageSkill();
		if(m_SetDamage[0].IsDamageNone() == true)
		{
			yield break;
		}
		
		//防御判定
		bool guardFlag = false;
		if(m_Deffence == true)
		{
			// The shift halves positive damage toward zero, so 999 becomes 499. A target of the
			// same unit type gets no halving and no guard view, though guardFlag stays set.
			guardFlag = true;
			if(pAtk.s.UType != pTargetChara.s.UType)
			{
				//防御入れたから半減する
				m_SetDamage[0].damage = m_SetDamage[0].damage>>1;

				//ダメージ表示(防御)
				pTargetChara.SetDirect(pTargetChara.GetLookDirect(pAtk),true);
				pTargetChara.SetDamageView(StateLabel.VIEW_GUARD,0);
			}
		}
		else
		{
			//パリィ判定
			bool pary = m_Pary;
			// A parry sets the damage to none, so the damage display below is skipped after a
			// parry.
			if(m_SkillFunc.GetDB().GuardFlag == false){pary = false;}
			
			if(pary == true)
			{
				//ダメージ表示(パリィ)
				m_SetDamage[0].damage = DF.DAMAGE_NONE;
				pTargetChara.SetDirect(pTargetChara.GetLookDirect(pAtk),true);
				pTargetChara.SetDamageView(StateLabel.VIEW_PARRY,0);
				pTargetChara.EffectPlay(EffectLabel.BTL_252_PARRY,eEffecPos.BASE);
			}

			//ガード判定
			bool guard = m_Guard;
			if(m_SkillFunc.GetDB().GuardFlag == false){guard = false;}
			
			// Guard runs only when no parry happened, and the damage amount is left as it is.
			if(pary == false && guard == true)
			{
				//向きを修正
				pTargetChara.SetDirect(pTargetChara.GetLookDirect(pAtk),true);

				//ダメージ表示(ガード)
				pTargetChara.SetAnime(eAnimatorTrigger.TriggerGuard,0);
				pTargetChara.SetMessageView(StateLabel.VIEW_GUARD);
			}
		}


		//クリティカル判定
		bool cricalFlag = m_Cri;
		// The critical flag takes effect only if the skill allows criticals.
		if(m_SkillFunc.GetDB().CriticalFlag == false){cricalFlag = false;}

		//ここまで完了したらダメージ処理を行う

		//ダメージ処理
		if(m_SetDamage[0].IsDamageNone() == false)
		{
			//沁み
			SystemTextLabel chipLabel = SystemTextLabel.NONE;
			// Damage is displayed only if entry zero still holds damage after defence or parry.
			// The label comes from m_DefRegi, so the default of 100 shows no chip label.
			if(m_DefRegi < 50 && m_DefRegi < 50)
			{
				chipLabel = SystemTextLabel.TXT_SD_TOP_WEAK2;
			}
			else if(m_DefRegi < 100 && m_DefRegi >= 50)
			{
				chipLabel = SystemTextLabel.TXT_SD_TOP_WEAK1;
			}
			else if(m_DefRegi == 100 && m_DefRegi == 100)
			{
				chipLabel = SystemTextLabel.NONE;
			}
			else if(m_DefRegi > 100 && m_DefRegi <= 150)
			{
				chipLabel = SystemTextLabel.TXT_SD_TOP_STRONG1;
			}
			else if(m_DefRegi > 150 && m_DefRegi <= 200)
			{
				chipLabel = SystemTextLabel.TXT_SD_TOP_STRONG2;
			}
			else if(m_DefRegi > 200 && m_DefRegi > 200)
			{
				chipLabel = SystemTextLabel.TXT_SD_TOP_STRONG3;
			}

			pTargetChara.SetDamageView(StateLabel.VIEW_HP_DAMAGE,m_SetDamage[0].damage,cricalFlag,chipLabel);
			// guardFlag comes only from the defence option, so the damage animation is skipped
			// only under defence.
			if(m_SetDamage[0].damage > 0)
			{
				//ガードの場合は上乗せしない
				if(guardFlag == false)
				{
					pTargetChara.SetAnime(eAnimatorTrigger.TriggerDamage,0);
				}
				pTargetChara.DamegeViewTime = DF.DAMAGE_VIEW_TIME;
				pTargetChara.DamegeDirect = pTargetChara.s.Direct;
			}
		}
	}
	/**********************************************************/
	///<summary>
	///スキルセレクト
	///</summary>
	/**********************************************************/
	public void OnSkillSelect(int add)
	{
		// Wraps at both ends: with ten skills, -1 from index 0 gives 9 and +1 from 9 gives 0. The
		// slider is moved to match.
		if(m_SkillList.Count <= 0){return;}

		m_SelectSkill += add;

		if(m_SelectSkill < 0){m_SelectSkill = m_SkillList.Count - 1;}
		if(m_SelectSkill >= m_SkillList.Count){m_SelectSkill = 0;}
		sliderBar.value = m_SelectSkill;
		this._SetSkillText(m_SkillList[m_SelectSkill]);
	}
	/**********************************************************/
	///<summary>
	///スキルテキストを表示
	///</summary>
	/**********************************************************/
	private void _SetSkillText(SkillLabel _label)
	{
		Skill pSkillDB;

		pSkillDB = GlobalParam.I.GetSkillFunc(_label).GetDB();
		effectNameCText.text = "[" + _label.ToString() + "]\n" + pSkillDB.SkillName.Get();
	}
	/**********************************************************/
	///<summary>
	///グリッド表示
	///</summary>
	/**********************************************************/
	public void OnGridView()
	{
		// This changes effect playback only; the map grid is set from m_GridView at load.
		m_EffectSimple = !m_EffectSimple;

		this._SetGridText();
	}
	private void _SetGridText()
	{
		// The label reads simple or normal playback, with the Y button that toggles it.
		if(m_EffectSimple == true){gridText.text = "演出[簡易]\nY";}
		if(m_EffectSimple == false){gridText.text = "演出[通常]\nY";}
	}
	/**********************************************************/
	///<summary>
	///スライダー操作で直接更新
	///</summary>
	/**********************************************************/
	public void OnChangeSliderParam()
	{
		// Acts only when the slider differs from the current index. The value is truncated to an
		// int and wrapped the same way as OnSkillSelect.
		if(m_SelectSkill != sliderBar.value)
		{
			m_SelectSkill = (int)sliderBar.value;

			if(m_SelectSkill < 0){m_SelectSkill = m_SkillList.Count - 1;}
			if(m_SelectSkill >= m_SkillList.Count){m_SelectSkill = 0;}
			this._SetSkillText(m_SkillList[m_SelectSkill]);
		}
	}
	#endregion
	
	//--------------------------------------------------------------------------------------
	#region [private メソッド]
	private IEnumerator _InitializeSound()
	{
		//汎用オブジェクトを準備
		string key = "SoundObject";
		// Loads the shared sound object prefab, waits for the sound manager and initializes it
		// with the global audio mixer. It then registers every sound-effect label except NONE with
		// its path, platform volume and multiple-play flags, all non-looping, and finally marks
		// the manager initialized.
		string outCode = Sbt.i + "Assets/AssetBundle/sound/Prefab/" + key + ".prefab";
		
		UnityEngine.Object ob = GlobalParam.I.poolRes.Load2Data<UnityEngine.Object>(outCode,"sound",key);
		while(SoundManager.IsActive() == false){yield return null;}
		SoundManager.I.Initialize(ob,GlobalParam.I.audioMixer,GlobalParam.I.audioMixerGroup);

		//登録が必要な音源情報をリスト化
		for(int i = 0; i < (int)SEFileLabel.MAX; i++)
		{
			if((SEFileLabel)i == SEFileLabel.NONE){continue;}

			SEFile sefileDB = ExcelDBController.GetData((SEFileLabel)i);
			
			string path = sefileDB.path;
			float volume = Platform_GameData.Get().GetVolume(sefileDB);

			bool loop = false;
			bool multiAfter = sefileDB.MultipleAfter;
			bool multiSkip = sefileDB.MultipleSkip;

			SoundInfo _info = new SoundInfo(i,path,null,volume,loop,multiAfter,multiSkip);
			SoundManager.I.AddSESoundInfo(_info);
		}

		SoundManager.I.SetInitialized();
	}
	#endregion
}
