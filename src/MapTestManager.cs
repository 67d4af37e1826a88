/*
 * Runs a map-testing scene that loads a chosen map and lets the user look around it with the pad.
 * The Start coroutine waits for asset bundles, GlobalParam, GameSystem, the battle scene and the
 * prefab pool, then clears m_IsLoad so that Update can run. Update starts MapLoad for initMapNo
 * once, then, while no map load is running, reads pad input to move, zoom and rotate the map
 * camera, toggle chip, grid, color and C-file options, and choose and load another map.
 * MapDataSet, started by OnMapChangeOSet, rebuilds enemies, map objects and events from the O-file
 * data held in m_MapObjectInfo.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マップテストシーン用バトルマネージャー
/// </summary>
public class MapTestManager : SingletonMonoBehaviour<MapTestManager>
{
    /// <summary> バトルマネージャー </summary>
    public SceneBehaviour battleManager = null;

    /// <summary> マップテスト開始時のloadマップ </summary>
    [Header("マップテスト開始時のloadマップ")] public int initMapNo = 1;

    /// <summary> 生成されているマップオブジェクトリスト </summary>
    public List<CharaInfo> mapCharaList = new List<CharaInfo>();

    /// <summary> ロード状態のチェック </summary>
    private bool m_IsLoad = false;

    /// <summary> ロード状態のチェック </summary>
    private bool m_IsMapLoad = false;

    /// <summary> 動作状態のチェック </summary>
    private int m_Phase = 0;

    /// <summary> 選択したマップNo </summary>
    private int m_SelectMap = 0;

    /// <summary> ロード完了のマップNo </summary>
    private int m_LoadPosC = 0;

    /// <summary> ロード完了のマップNo </summary>
    private int m_LoadPosO = 0;

    /// <summary> マップロードのロード時間 </summary>
    private float m_MapLoadTime = 0.0f;

    /// <summary> プレイ時間開始 </summary>
    private float m_PlayTime = 0.0f;


    /// <summary> マップロードした時のO_FILEのデータ </summary>
    private Map_O_ScriptableObject m_MapObjectInfo = null;

    /// <summary> 現在のマップカラー </summary>
    private Color m_MapColor = Color.white;

    /// <summary> グリッド表示ON/OFF </summary>
    private bool m_GridView = true;

    /// <summary> チップカラー表示ON/OFF </summary>
    private bool m_ChipView = false;

    /// <summary> CFile切り替え </summary>
    private bool m_CFileChange = false;

    /// <summary>
    /// Shows the selected map, the last loaded map and its load time; MapLoad, OnMapSelect and
    /// OnChangeSliderParam rewrite it.
    /// </summary>
    public Text mapNameCText;
    /// <summary>
    /// Shows the state of the C-file toggle; Start and OnCFileLoadChange write it.
    /// </summary>
    public Text charaText;
    /// <summary>
    /// Picks a map number. OnMapSelect writes its value, OnChangeSliderParam reads it, and MapLoad
    /// sets its maximum to 141.
    /// </summary>
    public Slider sliderBar;

    protected override void OnSelfAwake()
    {
        Debug.Log("[MapTestManager] Awake");
        // Set here so that Update returns at once until the Start coroutine has finished all its
        // waits and clears the flag at its end.
        m_IsLoad = true;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        Debug.Log("[MapTestManager] Start");
        // アセットバンドルの初期化チェック
        if (StaticParam.isDefine("ASSET_BUNDLE_USE"))
        {
            // Only when the ASSET_BUNDLE_USE define is on: waits for the bundle manager's update
            // and for all loading to finish, then removes the loading callback.
            yield return AssetBundleSystemManager.IUpdate();
            while (AssetBundleSystemManager.IsLoading())
            {
                yield return null;
            }
            AssetBundleSystemManager.SetLoadingCallback(null);
        }
        Debug.Log("[MapTestManager] AssetBundleロード 完了");

        // GlobalParamのロード準備
        while (GlobalParam.IsActive() == false)
            yield return null;
        // Save setup and the database load run only after GlobalParam reports active, because both
        // go through GlobalParam.
        StaticParam.InitializeSave();
        GlobalParam.I.Initialize(); // データベースからデータロード

        Debug.Log("[MapTestManager] GlobalParamロード 完了");

        // LoadStart(false) is awaited, then isLoad is polled until the game system has finished
        // loading.
        yield return GameSystem.I.LoadStart(false);
        while (GameSystem.I.isLoad)
            yield return null;
        Debug.Log("[MapTestManager] ゲームシステムロード 完了");

        // Scene_InitStart must come before the Scene_IInit coroutine is awaited.
        battleManager.Scene_InitStart();
        yield return battleManager.Scene_IInit();

        yield return null; // 空白フレームを挿入し、OnSelfAwake();が呼ばれるまで待機する

        Debug.Log("[MapTestManager] シーンロード 完了");

        // PrefabPoolManager有効になるまで待機
        while (PrefabPoolManager.IsActive() == false)
            yield return null;

        // プレハブ・プールの準備
        PrefabPoolManager.I.Setup_MapChip();
        // The map chip setup is registered before Create(null), and the loop below waits until the
        // pool reports it is initialized.
        PrefabPoolManager.I.Create(null);

        while (PrefabPoolManager.I.isInitialized() == false)
            yield return null;

        QualitySettings.vSyncCount = 1; // Vsync設定
        Application.targetFrameRate = 60; // FPS設定

        // With m_IsLoad false and m_Phase 0, the next Update starts the first map load.
        m_IsLoad = false;
        m_Phase = 0;

        // 演出初期化
        charaText.text = ".C[1][" + ((m_CFileChange == true) ? "ON" : "OFF") + "]\nL2";

        Debug.Log("[MapTestManager] Start End");
    }

    #region Load
    /// <summary>
    /// マップ切り替え開始処理
    /// </summary>
    /// <param name="map_label"> ロードするマップID </param>
    private IEnumerator MapLoad(MapDataLabel map_label)
    {
        // Stays true for the whole coroutine, and Update skips all input while it is set. Each
        // exit path (NONE, missing bundle name, normal end) clears it.
        m_IsMapLoad = true;
        Debug.Log(map_label + " Load");

        // The database row is read once here and reused below for zoom, camera centre and bundle
        // name.
        MapData mapdb = ExcelDBController.GetData(map_label);
        Debug.Log(mapdb.MmeCFileName[0] + " Load");

        yield return null;
        yield return rResources.UnloadUnusedAssets();
        yield return null;

        // For NONE only the label is updated, with a load time of 0, and m_LoadPosO is set; no map
        // is built.
        if (map_label == MapDataLabel.NONE)
        {
            mapNameCText.text = "マップ [" + map_label + "]" + "\n" + "ロード時間 [" + 0 + "]";
            m_LoadPosO = (int)map_label;
            m_IsMapLoad = false;
            yield break;
        }

        // A map with an empty bundle name takes the same early exit after a log line.
        if (string.IsNullOrEmpty(mapdb.AssetBundleName) == true)
        {
            Debug.Log("[MapTestManager] AssetBundle名が存在していません");
            mapNameCText.text = "マップ [" + map_label + "]" + "\n" + "ロード時間 [" + 0 + "]";
            m_LoadPosO = (int)map_label;
            m_IsMapLoad = false;
            yield break;
        }

        // ロード開始時間
        float start_time = Time.realtimeSinceStartup;

        // マップのロード
        GlobalParam.I.s.MapC = ExcelDBController.GetData(map_label).MapDataLabel;
        // MapC is stored in GlobalParam first so the battle side and OnArrowFileCreate read the
        // same map; the current C-file toggle is passed along.
        Scene_Battle_Behaviour.R.battle.MapLoad(GlobalParam.I.s.MapC, m_CFileChange);
        yield return null;

        // Loadが終わるまで待機
        while (Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false)
            yield return null;

        // 各情報の読み込み
        Vector2Int mapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();
        // The map size read from the loaded data sets the width and height of the chip prefabs.
        Scene_Battle_Behaviour.R.mapChip.CreatePrefab(mapSize.x, mapSize.y);
        Scene_Battle_Behaviour.R.mapCursor.SetActive();
        // The O-file data is kept in m_MapObjectInfo, which MapDataSet falls back on.
        m_MapObjectInfo = Scene_Battle_Behaviour.R.battle.MapLoadOFile(GlobalParam.I.s.MapC);

        // マップカメラ
        Scene_Battle_Behaviour.R.mapCamera.Initialize();
        // Zoom comes from ZoomSize[1], and the camera is centred on the row's MapCenterX and
        // MapCenterY.
        Scene_Battle_Behaviour.R.mapCamera.SetZoom(mapdb.ZoomSize[1]);
        Scene_Battle_Behaviour.R.mapCamera.SetPos(mapdb.MapCenterX, mapdb.MapCenterY);
        Scene_Battle_Behaviour.R.Set3DCameraEnabled(true, true);
        // The current grid toggle is reapplied so it carries over from one load to the next.
        Scene_Battle_Behaviour.R.battle.SetGridView(m_GridView);

        m_LoadPosC = (int)map_label;

        Debug.Log(" Load END");

        // ロード終了時間
        float end_time = Time.realtimeSinceStartup;

        // ロードした時間
        m_MapLoadTime = end_time - start_time;
        // Load time covers the steps from the MapC assignment through camera setup, frames waited
        // included, shown with two decimals: 0.4567 s appears as 0.46.
        mapNameCText.text =
            "マップ [" + (MapDataLabel)m_SelectMap + "]" + "\n" +
            "[" + (MapDataLabel)m_LoadPosC + "] ロード時間 [" + m_MapLoadTime.ToString("f2") +
            "]";

        m_LoadPosO = (int)map_label;

        // Chip view is reset to off after each load.
        m_ChipView = false;

        // 141 matches the 1 to 141 wrap range in OnMapSelect.
        sliderBar.maxValue = 141;

        yield return null;
        // The last null yield delays input handling by one more frame before the flag clears.
        m_IsMapLoad = false;
    }

    /// <summary>
    /// O_FILEのデータ切り替え処理
    /// </summary>
    private IEnumerator MapDataSet()
    {
        // When m_LoadPosO is NONE, the data left in m_MapObjectInfo by the last MapLoad is used.
        // Otherwise the O asset named by MmeOFileName plus "_o" is loaded from the map bundle.
        Debug.Log("[MapTestManager] Load O File = " + m_LoadPosO);

        if (m_LoadPosO != (int)MapDataLabel.NONE)
        {
            string file_name = ExcelDBController.GetData((MapDataLabel)m_LoadPosO).MmeOFileName + "_o";
            string m_Assets = Sbt.i + "Assets/AssetBundle/map/Assets/" + file_name + ".asset";
            m_MapObjectInfo = GlobalParam.I.poolRes.Load2Data<Map_O_ScriptableObject>(m_Assets, "map", file_name);
        }

        // 敵の生成
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            // Existing enemies' map controllers are destroyed, skipping null entries, before both
            // enemy lists are cleared.
            if (GlobalParam.I.EnemyList[i] != null)
                GlobalParam.I.EnemyList[i].DestroyMapCharaController();
        }
        GlobalParam.I.EnemyList.Clear();
        mapCharaList.Clear();

        if (m_MapObjectInfo.EnemyList != null)
        {
            for (int i = 0; i < m_MapObjectInfo.EnemyList.Count; i++)
            {
                // Each entry becomes a CharaInfo built from ENEMY_CAT01_01 and is added to both
                // lists before its model exists.
                MAP_ENEMY enemy = m_MapObjectInfo.EnemyList[i];
                CharaInfo chara = new CharaInfo();
                GlobalParam.I.EnemyList.Add(chara);
                chara.InitCharaData(EnemyLabel.ENEMY_CAT01_01, 1);
                mapCharaList.Add(chara);

                // Each model creation is awaited before the next enemy is handled.
                yield return chara.CreateMapModel(Vector3.zero);
                chara.SetDirect(chara.s.Direct, true);
                chara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);

                // -1,-1 marks the enemy as not on the map until SetMapChara places it.
                chara.s.PosX = -1;
                chara.s.PosY = -1;

                // A dead flag or a -1 coordinate hides the enemy with BattleFlag NONE; otherwise
                // it is placed at x,y with BattleFlag MAP.
                if (chara.s.CharaFlag[(int)eCharaFlag.DEAD] != 0 ||
                    enemy.x == -1 || enemy.y == -1)
                {
                    chara.SetMapCharaActive(false);
                    chara.s.BattleFlag = eBattleChara.NONE;
                    continue;
                }
                Scene_Battle_Behaviour.R.battle.SetMapChara(chara, enemy.x, enemy.y, true);
                chara.s.BattleFlag = eBattleChara.MAP;
            }
        }

        // マップオブジェクト生成
        GlobalParam.I.MapObjectList.Clear();
        // Objects are parented under the mapChara transform, moved to their tile and added to
        // MapObjectList.
        if (m_MapObjectInfo.ObjectList != null)
        {
            for (int i = 0; i < m_MapObjectInfo.ObjectList.Count; i++)
            {
                MAP_OBJECT o_info = m_MapObjectInfo.ObjectList[i];
                MapObjectInfo mapObject = new MapObjectInfo(o_info.MapEditorID, o_info.MapObjectLabel);
                mapObject.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, false);
                mapObject.SetPosition(o_info.x, o_info.y);
                GlobalParam.I.MapObjectList.Add(mapObject);
            }
        }

        // マップイベント生成
        GlobalParam.I.MapEventList.Clear();
        if (m_MapObjectInfo.EventList != null)
        {
            for (int i = 0; i < m_MapObjectInfo.EventList.Count; i++)
            {
                // Events are built the same way, but take their facing from the MapEvent database
                // row for their label.
                MAP_EVENT e_info = m_MapObjectInfo.EventList[i];
                MapEventInfo mapEvent = new MapEventInfo(e_info.MapEditorID, e_info.MapEventLabel);
                MapEvent mapEventDb = ExcelDBController.GetData(e_info.MapEventLabel);
                mapEvent.CreateObject(Scene_Battle_Behaviour.R.mapChara.transform, false);
                mapEvent.SetPosition(e_info.x, e_info.y, mapEventDb.Direct);
                GlobalParam.I.MapEventList.Add(mapEvent); // マップ上に配置が行われます
            }
        }
    }

    /// <summary>
    /// マップデータの開放
    /// </summary>
    private void MapRelease()
    {
        // Order used by OnMapLoad before a new MapLoad: models, list, chips, cursor, then the
        // battle map itself.
        GlobalParam.I.MapModelDestroy();
        mapCharaList.Clear();
        Scene_Battle_Behaviour.R.mapChip.Destroy();
        Scene_Battle_Behaviour.R.mapCursor.SetDisable();
        Scene_Battle_Behaviour.R.battle.MapRelease();
    }

    #endregion

    void Update()
    {
        // ロード中なら処理しない
        if (m_IsLoad == true)
            return;

        // 初期マップのロード
        if (m_Phase == 0)
        {
            // Moving to phase 1 right away makes sure the first map load is started only once.
            m_Phase = 1;
            m_LoadPosC = -1;
            StartCoroutine(MapLoad((MapDataLabel)initMapNo));
        }
        // マップロード中なら処理しない
        if (m_IsMapLoad == true)
            return;

        // シーンマネージャー同期のやり方が不明のため暫定措置 マップロード完了#00
        if (m_Phase == 1)
        {
            // マップロードが完了しているか確認※簡易
            if (Scene_Battle_Behaviour.R.battle.MapLoadEnd())
            {
                // 視点移動
                if (GameSystem.I.GetPad_Press(rPad.A) == false && GameSystem.I.GetPad_Press(rPad.B) == false)
                {
                    // Panning runs only when neither A nor B is held, because A and B turn the
                    // direction keys into rotation and zoom. If L and R are both held, L wins
                    // because it is assigned later; D likewise wins over U.
                    float right_move = 0.0f;
                    float up_move = 0.0f;
                    float move_speed = 5.0f;

                    if (GameSystem.I.GetPad_Press(rPad.R) == true)
                        right_move = 1.0f;
                    if (GameSystem.I.GetPad_Press(rPad.L) == true)
                        right_move = -1.0f;
                    if (GameSystem.I.GetPad_Press(rPad.U) == true)
                        up_move = 1.0f;
                    if (GameSystem.I.GetPad_Press(rPad.D) == true)
                        up_move = -1.0f;

                    Scene_Battle_Behaviour.R.mapCamera.SetMove(right_move, up_move, move_speed);
                }

                // 拡大縮小
                if (GameSystem.I.GetPad_Press(rPad.B) == true)
                {
                    // U zooms in and D zooms out at 5 units per second, clamped to 1 to 20. At 60
                    // fps, 10 becomes about 10.083 after one frame.
                    float move = 0.0f;
                    if (GameSystem.I.GetPad_Press(rPad.U) == true)
                        move = 1.0f;
                    else if (GameSystem.I.GetPad_Press(rPad.D) == true)
                        move = -1.0f;

                    if (move != 0.0f)
                    {
                        float zoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();
                        zoom += Time.deltaTime * move * 5.0f;
                        zoom = Mathf.Clamp(zoom, 1.0f, 20.0f);
                        Scene_Battle_Behaviour.R.mapCamera.SetZoom(zoom);
                    }

                }

                // 回転
                if (GameSystem.I.GetPad_Press(rPad.A) == true)
                {
                    // Turns at 50 units per second: R/L use the second argument and U/D the first.
                    // Here R beats L and U beats D through else-if.
                    float rote_y = 0.0f;
                    if (GameSystem.I.GetPad_Press(rPad.R) == true)
                        rote_y = 1.0f;
                    else if (GameSystem.I.GetPad_Press(rPad.L) == true)
                        rote_y = -1.0f;

                    if (rote_y != 0.0f)
                        Scene_Battle_Behaviour.R.mapCamera.AddRotate(0, rote_y * Time.deltaTime * 50.0f);

                    float rote_x = 0.0f;
                    if (GameSystem.I.GetPad_Press(rPad.U) == true)
                        rote_x = 1.0f;
                    else if (GameSystem.I.GetPad_Press(rPad.D) == true)
                        rote_x = -1.0f;

                    if (rote_x != 0.0f)
                        Scene_Battle_Behaviour.R.mapCamera.AddRotate(rote_x * Time.deltaTime * 50.0f, 0);
                }

                // Toggles fire on trigger, so each press acts once.
                if (GameSystem.I.GetPad_Trigger(rPad.X) == true)
                {
                    OnChipView();
                }
                if (GameSystem.I.GetPad_Trigger(rPad.Y) == true)
                {
                    OnGridView();
                }
                if (GameSystem.I.GetPad_Trigger(rPad.L2) == true)
                {
                    OnCFileLoadChange();
                }
                if (GameSystem.I.GetPad_Trigger(rPad.R2) == true)
                {
                    OnArrowFileCreate();
                }
                if (GameSystem.I.GetPad_Trigger(rPad.Select) == true)
                {
                    OnChangeColor();
                }

                // Enemy models advance each frame unless HpNow is 0 and BattleFlag is OFF.
                for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
                {
                    CharaInfo chara = GlobalParam.I.EnemyList[i];
                    if (chara.s.HpNow == 0 && chara.s.BattleFlag == eBattleChara.OFF)
                        continue;
                    chara.UpDateModel(Time.deltaTime);
                }
            }

            // 表示マップの切り替え
            if (GameSystem.I.GetPad_Repeat(rPad.L1) == true)
            {
                // Map selection and loading sit outside the MapLoadEnd check, so they work even
                // when no map has finished loading.
                OnMapSelect(-1);
            }
            if (GameSystem.I.GetPad_Repeat(rPad.R1) == true)
            {
                OnMapSelect(+1);
            }

            // マップのロード（Start)
            if(GameSystem.I.GetPad_Trigger(rPad.Start) == true)
            {
                OnMapLoad();
            }
        }
    }

    /// <summary>
    /// マップIDの切り替え
    /// </summary>
    public void OnMapSelect(int add)
    {
        // Wraps within 1 to 141: 1 minus 1 becomes 141, and 141 plus 1 becomes 1. Because
        // m_SelectMap starts at 0, the first L1 gives 141.
        m_SelectMap += add;
        if (m_SelectMap <= 0)
        {
            m_SelectMap = 141;
        }
        if (m_SelectMap >= 142)
        {
            m_SelectMap = 1;
        }

        // After this, the slider and m_SelectMap agree, so the comparison in OnChangeSliderParam
        // finds no change.
        sliderBar.value = m_SelectMap;

        mapNameCText.text =
            "マップ [" + (MapDataLabel)m_SelectMap + "]" + "\n" +
            "[" + (MapDataLabel)m_LoadPosC + "] ロード時間 [" + m_MapLoadTime.ToString("f2") + "]";
    }

    /// <summary>
    /// マップIDのロード開始
    /// </summary>
    public void OnMapLoad()
    {
        // The selection becomes the loaded map number, and the old map is released before the new
        // load starts.
        m_LoadPosC = m_SelectMap;
        MapRelease();
        StartCoroutine(MapLoad((MapDataLabel)m_LoadPosC));
    }

    /// <summary>
    /// C Fileの切り替え
    /// </summary>
    public void OnCFileLoadChange()
    {
        // The new value is passed to the battle map on the next MapLoad.
        m_CFileChange = !m_CFileChange;

        charaText.text = ".C[1][" + ((m_CFileChange == true) ? "ON" : "OFF") + "]\nL2";
    }

    /// <summary>
    /// O Fileの切り替え
    /// </summary>
    public void OnMapChangeOSet()
    {
        StartCoroutine(MapDataSet());
    }

    /// <summary>
    /// RecordData.Oを作成・登録
    /// </summary>
    public void OnArrowFileCreate()
    {
        // Works only after the map load has finished. It picks the "_a" name from the first C file
        // name, or from the second when that is non-empty and the toggle is on, then builds a path
        // under AssetsArrow.
        if (Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false)
        {
            Debug.Log("[MapTestManager] マップの読み込みが終わっていません");
            return;
        }

        MapData mapdb = ExcelDBController.GetData(GlobalParam.I.s.MapC);
        string file_name = mapdb.MmeCFileName[0] + "_a";

        if (string.IsNullOrEmpty(mapdb.MmeCFileName[1]) == false && m_CFileChange == true)
        {
            file_name = mapdb.MmeCFileName[1] + "_a";
        }

        // 編集アセットバンドルファイル使用時のファイル名
        string m_Assets = Sbt.i + "Assets/AssetBundle/map/AssetsArrow/" + file_name + ".asset";
    }

    /// <summary>
    /// チップ表示
    /// </summary>
    public void OnChipView()
    {
        // The chip parameters are always reset and updated; the character-set chips from the
        // rule's StartPos list are registered only when the view is on.
        m_ChipView = !m_ChipView;
        Scene_Battle_Behaviour.R.mapChip.InitializeParam();

        if (m_ChipView == true)
        {
            Scene_Battle_Behaviour.R.battle.SetCharaSetAll();
            Scene_Battle_Behaviour.R.battle.InitCharaSet();
            RurlePosData CharaPosition;
            for (int i = 0; i < GlobalParam.I.ScpRule.StartPos.Count; i++)
            {
                CharaPosition = GlobalParam.I.ScpRule.StartPos[i];
                Scene_Battle_Behaviour.R.battle.SetCharaSet(CharaPosition);
            }
            Scene_Battle_Behaviour.R.mapChip.RegistChip_CharaSet();
        }
        Scene_Battle_Behaviour.R.mapChip.UpdateParam();
    }

    public void OnChangeColor()
    {
        // Cycles white to gray, passing 1.0, and gray back to white, passing 0.0; only these two
        // colors are ever assigned.
        if (m_MapColor == Color.white)
        {
            m_MapColor = Color.gray;
            ChangeColor(1.0f / 1);
        }
        else
        if (m_MapColor == Color.gray)
        {
            m_MapColor = Color.white;
            ChangeColor(0.0f);
        }
    }

    public void ChangeColor(float color_param)
    {
        Scene_Battle_Behaviour.R.battle.SetMapColor(color_param);
    }
    public void OnGridView()
    {
        // The toggle is stored so MapLoad can reapply it to the next map.
        m_GridView = !m_GridView;
        Scene_Battle_Behaviour.R.battle.SetGridView(m_GridView);
    }

    public void OnChangeSliderParam()
    {
        // The float slider value is truncated to an int, so 12.7 selects map 12.
        if( m_SelectMap != sliderBar.value)
        {
            m_SelectMap = (int)sliderBar.value;
            mapNameCText.text =
            "マップ [" + (MapDataLabel)m_SelectMap + "]" + "\n" +
            "[" + (MapDataLabel)m_LoadPosC + "] ロード時間 [" + m_MapLoadTime.ToString("f2") + "]";
        }
    }
}
