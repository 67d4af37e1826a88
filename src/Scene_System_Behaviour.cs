/*
 * Keeps the persistent system scene, whose static instance R gives the rest of the game screen
 * fades, flashes, blur post-processing, loading mode and the two cameras. Awake fixes the frame
 * rate, publishes R, and prepares the fade material, flash image and blur volumes. Start waits for
 * the splash screen and several managers, then initialises save data, global parameters and the
 * scene manager, and switches to SystemInit. From then on, Update drives the scene manager and
 * advances any running fade each frame. Fades use unscaled time with a sine ease-in-out, so they
 * still run while Time.timeScale is 0.
 */
using lorriMex;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

// 起動処理
public class Scene_System_Behaviour : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other behaviours may use it only after this component has awoken.
    /// </summary>
    public static Scene_System_Behaviour R;

    [Header("▼ フェード用")]
    [SerializeField] private Image m_FadeImage = null;

    [Header("▼ フラッシュ用")]
    [SerializeField] private Image m_FlashImage = null;

    [Header("▼ PostProcess")]
    [SerializeField] private Volume volume     = null;

    [Header("▼ HideObject")]
    [SerializeField] private CanvasGroup m_HideObject = null;

    [Header("▼ ローディング用")]
    // ローディングオブジェクト
    [SerializeField] private GameObject m_LoadingObject = null;

    [SerializeField] private Camera m_BaseCamera  = null;
    [SerializeField] private Camera m_FrontCamera = null;

    [SerializeField] private Canvas m_BGCanvas = null;

    // 素早くロードやアセットバンドルのロードなどをする
    [SerializeField] private bool m_LoadingMode = false;

    /// <summary>
    /// Default fade duration in seconds, also passed by scene behaviours.
    /// </summary>
    public static readonly float DEFAULT_TIME  = 0.5f;
    public static readonly Color DEFAULT_COLOR = Color.black;
    
    /// <summary>
    /// Starts positive; each fade then overwrites it with its
    /// own duration.
    /// </summary>
    private float m_FadeTime  = 0.1f;

    /// <summary>
    /// Normalised fade progress from 0 to 1, not seconds.
    /// </summary>
    private float m_FadeNowTime;
    private float m_FadeStartAlpha;
    private float m_FadeEndAlpha;
    /// <summary>
    /// End alpha minus start alpha: +1 for a fade-out and -1 for a fade-in.
    /// </summary>
    private float m_FadeMoveAlpha;
    /// <summary>
    /// None after a fade-in completes and Fade after a fade-out completes, meaning the screen is
    /// held covered.
    /// </summary>
    private eFadeState m_FadeState;
    private bool       m_FadeBusy;
    /// <summary>
    /// Last alpha written to the fade image; the StartFade methods compare it to skip fades that
    /// are already at their target.
    /// </summary>
    private float      m_FadeSetAlpha;

    private Material m_CreateMaterial;

    #region フェード

    private void _FadeAwake()
    {
        m_FadeBusy     = false;
        m_FadeState    = eFadeState.None;
        m_FadeSetAlpha = 0f;

        // Copies the material so fade colour and alpha changes do not alter the shared asset; the
        // copy is destroyed in _FadeDestroy.
        m_CreateMaterial = new Material( m_FadeImage.material);

        m_FadeImage.material = m_CreateMaterial;

        m_FadeImage.SetFadeAlpha(m_FadeSetAlpha);
    }

    private void _FadeDestroy()
    {
        if ( m_CreateMaterial != null) 
        {
            DestroyImmediate(m_CreateMaterial);
            m_CreateMaterial = null;
        }
    }

    /// <summary>
    /// フェード中かを判定します。
    /// </summary>
    public bool isFade()
    {
        // After a fade-out finishes, the state is Fade and busy is false, so a held covered screen
        // does not count as fading.
        return m_FadeBusy || m_FadeState == eFadeState.FadeIn || m_FadeState == eFadeState.FadeOut;
    }

    /// <summary>
    /// フェードの状態取得
    /// </summary>
    public eFadeState GetState()
    {
        return m_FadeState;
    }

    /// <summary>
    /// フェードインします。
    /// </summary>
    public void StartFadeIn()
    {
        StartFadeIn(DEFAULT_TIME, DEFAULT_COLOR);
    }

    /// <summary>
    /// フェードインします。
    /// </summary>
    /// <param name="fade_color">フェード色</param>
    public void StartFadeIn(Color fade_color)
    {
        StartFadeIn(DEFAULT_TIME, fade_color);
    }

    /// <summary>
    /// フェードインします。
    /// </summary>
    /// <param name="fade_time">フェード時間[秒]</param>
    public void StartFadeIn(float fade_time)
    {
        StartFadeIn(fade_time, DEFAULT_COLOR);
    }

    /// <summary>
    /// フェードインします。
    /// </summary>
    /// <param name="fade_time">フェード時間[秒]</param>
    /// <param name="fade_color">フェード色</param>
    public void StartFadeIn(float fade_time, Color fade_color)
    {
        // Clears the screen instantly when the time is non-positive or the screen is already
        // clear; the fade colour is left unchanged.
        if ( fade_time <= 0f || m_FadeSetAlpha == 0f) 
        {
            m_FadeEndAlpha = 0f;
            m_FadeState    = eFadeState.FadeIn;
            _FadeEnd();
            return;
        }

        // Always starts from alpha 1, whatever alpha was showing before.
        _SetFadeParam(fade_time, fade_color, 1f, 0f);

        m_FadeState    = eFadeState.FadeIn;
    }

    #endregion
    #region フェードアウト

    /// <summary>
    /// フェードアウトします。
    /// </summary>
    public void StartFadeOut()
    {
        StartFadeOut(DEFAULT_TIME, DEFAULT_COLOR);
    }

    /// <summary>
    /// フェードアウトします。
    /// </summary>
    /// <param name="fade_time">フェード時間[秒]</param>
    public void StartFadeOut(float fade_time)
    {
        StartFadeOut(fade_time, DEFAULT_COLOR);
    }

    /// <summary>
    /// フェードアウトします。
    /// </summary>
    /// <param name="fade_color">フェード色</param>
    public void StartFadeOut(float fade_time, Color fade_color)
    {
        if ( fade_time <= 0f || m_FadeSetAlpha == 1f) 
        {
            // The colour changes only when the screen is not already fully covered, so an existing
            // cover keeps its colour.
            if ( m_FadeSetAlpha != 1f ) m_FadeImage.SetFadeColor(fade_color);
            m_FadeEndAlpha = 1f;
            m_FadeState    = eFadeState.FadeOut;
            _FadeEnd();
            return;
        }

        _SetFadeParam(fade_time, fade_color, 0f, 1f);

        m_FadeState    = eFadeState.FadeOut;
    }

    #endregion

    /// <summary>
    /// Resets progress, marks the fade busy, and writes the start alpha at once so the first frame
    /// already shows it.
    /// </summary>
    private void _SetFadeParam(float fade_time, Color fade_color, float start_alpha, float end_alpha)
    {
        m_FadeTime = fade_time;

        m_FadeNowTime = 0;
        m_FadeBusy    = true;

        m_FadeImage.SetFadeColor(fade_color);

        m_FadeStartAlpha = start_alpha;
        m_FadeEndAlpha   = end_alpha;
        m_FadeMoveAlpha  = m_FadeEndAlpha - m_FadeStartAlpha;

        m_FadeImage.SetFadeAlpha(m_FadeStartAlpha);
        m_FadeSetAlpha = m_FadeStartAlpha;
    }

    /// <summary>
    /// The two branches are exclusive in practice: the first sets None, so the second cannot also
    /// match.
    /// </summary>
    private void _FadeEnd()
    {
        if (m_FadeState == eFadeState.FadeIn)
        {
            m_FadeImage.SetFadeAlpha(m_FadeEndAlpha);
            m_FadeSetAlpha = m_FadeEndAlpha;

            m_FadeBusy  = false;
            m_FadeState = eFadeState.None;
        }


        if (m_FadeState == eFadeState.FadeOut)
        {
            m_FadeImage.SetFadeAlpha(m_FadeEndAlpha);
            m_FadeSetAlpha = m_FadeEndAlpha;

            m_FadeBusy  = false;
            m_FadeState = eFadeState.Fade;
        }
    }

    private void _FadeUpdate()
    {
        if (m_FadeState == eFadeState.FadeIn || m_FadeState == eFadeState.FadeOut)
        {
            // Adds unscaled frame time divided by the duration; a 0.5 s fade at 60 fps adds about
            // 0.033 a frame and ends after about 30 frames.
            m_FadeNowTime = Mathf.Clamp( m_FadeNowTime + Time.unscaledDeltaTime / m_FadeTime, 0f, 1f);

            float now = EasingLerps.EasingLerp(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseInOut, m_FadeNowTime, 0f, 1f, 1f);

            // Alpha is start plus move times the eased value; a fade-in, starting at 1 and moving
            // by -1, gives 1 minus the eased value.
            m_FadeSetAlpha = (m_FadeStartAlpha + (m_FadeMoveAlpha * now));

            m_FadeImage.SetFadeAlpha(m_FadeSetAlpha);

            if (m_FadeNowTime >= 1f)
            {
                _FadeEnd();
            }
        }
    }

    #region フラッシュ

    private void _FlashAwake()
    {
        m_FlashImage.enabled = false;
    }

    public void FlashStart(Color _set_color, float _flash_time)
    {
        StartCoroutine(_FlashStart( _set_color, _flash_time));
    }

    /// <summary>
    /// Shows the colour for the given unscaled duration; overlapping calls each hide the image when
    /// their own time runs out.
    /// </summary>
    private IEnumerator _FlashStart(Color _set_color, float _flash_time)
    {
        m_FlashImage.enabled = true;
        m_FlashImage.color   = _set_color;

        while (_flash_time > 0f)
        {
            _flash_time -= Time.unscaledDeltaTime;

            yield return null;
        }

        m_FlashImage.enabled = false;
    }

    #endregion

    #region ポストエフェクト

    // カワセブラー
    private KawaseBlurVolume m_KawaseBlurVolume;

    // ラジアルブラー
    private RadialBlurVolume m_RadialBlurVolume;

    /// <summary>
    /// Fetches both blur overrides from the volume profile and zeroes them; nothing is fetched when
    /// no volume is assigned.
    /// </summary>
    private void _PostProcessAwake()
    {
        if (volume != null)
        {
            volume.profile.TryGet( out m_KawaseBlurVolume );

            volume.profile.TryGet( out m_RadialBlurVolume);

            m_KawaseBlurVolume.passes.value = 0;

            m_RadialBlurVolume.Strength.value = 0;
        }
    }

    #endregion

    #region 戦闘開始時ブラー
    // 速度
    private float m_BattleBlurSpeed = 0.05f;
    /// <summary>
    /// Battle-start blur level, clamped to the range 0 to 1.
    /// </summary>
    private float m_BattleStartBlurPar;

    /// <summary>
    /// ブラーの値を取得
    /// </summary>
    public float GetBattleStartBlur()
    {
        return m_BattleStartBlurPar;
    }

    /// <summary>
    /// ブラーの値を加算する
    /// </summary>
    public void AddBattleStartBlur()
    {
        // Each call adds 0.05, so 20 calls take the blur from 0 to full.
        SetBattleStartBlur( m_BattleStartBlurPar + m_BattleBlurSpeed);
    }

    /// <summary>
    /// ブラーの値をセットする
    /// </summary>
    public void SetBattleStartBlur( float set_par)
    {
        // An unchanged value returns early, so repeating the same value does not re-enable the
        // volumes.
        if (m_BattleStartBlurPar == set_par)
        {
            return;
        }

        m_BattleStartBlurPar = set_par;

        if (m_BattleStartBlurPar < 0f)
        {
            m_BattleStartBlurPar = 0f;
        }

        if (m_BattleStartBlurPar > 1f)
        {
            m_BattleStartBlurPar = 1f;
        }

        SetBlurActive( true);

        // レンダラーに値をセット
        {
            SetBattleBlurActive(true);

            if (m_KawaseBlurVolume != null)
            {
                // Truncated to whole passes: 0.5 gives 4 passes and 1 gives 8.
                m_KawaseBlurVolume.passes.value = (int)(m_BattleStartBlurPar * 8f);
            }
            if (m_RadialBlurVolume != null)
            {
                m_RadialBlurVolume.Strength.value = m_BattleStartBlurPar;
            }
        }
    }

    public void SetBattleBlurActive( bool _flag)
    {
        m_RadialBlurVolume.active = _flag;
    }

    #endregion

    #region ブラー

    // 速度
    private float m_BlurSpeed = 0.125f;

    // パラメータ
    private float m_BlurParam = 4;

    /// <summary>
    /// ブラーのオンオフ
    /// </summary>
    public void SetBlurActive( bool _flag)
    {
        m_KawaseBlurVolume.active = _flag;
    }

    private float m_BlurPar;

    public void SetBlur( float set_par)
    {
        m_BlurPar = set_par;

        if (m_BlurPar < 0f)
        {
            m_BlurPar = 0f;
        }

        if (m_BlurPar > 1f)
        {
            m_BlurPar = 1f;
        }

        // レンダラーに値をセット
        {
            if (m_KawaseBlurVolume != null)
            {
                m_KawaseBlurVolume.passes.value = (int)(m_BlurPar * m_BlurParam);
            }

        }
    }

    /// <summary>
    /// Starts at the opposite end, 0 if end is non-zero and 1 otherwise, then steps 0.125 per
    /// frame. Going from 0 to 1 takes eight steps that land on 1 exactly, since SetBlur clamps each
    /// step.
    /// </summary>
    private IEnumerator _IBlur( float end)
    {
        SetBlurActive( true);

        float start = end == 0 ? 1 : 0;
        float speed = start < end ? m_BlurSpeed : -m_BlurSpeed;

        SetBlur( start);
        yield return null;

        while (m_BlurPar != end)
        {
            SetBlur( m_BlurPar + speed);
            yield return null;
        }

        SetBlur( end);

        // The Kawase volume is switched off only after blurring out to 0.
        if (end == 0)
        {
            SetBlurActive( false);
        }

        yield return null;
    }

    private float _GetBlur()
    {
        return m_BlurPar;
    }

    public void StartBlur(float end)
    {
        StartCoroutine(_IBlur( end));   
    }

    // UIブラー
    public IEnumerator StartUIBlur()
    {
        UIKeyAnnounce.I.EndAnimation();
        Time.timeScale = 0f;

        SetBlur( 0f);
        SetBlurActive(true);

        StartBlur( 1f);

        while (_GetBlur() != 1f)
        {
            yield return null;
        }

        while ( UIKeyAnnounce.I.IsAnimation())
        {
            yield return null;
        }
    }
    /// <summary>
    /// Reverses StartUIBlur: blurs out, switches the volume off, then restores the base time scale.
    /// </summary>
    public IEnumerator EndUIBlur()
    {
        SetBlur( 1f);
        SetBlurActive(true);

        StartBlur( 0f);

        while (_GetBlur() != 0f)
        {
            yield return null;
        }

        SetBlurActive(false);
        Time.timeScale = StaticParam.GetBaseTimeScale();
        yield return null;
    }

    #endregion

    #region スタートアップ

    private void Awake()
    {
        // 60fpsに固定
        QualitySettings.vSyncCount     = 1;
        // With vSyncCount at 1, the display refresh paces frames; the target frame rate applies
        // only where vSync is ignored.
        Application.targetFrameRate = 60;

        m_HideObject.alpha = 1f;

        // Published before the helper setups, all of which operate on this instance.
        R = this;

        _FlashAwake();
        _FadeAwake();

        _PostProcessAwake();
    }

    private bool m_Initialized = false;

    [SerializeField]
    [EnumListLabel( typeof(eSceneLabel))]
    private SceneBehaviour[] m_SceneList = new SceneBehaviour[ 8];
 
    /// <summary>
    /// Each wait must pass in order, because the later initialisation calls use the save data,
    /// GlobalParam and SceneBehaviourManager.
    /// </summary>
    private IEnumerator Start()
    {
        // スプラッシュが終了するまで待機
        while ( SplashScreen.isFinished == false) 
        {
            yield return null;
        }

        // アクティブになり初期化が終わるまで待機
        while (URPCameraBaseController.IsActive() == false || URPCameraBaseController.I.IsInitialized() == false)
        {
            yield return null;
        }

        // アクティブになるまで待機
        while (GlobalParam.IsActive() == false)
        {
            yield return null;
        }

        // アクティブになるまで待機
        while (SceneBehaviourManager.IsActive() == false)
        {
            yield return null;
        }

        // galaxyの初期化を待機
        while ( GalaxyManager.Instance.InitializeFinish == false)
		{
            yield return null;
        }

        // セーブ初期化
        StaticParam.InitializeSave();

        // グローバルパラメータ作成
        GlobalParam.I.Initialize();

        // シーン動的ロード開始 ⇒ 起動へ ⇒ コモン
        SceneBehaviourManager.I.Initialize( m_SceneList);
        SceneBehaviourManager.I.ChangeScene( eSceneLabel.SystemInit, true, true);

        // Update does nothing until this is set, so scene updates and fade progress begin only
        // after the first scene change has been requested.
        m_Initialized = true;
    }

    #endregion
    #region アプリケーション

    private void Update()
    {
        if (m_Initialized)
        {
            if ( SceneBehaviourManager.IsActive() == false) 
            {
                return;
            }

            // Scene states update before the fade, in the same frame.
            SceneBehaviourManager.I.UpdateState();
            _FadeUpdate();
        }
    }

    private void OnDestroy()
    {
        _FadeDestroy();
        StaticParam.OnDestroy();
    }

    #endregion

    #region ローディング

    public void ViewLoading( bool _flag)
    {
        m_LoadingObject.SetSelfActive( _flag);
    }

    /// <summary>
    /// シーン開始時にこれを有効にする
    /// アセットバンドルや戦闘への遷移時に速くなる
    /// </summary>
    public void SetLoadingMode( bool _flag, bool _set_view = true)
    {
        // When _set_view is false, the mode changes without showing or hiding the loading object.
        if (_set_view)
        {
            ViewLoading( _flag);
        }


        m_LoadingMode = _flag;

        if (_flag)
        {
            // Loading mode raises CPU boost and background-loading priority; leaving it restores
            // Normal priority.
            Platform_System.GetSwitch().SetCpuBoostMode(true);
            Application.backgroundLoadingPriority = ThreadPriority.High;
        }
        else
        {
            Platform_System.GetSwitch().SetCpuBoostMode(false);
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }

    /// <summary>
    /// 背景を隠すCanvasのアクティブに設定
    /// </summary>
    public void SetBGCanvasEnable( bool _flag)
    {
        m_BGCanvas.gameObject.SetSelfActive( _flag);
    }

    #endregion


    public Camera GetBaseCamera()
    {
        return m_BaseCamera;
    }

    public Camera GetFrontCamera()
    {
        return m_FrontCamera;
    }
}
