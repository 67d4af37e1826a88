/*
 * Drives a character motion viewer. Once the shared systems have loaded in a fixed order, it
 * builds one character model with its equipment and replays animator triggers picked from the
 * keyboard. Each trigger goes through ChangeCharaAnim, which copies the inspector settings into
 * one reused animation parameter object and hands it to the model controller. An attack trigger
 * arms a timer, and the hit effect then plays once, either when the model's effect event calls
 * OnHitEffect or when waitTime runs out, whichever comes first. An on-screen list shows the key
 * bindings and the current animation time and state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

/// <summary>
/// The public fields below are read when ChangeCharaAnim or OnHitEffect runs, so inspector edits
/// show up at the next key press rather than at once.
/// </summary>
public class CharaMotionTestManager : SingletonMonoBehaviour<CharaMotionTestManager>
{
    [Header( "モデル" )]
    public GameObject   Chara_Prefab;
    public GameObject   MainWeapon_Prefab;
    public GameObject   SubWeapon_Prefab;
    public GameObject   Shield_Prefab;
    public GameObject   Arrow_Prefab;
    public MapChara_Behaviour   mapCharaModelController;

    [Header( "設定" )]
    public AnimeTypeLabel   AttackType  = AnimeTypeLabel.ONE_HAND_01;
    public eEquipIdle       IdleType    = eEquipIdle.NORMAL;
    public bool             isDying     = false;
    public bool             isGuard     = false;
    public int              EventType   = 1;
    public float            AttackRotation = 0f;
    public float            RunSpeed = DF.RUN_NORMAL;
    public bool             EquipView = true;
    public float            animSpeed = 1f;
    /// <summary>
    /// The name and the label are kept as a pair: SetAttackEffect looks the name up among the
    /// EffectLabel values and overwrites the label, leaving NONE if nothing matches.
    /// </summary>
    public string   attackEffectName = "BTL_164_WEAPON_SWORD_NORMAL";
    public EffectLabel   attackEffect = EffectLabel.BTL_164_WEAPON_SWORD_NORMAL;

    /// <summary>
    /// SetHitEffect turns this name into hitEffect the same way, and hitEffect is what OnHitEffect
    /// plays.
    /// </summary>
    public string   hitEffectName = "BTL_011_HIT_XCROSS";
    public EffectLabel   hitEffect = EffectLabel.BTL_011_HIT_XCROSS;
    /// <summary>
    /// Seconds after an attack trigger at which the hit effect is forced if no effect event has
    /// played it first. At 60 frames per second the default 0.44 is reached on the 27th frame,
    /// because 26 frames add up to only about 0.433.
    /// </summary>
    public float    waitTime = 0.44f;

    private GameObject          m_CharaObject;
    /// <summary>
    /// One parameter object serves every trigger; ChangeCharaAnim overwrites its fields before each
    /// PlayAnimator call.
    /// </summary>
    private Chara3D_AnimationParam m_AnimationParam = new Chara3D_AnimationParam();

    /// <summary>
    /// Seconds since the last trigger, shown as pushTime. A negative value means no trigger has
    /// happened yet and keeps Update from counting.
    /// </summary>
    private float m_PushTime = -1;

    /// <summary>
    /// Holds back keyboard input and the on-screen list until Start has finished creating the
    /// model.
    /// </summary>
    private bool    isLoad = true;

    /// <summary>
    /// Negative while no hit is pending; zero or more counts seconds since an attack trigger, until
    /// OnHitEffect resets it.
    /// </summary>
    private float m_HitEffectWait = -1f;
    /// <summary>
    /// The same effect info is used for every hit effect play.
    /// </summary>
    private BattleEffectInfo m_BattleEffectInfo = new BattleEffectInfo(eEffectTargetType.NONE);

    /// <summary>
    /// Turns on vertical sync and asks for 60 frames per second, so the timers in Update advance in
    /// roughly even steps.
    /// </summary>
    protected override void OnSelfAwake(){
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;

        isLoad = true;
    }

    /// <summary>
    /// Each stage waits for its singleton to report ready before using it. The order matters: the
    /// sound setup reads resources and mixers from GlobalParam, and the model is built only after
    /// the prefab pool is initialized.
    /// </summary>
    private IEnumerator Start()
    {
        // Asset bundles are prepared only when ASSET_BUNDLE_USE is defined; otherwise startup goes
        // straight on to GlobalParam.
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
        Debug.Log("[CharaMotionTestManager] AssetBundleロード 完了");

        //	GlobalParamロード
        //	Sound・Fieldの前に
        while( SingletonMonoBehaviour<GlobalParam>.IsActive() == false ){
            yield return null;
        }
        StaticParam.InitializeSave();
        SingletonMonoBehaviour<GlobalParam>.I.Initialize();
        Debug.Log("[CharaMotionTestManager] GlobalParamロード 完了");

        //	ゲームセーブロード
        yield return SingletonMonoBehaviour<GameSystem>.I.LoadStart( false );
        while( SingletonMonoBehaviour<GameSystem>.I.isLoad == true ){
            yield return null;
        }
        Debug.Log("[CharaMotionTestManager] ゲームシステムロード 完了");

        //	SE
        yield return _InitializeSound();
        Debug.Log("[CharaMotionTestManager] サウンドシステムロード 完了");


        //	Attack・HitObjectのプレハブの生成
        while( SingletonMonoBehaviour<PrefabPoolManager>.IsActive() == false ){
            yield return null;
        }
        SingletonMonoBehaviour<PrefabPoolManager>.I.Setup_DamageNum();
        SingletonMonoBehaviour<PrefabPoolManager>.I.Create();
        while( SingletonMonoBehaviour<PrefabPoolManager>.I.isInitialized() == false ){
            yield return null;
        }
        Debug.Log("[CharaMotionTestManager] プールオブジェクトロード 完了");

        // Destroys any model left from an earlier build so that only one character exists.
        if(m_CharaObject != null){
            RLib.Destroy(m_CharaObject);
        }
        // The model is built through the controller from the character prefab and the four
        // equipment prefabs, with the first argument passed as null.
        m_CharaObject = mapCharaModelController.ModelPrefabCreate(
            null,
            Chara_Prefab, 
            m_AnimationParam.IdleType, 
            MainWeapon_Prefab , 
            SubWeapon_Prefab , 
            Shield_Prefab, 
            Arrow_Prefab
        );

        // Sends a first trigger so the inspector settings are applied to the new model before
        // input is accepted.
        ChangeCharaAnim( eAnimatorTrigger.TriggerAnimChange );

        // From here on, Update handles keys and OnGUI draws the list.
        isLoad = false;

        Debug.Log("[CharaMotionTestManager] Start End");
    }

    /// <summary>
    /// Scans every EffectLabel value from NONE up to, but not including, EOL and compares its name
    /// with attackEffectName; the first exact, case-sensitive match wins. An empty or unmatched
    /// name leaves NONE. The new label reaches the model only at the next ChangeCharaAnim, which
    /// passes attackEffect on.
    /// </summary>
    public void SetAttackEffect()
    {
        attackEffect = EffectLabel.NONE;
        if(string.IsNullOrEmpty(attackEffectName) == false)
        {
            for(EffectLabel i = EffectLabel.NONE; i < EffectLabel.EOL; ++i )
            {
                if(i.ToString() == attackEffectName){
                    attackEffect = i;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Same lookup as SetAttackEffect, applied to the hit effect. OnHitEffect reads hitEffect at
    /// the moment it fires, so no new trigger is needed for the change to apply.
    /// </summary>
    public void SetHitEffect()
    {
        hitEffect = EffectLabel.NONE;
        if(string.IsNullOrEmpty(hitEffectName) == false)
        {
            for(EffectLabel i = EffectLabel.NONE; i < EffectLabel.EOL; ++i )
            {
                if(i.ToString() == hitEffectName){
                    hitEffect = i;
                    return;
                }
            }
        }
    }

    public void ChangeCharaAnim( eAnimatorTrigger AnimName )
    {
        // Restarts the motion timer shown as pushTime.
        m_PushTime = 0f;
        // OnHitEffect is registered on every call, so the model's effect events lead back to this
        // class.
        mapCharaModelController.SetEffectEventDelegate(OnHitEffect);
        mapCharaModelController.SetAttackEffect(attackEffect);

        // Only an attack trigger arms the hit timer. Every other trigger disarms it, which cancels
        // a pending hit from an earlier attack.
        m_HitEffectWait = -1;
        if( AnimName == eAnimatorTrigger.TriggerAttack ){
            m_HitEffectWait = 0f;
        }
        // All inspector values are copied on each call, so a change to any of them is seen only
        // after a new key press.
        m_AnimationParam.AnimName = AnimName;
        m_AnimationParam.AttackType = AttackType;
        m_AnimationParam.IdleType = IdleType;
        m_AnimationParam.EventType = EventType;
        m_AnimationParam.isDying = isDying;
        m_AnimationParam.isGuard = isGuard;
        m_AnimationParam.AttackRotation = AttackRotation;
        m_AnimationParam.RunSpeed = RunSpeed;
        m_AnimationParam.AnimatorSpeed = animSpeed;
        mapCharaModelController.SetEquipRendererEnable( EquipView );
        mapCharaModelController.PlayAnimator( m_AnimationParam );
    }


    /// <summary>
    /// Loads the SoundObject prefab through GlobalParam's resource pool and waits for SoundManager.
    /// It then initializes the manager with that prefab and GlobalParam's mixer, registers the SE
    /// entries and marks the manager ready.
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

        // Every label below EOL except NONE is registered, with the loop index used as the sound
        // id, so the entry for label value 5 gets id 5. Repeat is off for all of them, and each
        // volume comes from the platform data for that row.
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
        // Marked ready only after every entry has been added.
        SingletonMonoBehaviour<SoundManager>.I.SetInitialized();
    }

    /// <summary>
    /// The two timers run before the isLoad check, so they count even during loading; key handling
    /// waits until loading ends.
    /// </summary>
    private void Update()
    {
        //	モーション時間計測
        if(m_PushTime >= 0f){
            m_PushTime += Time.deltaTime;
        }

        if(m_HitEffectWait >= 0f){
            m_HitEffectWait += Time.deltaTime;
            if(m_HitEffectWait >= waitTime){
                // OnHitEffect resets the wait to -1, so the timer forces the effect at most once
                // per attack.
                OnHitEffect(0);
            }
        }

        if(isLoad == true)return;

		// Each key sends its trigger once per press, not while held; 4 and T both send
		// TriggerAnimChange. If several keys go down in the same frame, ChangeCharaAnim runs for
		// each of them in this order.
		if( Input.GetKeyDown(KeyCode.Alpha1) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerAttack);
		}
		if( Input.GetKeyDown(KeyCode.Alpha2) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerDamage);
		}
		if( Input.GetKeyDown(KeyCode.Alpha3) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerRun);
		}
		if( Input.GetKeyDown(KeyCode.Alpha4) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerAnimChange);
		}
		if( Input.GetKeyDown(KeyCode.Alpha5) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerGuard);
		}
		if( Input.GetKeyDown(KeyCode.Alpha6) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerJump);
		}
		if( Input.GetKeyDown(KeyCode.Alpha7) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerDown);
		}
		if( Input.GetKeyDown(KeyCode.Alpha8) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerShield);
		}
		if( Input.GetKeyDown(KeyCode.Alpha9) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerChant);
		}
		if( Input.GetKeyDown(KeyCode.Alpha0) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerArts);
		}
		if( Input.GetKeyDown(KeyCode.Q) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerPose);
		}
		if( Input.GetKeyDown(KeyCode.W) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerThrow);
		}
		if( Input.GetKeyDown(KeyCode.E) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerEvent);
		}
		if( Input.GetKeyDown(KeyCode.T) == true ){
			ChangeCharaAnim(eAnimatorTrigger.TriggerAnimChange);
		}

    }

    /// <summary>
    /// Called by the model's effect event and by the timer in Update. The effect plays only while a
    /// hit is pending, attached to the controller's transform at its position with all quake values
    /// at zero. The wait is cleared in every case, so further calls before the next attack trigger
    /// play nothing.
    /// </summary>
    private void OnHitEffect(int effect_id)
    {
        if(m_HitEffectWait >= 0f){
            m_BattleEffectInfo.LoadToPlay(hitEffect,
                mapCharaModelController.transform,
                Vector3.zero,
                mapCharaModelController.transform.position,
                0f,
                0f,
                0f,
                0f,
                0f,
                0f,
                0f,
                0f,
                0f);
        }

        m_HitEffectWait = -1f;
    }

	/// <summary>
	/// Draws one label per 20-pixel row, starting at y = 10 and 200 pixels wide, and advances count
	/// after each. The eighteenth and last row, the animation state, sits at y = 10 + 20 × 17 =
	/// 350.
	/// </summary>
	private void OnGUI()
	{
        if(isLoad == true)return;

        int count = 0;
        int size  = 20;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "操作方法"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "１：攻撃"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "２：ダメージ"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "３：移動"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "４：待機"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "５：防御"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "６：ジャンプ"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "７：ダウン"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "８：盾防御"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "９：詠唱"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "０：技使用"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "Ｑ：ポーズ"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "Ｗ：投合"); 			++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "Ｅ：イベント"); 		++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), "Ｔ：TriggerAnimChange");	++count;
		// normalizedTime and State are read from the controller every frame; pushTime is the local
		// timer shown with two decimals.
		GUI.Label(new Rect (10, 10 + size * count, 200, size), 
            string.Format( "normalizedTime：{0}" , 
            mapCharaModelController.GetAnimationStateTime() ));	++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), 
            string.Format( "pushTime：{0}" , 
                    m_PushTime.ToString("f2") ));	++count;
		GUI.Label(new Rect (10, 10 + size * count, 200, size), 
            string.Format( "State：{0}" , 
            mapCharaModelController.GetAnimationStateName() ));	++count;
    }
}
