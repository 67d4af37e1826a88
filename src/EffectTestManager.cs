/*
 * Runs an effect preview scene. Startup brings up asset bundles, GlobalParam, the game save,
 * sound, the battle scene, the prefab pool, colors and the skill and item tables, in that order.
 * Update then loads one map, places a single enemy model on it and starts reading pad input, with
 * phase and loading flags keeping it idle until each stage is done. Once the map is ready, the pad
 * moves, zooms and rotates the camera, steps through the EffectLabel values, plays the selected
 * effect at the model with inspector quake overrides and toggles the grid. Every frame, the
 * selected effect's particle state is written to a text panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

/// <summary>
/// The work is done by OnEffectPlay, OnEffectSelect, OnGridView and OnChangeSliderParam. Update
/// calls the first three from pad input, while OnChangeSliderParam reads sliderBar.
/// </summary>
public class EffectTestManager : SingletonMonoBehaviour<EffectTestManager>
{
    [Header( "システム" )]
    public SceneBehaviour   battleManager;
    public Text             effectNameCText;
    /// <summary>
    /// Rewritten every frame during phase 1 with the selected effect's status.
    /// </summary>
    public Text             frameText;
    /// <summary>
    /// Its value holds the selected label's number, and OnEffectSelect and OnChangeSliderParam keep
    /// the two in step.
    /// </summary>
    public Slider           sliderBar;
    public ColorList        colorList;

    [Header( "マップ" )]
    public MapDataLabel   initMapNo = MapDataLabel.MAP_002_EV;

    [Header( "キャラ" )]
    public EnemyLabel     playerLabel = EnemyLabel.ENEMY_CAT01_01;
    /// <summary>
    /// Both the tile the model stands on and the tile whose world position anchors each effect
    /// play.
    /// </summary>
    public Vector2Int     playerMapPos;
    public eDirect        playerDirect;

    /// <summary>
    /// Starts on; OnGridView toggles it, and MapLoad applies it to the map after loading.
    /// </summary>
    private bool        m_GridView  = true;

    /// <summary>
    /// Set in Awake and cleared at the end of Start; Update does nothing while it is set.
    /// </summary>
    private bool        m_IsLoad        = false;
    /// <summary>
    /// Set for the whole of MapLoad, holding Update back from input and status updates until
    /// loading ends or stops early.
    /// </summary>
    private bool        m_IsMapLoad     = false;

    /// <summary>
    /// 0 means the map has not been requested yet, and 1 means MapLoad has been started; it never
    /// goes back to 0.
    /// </summary>
    private int             m_Phase = 0;
    /// <summary>
    /// Changed by OnEffectSelect or the slider; it starts at NONE.
    /// </summary>
    private EffectLabel     m_SelectEffect = EffectLabel.NONE;
    private CharaInfo       m_Chara = null;

    /// <summary>
    /// Last values read from the top particle system and its data row. They keep these values when
    /// no particle system is present, so the panel keeps showing the final state.
    /// </summary>
    private string          m_FileName = "";
    private float           m_LifeTime = 0;
    private float           m_DurationTime = 0;
    private float           m_EmitTime = 0;
    /// <summary>
    /// Seconds the current play has been alive; OnEffectPlay resets it.
    /// </summary>
    private float           m_PlayTime = 0;
    private bool            m_Loop = false;
    private bool            m_IsEmit = false;
    private bool            m_IsPlay = false;
    private bool            m_IsAlive = false;
    private bool            m_IsAliveChild = false;

    /// <summary>
    /// One effect info serves every play; Update reads its topParticle and alive state for the
    /// panel.
    /// </summary>
    private    BattleEffectInfo    m_EffectInfo = new BattleEffectInfo(eEffectTargetType.NONE);

    [Header("振動パラメータ上書き")]
    public float m_QuakeDelay      = 0;
    public float m_QuakeTime       = 0;
    public float m_QuakeXMin       = 0;
    public float m_QuakeXMax       = 0;
    public float m_QuakeYMin       = 0;
    public float m_QuakeYMax       = 0;
    public float m_QuakePosSetTiming        = 0;
    public float m_QuakeCameraSpeed        = 0;
    public float m_QuakeAttenuation        = 0;

    protected override void OnSelfAwake(){
        Debug.Log("[EffectTestManager] Awake");

        // Keeps Update idle until Start reaches its end.
        m_IsLoad = true;
    }
    private IEnumerator Start()
    {
        Debug.Log("[EffectTestManager] Start");
        if(StaticParam.isDefine( "ASSET_BUNDLE_USE"))
        {   //	AssetBundle方式
            //  AssetBundleの初期化
            yield return AssetBundleSystemManager.IUpdate();

            //	初期化待ち
            while( AssetBundleSystemManager.IsLoading() == true ){
                yield return null;
            }
            AssetBundleSystemManager.SetLoadingCallback( null );
        }
        Debug.Log("[EffectTestManager] AssetBundleロード 完了");

        //	GlobalParamロード
        //	Sound・Fieldの前に
        while( SingletonMonoBehaviour<GlobalParam>.IsActive() == false ){
            yield return null;
        }
        StaticParam.InitializeSave();
        SingletonMonoBehaviour<GlobalParam>.I.Initialize();
        Debug.Log("[MapTestManager] GlobalParamロード 完了");

        //	ゲームセーブロード
        yield return SingletonMonoBehaviour<GameSystem>.I.LoadStart( false );
        while( SingletonMonoBehaviour<GameSystem>.I.isLoad == true ){
            yield return null;
        }
        Debug.Log("[MapTestManager] ゲームシステムロード 完了");

        yield return _InitializeSound();
        Debug.Log("[MapTestManager] サウンドシステムロード 完了");


        //  戦闘システムの初期化
        battleManager.Scene_InitStart();
        yield return battleManager.Scene_IInit();

        yield return null;

        Debug.Log("[MapTestManager] シーンロード 完了");

        while( SingletonMonoBehaviour<PrefabPoolManager>.IsActive() == false ){
            yield return null;
        }
        // Map chip prefabs are set up here as well as damage numbers, because MapLoad creates
        // chips for the loaded map.
        SingletonMonoBehaviour<PrefabPoolManager>.I.Setup_MapChip();
        SingletonMonoBehaviour<PrefabPoolManager>.I.Setup_DamageNum();
        SingletonMonoBehaviour<PrefabPoolManager>.I.Create();
        while( SingletonMonoBehaviour<PrefabPoolManager>.I.isInitialized() == false ){
            yield return null;
        }

        // Colors and the skill and item function tables are set up after the pool is ready.
        SingletonMonoBehaviour<GlobalParam>.I.InitializeColor(colorList);

        yield return SingletonMonoBehaviour<GlobalParam>.I.InitializeSkillFunc();
        yield return SingletonMonoBehaviour<GlobalParam>.I.InitializeItemFunc();

        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;

        m_IsLoad = false;
        // Phase 0 makes the next Update start the map load.
        m_Phase = 0;
        // OnChangeSliderParam casts slider values straight to EffectLabel, so this fixed upper
        // bound limits which labels the slider can reach.
        sliderBar.maxValue = 372;

        Debug.Log("[EffectTestManager] Start End");
    }

    /// <summary>
    /// Started once by Update as a coroutine. It reads the map's data row, frees unused assets,
    /// asks the battle system to load the map and waits for it. It then builds the chips, cursor,
    /// camera and grid, and finally creates and places the enemy model. m_IsMapLoad stays set until
    /// one of the exits clears it.
    /// </summary>
    private System.Collections.IEnumerator MapLoad( MapDataLabel map_label )
    {
        m_IsMapLoad = true;
  
        Debug.Log( map_label.ToString() + " Load" );

        //-- マップロード
        MapData         pMapDataDB = ExcelDBController.GetData(map_label);
        Debug.Log( pMapDataDB.MmeCFileName[0] + " Load" );

        //----------------
        //	準備をさせてあげる
        yield return null;

        //----------------
        //	メモリの解放
        yield return rResources.UnloadUnusedAssets();

        //----------------
        //	準備をさせてあげる
        yield return null;


        // NONE, or a row with no asset bundle name, stops here after clearing the flag, which
        // leaves no map and no model.
        if( map_label == MapDataLabel.NONE ){
            m_IsMapLoad = false;
            yield break;
        }
        if(string.IsNullOrEmpty( pMapDataDB.AssetBundleName ) == true)
        {
            Debug.Log("[MapTestManager] AssetBundle名が存在していません");
            m_IsMapLoad = false;
            yield break;
        }

        // The map label taken from the data row is stored in GlobalParam and then passed to the
        // battle loader.
        SingletonMonoBehaviour<GlobalParam>.I.s.MapC = ExcelDBController.GetData(map_label).MapDataLabel;
        Scene_Battle_Behaviour.R.battle.MapLoad( SingletonMonoBehaviour<GlobalParam>.I.s.MapC , false );

        yield return null;

        while( Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false ){
            yield return null;
        }

        // Chips are created for the full width and height reported by the loaded map.
        Vector2Int  size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        Scene_Battle_Behaviour.R.mapChip.CreatePrefab(size.x , size.y );

        //-----------------
        //	カーソルアクティブに
        Scene_Battle_Behaviour.R.mapCursor.SetActive();

        Scene_Battle_Behaviour.R.mapCamera.Initialize();
        // The zoom uses the second entry of the row's ZoomSize, and the camera is centred on the
        // row's map centre.
        Scene_Battle_Behaviour.R.mapCamera.SetZoom(pMapDataDB.ZoomSize[1]);
        Scene_Battle_Behaviour.R.mapCamera.SetPos(pMapDataDB.MapCenterX, pMapDataDB.MapCenterY);

        // メッシュは有効に
        Scene_Battle_Behaviour.R.Set3DCameraEnabled( true , true );

        Scene_Battle_Behaviour.R.battle.SetGridView(m_GridView);

        Debug.Log( " Load END" );

        yield return null;

        // The model is created as an enemy unit from playerLabel, then turned to playerDirect and
        // placed on playerMapPos.
        m_Chara = new CharaInfo();
        m_Chara.s.UType = eUType.ENEMY;
        m_Chara.s.ELabel = playerLabel;

        yield return m_Chara.CreateMapModel(Vector3.zero);

        // 向きを向かせる
        m_Chara.SetDirect( playerDirect , true );
        // 位置を設定
        m_Chara.SetPosition( playerMapPos );
        m_Chara.SetMapCharaActive( true );

        // Refreshes the effect name label now that loading is done.
        _SetEffectText( m_SelectEffect );
        m_IsMapLoad = false;
    }

    private void Update()
    {
        if(m_IsLoad == true)return;

        if(m_Phase == 0)
        {
            // The phase moves to 1 before the coroutine starts, so the load is requested only
            // once.
            m_Phase = 1;            
            StartCoroutine(MapLoad( initMapNo ));
        }
        // No input or status updates while the map is loading.
        if(m_IsMapLoad == true)return;

        if(m_Phase == 1)
        {
            // 3Dマップカメラの移動
            if( Scene_Battle_Behaviour.R.battle.MapLoadEnd() == true)
            {
                // Direction input moves the camera only when neither A nor B is held. On each axis
                // the later check wins, so holding R and L together gives x = -1, and holding U
                // and D gives z = -1. The speed is fixed at 5.
                if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.A) == false && SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.B) == false)
                {
                    //  Lスティック：移動
                    float   x = 0f;
                    float   z = 0f;
                    float   speed = 5f;

                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) == true){
                        x = 1f;
                    }
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) == true){
                        x = -1f;
                    }
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) == true){
                        z = 1f;
                    }
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D) == true){
                        z = -1f;
                    }

                    Scene_Battle_Behaviour.R.mapCamera.SetMove(x , z , speed);
                }

                // ボタンRB：カメラズーム
                if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.B) == true)
                {
                    // With B held, up raises and down lowers the zoom at 5 per second, clamped to
                    // 1..20, and up wins over down. Example: zoom 19.95 with up held for a 1/60
                    // second frame gives about 20.03, which is clamped to 20.
                    float   zoom = 0;
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) == true){
                        zoom = 1;
                    }
                    else if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D) == true){
                        zoom = -1;
                    }

                    if(zoom != 0)
                    {
                        float   zoomNum = Scene_Battle_Behaviour.R.mapCamera.GetZoom();
                        zoomNum += Time.deltaTime * zoom * 5f;
                        zoomNum = Mathf.Clamp(zoomNum, 1f, 20f);

                        Scene_Battle_Behaviour.R.mapCamera.SetZoom(zoomNum);
                    }
                }

                // ボタンAB：カメラ回転
                if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.A) == true)
                {
                    // With A held, right or left and up or down turn the camera one step per
                    // frame, with right and up winning. Holding A and B together runs both zoom
                    // and rotation.
                    float   rotate_x = 0f;
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R) == true){
                        rotate_x = 1;
                    }
                    else if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) == true){
                        rotate_x = -1;
                    }
                    if(rotate_x != 0){
                        Scene_Battle_Behaviour.R.mapCamera.AddRotate(0 , rotate_x );
                    }

                    float   rotate_y = 0f;
                    if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) == true){
                        rotate_y = 1;
                    }
                    else if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D) == true){
                        rotate_y = -1;
                    }
                    if(rotate_y != 0){
                        Scene_Battle_Behaviour.R.mapCamera.AddRotate(rotate_y , 0 );
                    }
                }

                // 再生
                if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.X) == true)
                {
                    OnEffectPlay();
                }

                // グリッド０
                if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.Y) == true)
                {
                    OnGridView();
                }

                // The model advances only while the map is loaded.
                if(m_Chara != null){
                    m_Chara.UpDateModel(Time.deltaTime);
                }
            }


            // Selection uses the pad's repeat state and is handled even while MapLoadEnd is false.
            if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L1) == true){
                OnEffectSelect( -1 );
            }
            if(SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R1) == true){
                OnEffectSelect( 1 );
            }

            // The first line names the effect and gets (PlayEnd) once the effect info no longer
            // reports alive.
            string  text = m_SelectEffect.ToString() + "\n"; 
            // 再生中かどうか
            if(m_EffectInfo.IsAlive() == false){
                text = m_SelectEffect.ToString() + "　(PlayEnd)\n"; 
            }

            ParticleSystem  pParticleSystem = m_EffectInfo.topParticle;
            if(pParticleSystem != null )
            {
                // File name and life time come from the data row of the label selected now, which
                // can differ from the label of the effect still playing once the selection
                // changes.
                Effect pEffectDB = ExcelDBController.GetData(m_SelectEffect);

                m_FileName      = pEffectDB.FileName;
                m_LifeTime      = pEffectDB.LifeTime;
                m_DurationTime  = pParticleSystem.main.duration;
                m_EmitTime      = pParticleSystem.time;
                m_Loop          = pParticleSystem.main.loop;
                m_IsEmit        = pParticleSystem.isEmitting;
                m_IsPlay        = pParticleSystem.isPlaying;
                // IsAlive(false) checks only the top system, while IsAlive(true) also counts its
                // children.
                m_IsAlive       = pParticleSystem.IsAlive(false);
                m_IsAliveChild  = pParticleSystem.IsAlive(true);

                // Play time grows only while the effect info reports alive, so it stops at the
                // effect's end.
                if(m_EffectInfo.IsAlive()){
                    m_PlayTime += Time.deltaTime;
                }
            }
            text = text + m_FileName + "\n";
            text = text + "emit time = " + m_EmitTime.ToString("f2") + "\n";
            text = text + "play time = " + m_PlayTime.ToString("f2") + "\n";
            text = text + "life time = " + m_LifeTime.ToString("f2") + "\n";
            text = text + "duration = " + m_DurationTime.ToString("f2") + "\n";
            text = text + "loop = " + m_Loop.ToString() + "\n";
            text = text + "IsAlive = " + m_IsAlive.ToString() + "\n";
            text = text + "IsAlive with Child = " + m_IsAliveChild.ToString() + "\n";
            text = text + "IsPlay = " + m_IsPlay.ToString() + "\n";
            text = text + "IsEmit = " + m_IsEmit.ToString() + "\n";

            frameText.text = text;

        }
    }

    /// <summary>
    /// Labels whose data row has no file name are skipped. Otherwise the effect is attached to the
    /// model's transform, placed at the world position of playerMapPos and given the inspector
    /// quake values. m_PlayTime then restarts so the panel counts this play from zero.
    /// </summary>
    public void OnEffectPlay()
    {
        if(string.IsNullOrEmpty( ExcelDBController.GetData(m_SelectEffect).FileName ) == true )return;

        Vector3 mapPos = Scene_Battle_Behaviour.R.battle.GetMapPosition(playerMapPos.x,playerMapPos.y);

        m_EffectInfo.LoadToPlay(m_SelectEffect 
                                    , m_Chara.Model.transform
                                    , Vector3.zero
                                    , mapPos
                                    , m_QuakeDelay
                                    , m_QuakeTime
                                    , m_QuakeXMin
                                    , m_QuakeXMax
                                    , m_QuakeYMin
                                    , m_QuakeYMax
                                    , m_QuakePosSetTiming
                                    , m_QuakeCameraSpeed
                                    , m_QuakeAttenuation);
        // 自身は再生終了していない
        m_PlayTime = 0;
    }

    public void OnEffectSelect( int add )
    {
        // Steps the selection by add and wraps it: any value of 0 or below becomes EOL - 1, and
        // EOL or above becomes BTL_001_WEAPON. Example: at EOL - 1, adding 1 gives EOL, which
        // wraps to BTL_001_WEAPON.
        m_SelectEffect = (EffectLabel)((int)m_SelectEffect + add);

        if(m_SelectEffect <= 0){
            m_SelectEffect = EffectLabel.EOL - 1;
        }
        if(m_SelectEffect >= EffectLabel.EOL){
            m_SelectEffect = EffectLabel.BTL_001_WEAPON;
        }

        // The slider is set to the same number, so a later OnChangeSliderParam call sees no
        // difference and leaves the selection alone.
        sliderBar.value = (int)m_SelectEffect;

        _SetEffectText( m_SelectEffect );
    }

    private void _SetEffectText( EffectLabel _label )
    {
        // Shows the label name, and adds a null-path note when the label's data row has no file
        // name.
        if(!string.IsNullOrEmpty(ExcelDBController.GetData(_label).FileName) ){
            effectNameCText.text = "エフェクト\n[" + _label.ToString() + "]";
        }else{
            effectNameCText.text = "エフェクト\n[" + _label.ToString() + "] ファイルパス null!!";
        }
    }

    // グリッド表示
    public void OnGridView()
    {
        // Flips the flag and pushes it to the battle map straight away.
        m_GridView = !m_GridView;

        Scene_Battle_Behaviour.R.battle.SetGridView(m_GridView);
    }

    // スライダーでエフェクト変更
    public void OnChangeSliderParam()
    {
        // The slider value is compared with the label number and then cast to it directly, with no
        // wrapping or range check. The selection follows the slider whenever the two differ.
        if( (int)m_SelectEffect != sliderBar.value)
        {
            m_SelectEffect = (EffectLabel)((int)sliderBar.value);
            _SetEffectText(m_SelectEffect);
        }
    }


    /// <summary>
    /// Loads the SoundObject prefab through GlobalParam's pool, waits for SoundManager and
    /// initializes it with GlobalParam's mixer. It then registers the SE entries and marks the
    /// manager ready only after all are added.
    /// </summary>
    private IEnumerator _InitializeSound()
    {
        string  pAssetName = "SoundObject";
        string  path = Sbt.i + "Assets/AssetBundle/sound/Prefab/" + pAssetName + ".prefab";
        UnityEngine.Object	ob = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Data<UnityEngine.Object>(path, "sound" , pAssetName );

        while( SingletonMonoBehaviour<SoundManager>.IsActive() == false )
        {
            yield return null;
        }

        SingletonMonoBehaviour<SoundManager>.I.Initialize(
                                                    ob , 
                                                    SingletonMonoBehaviour<GlobalParam>.I.audioMixer,
                                                    SingletonMonoBehaviour<GlobalParam>.I.audioMixerGroup);

        // One entry per SE label except NONE, with the loop index as the sound id and repeat
        // always off.
        for(int i = 0;i < (int)SEFileLabel.EOL;i++){
            SEFileLabel eLabel = (SEFileLabel)i;
            if(eLabel == SEFileLabel.NONE )continue;

            SEFile data = ExcelDBController.GetData( eLabel );

            string  sePath = data.path;
            float	fVolume = Platform_GameData.Get().GetVolume( data );
            bool	isRepeat = false;
            bool	isMultiAfter = data.MultipleAfter;
            bool    isMultiSkip  = data.MultipleSkip;

            SoundInfo   sound = new SoundInfo(i , sePath , null, fVolume, isRepeat , isMultiAfter , isMultiSkip);
            SingletonMonoBehaviour<SoundManager>.I.AddSESoundInfo( sound );
        }
        SingletonMonoBehaviour<SoundManager>.I.SetInitialized();
    }

}
