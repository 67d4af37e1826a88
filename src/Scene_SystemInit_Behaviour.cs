/*
 * Runs the boot sequence as a per-frame state machine in Scene_Update. After the system white
 * fade-in, the logo fades in over about a second, holds for a second, and fades out. Loading steps
 * then run in order: asset bundles, the Common scene, then the game system. Each step is started
 * in one state and polled in the next, so it starts only once. The final state creates the Title,
 * WorldMap, Battle and Ending prefabs and hands off to _EndFunc. _EndFunc applies saved settings,
 * may show a one-time trial dialog, then changes to Title.
 */
using lorriMex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Scene_SystemInit_Behaviour : SceneBehaviour
{
    /// <summary>
    /// States advance in declaration order, except that FadeOut loops back to FadeIn while more
    /// logos remain; Start means Scene_IInit has not yet armed the sequence.
    /// </summary>
    enum eState
    {
        Start,

        FadeIn,
        Main,
        FadeOut,
        LoadAssetBundleInit,
        LoadAssetBundle,
        LoadAssetBundleWait,
        LoadCommonSystem,
        LoadCommonSystemWait,
        LoadGameSystem,
        LoadGameSystemWait,
        SceneLoad,
        End,
    }
    [Header("▼ 起動用")]
    [SerializeField] private Canvas m_Canvas = null;

    [Header("▼ ロゴ用")]
    [SerializeField] private Image m_LogoImage = null;

    /// <summary>
    /// Exclusive upper bound for the option-label loop in _EndFunc, counted from OptionLabel.NONE.
    /// </summary>
    private const int OPTION_LABEL_COUNT = 23;

    /// <summary>
    /// With a value of 1, the first logo's fade-out goes straight to loading because m_NowPos 0
    /// &gt;= 1 - 1.
    /// </summary>
    private int m_LogoMax = 1;

    private eState m_State = eState.Start;

    private int m_NowPos = 0;

    /// <summary>
    /// Seconds accumulated only while no system fade runs; reset at each logo state change and used
    /// directly as the logo alpha.
    /// </summary>
    private float m_deltaTime = 0f;

    private void _SetState(eState _state)
    {
        if (m_State == _state)
        {
            return;
        }

        m_State = _state;
    }

    public override void CreateScenePrefab()
    {

    }

    public override IEnumerator Scene_IInit()
    {
        SetGameObjectActive(true);
        SetCanvasGroupAlpha(false);

        yield return null;

        m_Canvas.gameObject.SetSelfActive(true);
        m_LogoImage.enabled       = false;

        // Hides the loading indicator and leaves loading mode off while the logo is shown.
        Scene_System_Behaviour.R.SetLoadingMode( false, true);
        Scene_System_Behaviour.R.StartFadeIn    (Scene_System_Behaviour.DEFAULT_TIME, Color.white);

        SetCanvasGroupAlpha(true);

        m_NowPos = 0;
        _ChangeLogo(m_NowPos);

        // Scene_Update returns early while the state is Start, so setting FadeIn here is what
        // starts the logo sequence.
        _SetState(eState.FadeIn);

        Scene_InitEnd();
    }

    public override IEnumerator Scene_IDestroy()
    {
        while ( Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }

        SetGameObjectActive(false);

        m_Canvas.gameObject.SetSelfActive( false);

        SetCanvasGroupAlpha(false);

        Scene_ReleaseEnd();
    }


    public override void Scene_Update()
    {
        if (m_State == eState.Start)
        {
            return;
        }

        // While any system fade runs, time does not accumulate, so the logo timing begins only
        // after the white fade-in completes.
        if ( Scene_System_Behaviour.R.isFade())
        {
            return;
        }

        m_deltaTime += Time.deltaTime;

        if (m_State == eState.FadeIn)
        {
            if (m_LogoImage.enabled == false)
            {
                m_LogoImage.enabled = true;
            }

            // The alpha rises by one per second; for example, 0.5 s after the fade-in ends the
            // logo is at alpha 0.5, and it reaches 1 after about a second.
            m_LogoImage.SetAlpha( m_deltaTime);

            if (m_LogoImage.color.a >= 1f)
            {
                _SetState(eState.Main);
                m_deltaTime = 0f;
            }

            return;

        }

        if (m_State == eState.Main)
        {
            // Holds the fully visible logo for one second before fading it out.
            if (m_deltaTime >= 1f)
            {
                _SetState(eState.FadeOut);
                m_deltaTime = 0f;
            }

            return;

        }

        if (m_State == eState.FadeOut)
        {
            // The alpha is one minus the elapsed time; at 0.25 s it is 0.75, and it reaches 0
            // after about a second.
            m_LogoImage.SetAlpha(1.0f-m_deltaTime);

            if (m_LogoImage.color.a <= 0f) 
            {
                // m_NowPos is a zero-based index, so the last logo is at m_LogoMax - 1; only then
                // does the system fade out and loading begin.
                if ( m_NowPos >= (m_LogoMax-1)) 
                {
                    Scene_System_Behaviour.R.StartFadeOut(Scene_System_Behaviour.DEFAULT_TIME );
                    _SetState(eState.LoadAssetBundleInit);
                }
                else 
                {
                    _ChangeLogo(m_NowPos + 1);

                    _SetState(eState.FadeIn);
                    m_deltaTime = 0f;
                }
            }

            return;
        }

        if (m_State == eState.LoadAssetBundleInit)
        {
            // Turns on the loading indicator, CPU boost and high background-loading priority for
            // all following load steps.
            Scene_System_Behaviour.R.SetLoadingMode( true, true);

            _SetState(eState.LoadAssetBundle);

            return;
        }

        if (m_State == eState.LoadAssetBundle)
        {
            StartCoroutine(AssetBundleSystemManager.IUpdate());
            _SetState(eState.LoadAssetBundleWait);

            return;
        }

        if (m_State == eState.LoadAssetBundleWait)
        {
            if ( AssetBundleSystemManager.IsLoading() == true) 
            {
                return;
            }

            // Clears the asset bundle loading callback once IsLoading reports the load is done.
            AssetBundleSystemManager.SetLoadingCallback( null); // ロード終了

            _SetState( eState.LoadCommonSystem);

            return;
        }

        if (m_State == eState.LoadCommonSystem)
        {
            // Runs the Common scene's init coroutine on this behaviour. The wait state needs both
            // a created prefab and a cleared bBusy flag before continuing.
            StartCoroutine( SceneBehaviourManager.I.GetSceneBehaviour(eSceneLabel.Common).Scene_IInit());

            _SetState(eState.LoadCommonSystemWait);

            return;
        }

        if (m_State == eState.LoadCommonSystemWait)
        {
            if ( SceneBehaviourManager.I.GetSceneBehaviour(eSceneLabel.Common).IsCreatedScenePrefab() == false) 
            {
                return;
            }

            if (SceneBehaviourManager.I.GetSceneBehaviour(eSceneLabel.Common).bBusy)
            {
                return;
            }

            _SetState(eState.LoadGameSystem);

            return;
        }

        if (m_State == eState.LoadGameSystem)
        {
            StartCoroutine( GameSystem.I.LoadStart( true)); // システム初期化

            _SetState(eState.LoadGameSystemWait);

            return;
        }

        if (m_State == eState.LoadGameSystemWait)
        {
            // Waits until GameSystem clears isLoad, then initialises the key announce UI for the
            // scenes that follow.
            if ( GameSystem.I.isLoad == true) 
            {
                return;
            }

            UIKeyAnnounce.I.InitInfo( true, false);

            _SetState(eState.SceneLoad);

            return;
        }

        if (m_State == eState.SceneLoad)
        {
            SceneBehaviourManager.I.CreateScenePrefab( eSceneLabel.Title);
            SceneBehaviourManager.I.CreateScenePrefab( eSceneLabel.WorldMap);
            SceneBehaviourManager.I.CreateScenePrefab( eSceneLabel.Battle);
            SceneBehaviourManager.I.CreateScenePrefab( eSceneLabel.Ending);

            // Moving to End first leaves Scene_Update with no matching branch, so _EndFunc is
            // started exactly once.
            _SetState(eState.End);

            StartCoroutine(_EndFunc());

            return;
        }
    }

    /// <summary>
    /// Finishes boot after all loads. It checks array lengths in the save data, reapplies every
    /// option from saved values, and sets the FPS view and time scale. It turns loading mode off,
    /// sets key repeat, and optionally shows the trial notice before changing to Title.
    /// </summary>
    private IEnumerator _EndFunc()
    {
        // 配列参照長さチェック
        yield return StaticParam.system.Data.ArrayNumCheck();

        // オプションコンフィグ再生成
        for (OptionLabel _label = OptionLabel.NONE; (int)_label < OPTION_LABEL_COUNT; _label++)
        {
            GlobalParam.I.FuncOptionParam(_label, StaticParam.GetOption(_label), false);
        }

        // FPS表示
        ProfilingUI.I.SetView(StaticParam.GetDebugEnable(eDebugSave.FPS_VIEW) && !StaticParam.GetDebugEnable(eDebugSave.DEBUG_VIEW_DISABLE));

        // 動倍
        Time.timeScale = StaticParam.GetBaseTimeScale();

        Scene_System_Behaviour.R.SetLoadingMode( false, true);

        // キーリピート

        float _mn = 0.1f;

        // Both the initial repeat delay and the repeat interval for the four pad directions are
        // set to 0.1 s.
        GameSystem.I.SetRrepeatStartTime(rPad.MD, _mn);
        GameSystem.I.SetRrepeatStartTime(rPad.ML, _mn);
        GameSystem.I.SetRrepeatStartTime(rPad.MR, _mn);
        GameSystem.I.SetRrepeatStartTime(rPad.MU, _mn);

        GameSystem.I.SetRepeatTime(rPad.MD, _mn);
        GameSystem.I.SetRepeatTime(rPad.ML, _mn);
        GameSystem.I.SetRepeatTime(rPad.MR, _mn);
        GameSystem.I.SetRepeatTime(rPad.MU, _mn);

        if ( SystemDefine.I.IsTrialVersion()) 
        {
            // The trial notice appears only while trialFastView is false; it is set and saved
            // after the dialog closes, so later boots skip it.
            if ( !StaticParam.system.Data.trialFastView)
            {
                m_Canvas.enabled = false;
                // Disables the logo canvas, then fades from black to reveal the dialog.
                Scene_System_Behaviour.R.StartFadeIn(Scene_System_Behaviour.DEFAULT_TIME, Color.black);
                
                UIDialogCommon.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK);
                UIDialogCommon.I.AddText( SystemTextLabel.TXT_TRIAL_START_MESSAGE);
                UIDialogCommon.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES);
                UIDialogCommon.I.StartDialog();

                while (UIDialogCommon.I.GetActive())
                {
                    // Language changes are polled every frame while the dialog is open.
                    GameSystem.I.FuncLaungageChange();

                    yield return null;
                }

                // Fades back to black and waits for the fade to finish before saving and leaving
                // for Title.
                Scene_System_Behaviour.R.StartFadeOut(Scene_System_Behaviour.DEFAULT_TIME, Color.black);
                while (Scene_System_Behaviour.R.isFade())
                {
                    yield return null;
                }

                StaticParam.system.Data.trialFastView = true;
                StaticParam.system.Save();
            }
        }
        

        SceneBehaviourManager.I.ChangeScene(eSceneLabel.Title);
    }

    /// <summary>
    /// Records only the current logo index; the logo image itself is not touched here.
    /// </summary>
    private void _ChangeLogo(int nextLogo)
    {
        m_NowPos = nextLogo;
    }

}
