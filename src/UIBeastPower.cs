/*
 * Shows a beast power value from 0 to 599 as lit fang icons for the hundreds and a gauge for the
 * remainder, with lamp and burn-out effects when the fang count changes. SetParam sets the value
 * directly. EffectMove flies an effect across the screen, and when it lands it raises the target
 * value, which Update then counts up toward one unit per frame. _UpdateGauge records a pending
 * change in the fang count. Update plays that change only after the open animation has finished,
 * using one coroutine slot shared by the lamp and burn-out effects. SetDisable, EndAnimation and
 * Destroy stop the coroutines and clear any pending change.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System.Collections;
using TMPro;

// ﾋﾞｰｽﾄﾊﾟﾜｰウィンドウ
public class UIBeastPower : MonoBehaviour
{
    [SerializeField]
    private UIAnimation m_UIAnimation;

    [SerializeField]
    private Image[] m_ImageFangs;

    [SerializeField]
    private ParticleSystem[] m_EffectUse;
    [SerializeField]
    private ParticleSystem[] m_EffectLamp;

    [SerializeField]
    private UIGauge m_Gauge;

    [SerializeField]
    private float m_UseTime = 0.5f;
    [SerializeField]
    private float m_LampTime1 = 0.30f;
    [SerializeField]
    private float m_LampTime2 = 0.5f;

    private readonly string editor_path_off = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_beastpower_fang_off.png";
    private readonly string editor_path_on = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_beastpower_fang_on.png";
    private readonly string file_name_off = "UI_img_beastpower_fang_off";
    private readonly string file_name_on = "UI_img_beastpower_fang_on";

    /// <summary>
    /// Target value, kept in 0..599 by SetFangParam; each EffectMove landing adds to it, and Update
    /// moves m_FangParamSet toward it.
    /// </summary>
    private int m_FangParam;            // 現在の値
    /// <summary>
    /// Value actually displayed. Update raises it by one per frame toward m_FangParam but drops it
    /// at once when it is above, so gains count up and losses snap.
    /// </summary>
    private int m_FangParamSet;         // 現在の値
    /// <summary>
    /// -1 marks a reset state, so the next rise in _UpdateGauge is treated as coming from zero lit
    /// fangs.
    /// </summary>
    private int m_FangNum = -1;         // 最後に点火してたとこ
    /// <summary>
    /// Pending fang-count change from m_FungNow to m_FungNew, written by _UpdateGauge and consumed
    /// by Update; equal values mean nothing is pending.
    /// </summary>
    private int m_FungNow = 0;
    private int m_FungNew = 0;

    /// <summary>
    /// One coroutine slot is shared by the lamp and burn-out effects, so starting either of them
    /// stops whichever is running; the fly effect uses its own slot.
    /// </summary>
    private IEnumerator m_IEnumerator;
    private IEnumerator m_MoveEnumerator;

    private BattleEffectInfo m_EffectInfo;

    private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

    private void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);

        m_FangNum = -1;
    }

    // ﾋﾞｰｽﾄﾊﾟﾜｰ点火ウィンドウの除去
    public void SetDisable()
    {
        // Hides the window immediately, switches off every use and lamp effect, and resets
        // m_FangNum so the next increase starts from zero; Destroy then stops the coroutines.
        m_UIAnimation.SetDisable();
        m_FangNum = -1;
        for (int i = 0; i < m_EffectUse.Length; i++)
        {
            RLib.SetSelfActive(m_EffectUse[i].gameObject, false);
        }
        for (int i = 0; i < m_EffectLamp.Length; i++)
        {
            RLib.SetSelfActive(m_EffectLamp[i].gameObject, false);
        }
        Destroy();
    }

    public void Destroy()
    {
        // Stops both coroutine slots, drops any pending fang change and destroys a flying effect,
        // so a fly stopped here never adds its add_param to the value.
        if (m_IEnumerator != null) StopCoroutine(m_IEnumerator);
        m_IEnumerator = null;
        if (m_MoveEnumerator != null) StopCoroutine(m_MoveEnumerator);
        m_MoveEnumerator = null;
        m_FungNow = 0;
        m_FungNew = 0;
        if (m_EffectInfo != null)
        {
            m_EffectInfo.Destroy();
            m_EffectInfo = null;
        }
    }

    // ﾋﾞｰｽﾄﾊﾟﾜｰ点火が実行されてるか
    public bool IsActive()
    {
        // True from the moment the open animation starts, including while it is still playing,
        // until the close animation replaces it.
        return m_UIAnimation.GetAnimationType() == m_StartAnimation;
    }

    // 開き
    public void StartAnimation()
    {
        // Skipped when the open animation is already set, so repeated SetParam calls do not
        // restart the fade-in.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
        }
    }

    // 閉じ
    public void EndAnimation()
    {
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);

            // Closing calls Destroy, so a pending fang change or a fly still in flight is
            // discarded.
            Destroy();
        }
    }

    // パラメーター
    public void SetParam(int fang_param, bool play_se)
    {
        StartAnimation();

        // Setting target and displayed value to the same number leaves Update nothing to count.
        // With play_se false the fang sprites switch at once; with play_se true the change is
        // queued for Update's lamp or burn-out effect.
        SetFangParam(fang_param);
        SetFangParamSet(fang_param);
        _UpdateGauge(play_se);
    }

    // mapレイヤーのキャラクター位置から発生
    public void EffectMove(CharaInfo pChara, Transform parent, int add_param)
    {
        EffectMove(pChara.FindPosition(eEffecPos.BODY), parent, add_param);
    }

    // mapレイヤーのworldポジションから発生
    public void EffectMove(Vector3 position_3d, Transform parent, int add_param)
    {
        if (!GlobalParam.I.GetBeastPowerOpen() || add_param <= 0) return;

        // Maps the world position into a 1280 by 720 space where x runs 0..1280 and y runs from
        // -720 at the bottom to 0 at the top; viewport (0.5, 0.5) becomes (640, -360).
        Vector3 position = Scene_Battle_Behaviour.R.mapCamera.GetMap3DCamera().WorldToViewportPoint(position_3d);
        Vector3 start_position = Vector3.zero;
        float width = 1280;
        float height = 720;
        start_position.x = (width * position.x);
        start_position.y = (height * position.y) - height;

        // 動かしてるエフェクトを削除
        if (m_EffectInfo != null)
        {
            // Only the old effect object is destroyed here; its coroutine is stopped further down,
            // before the new one starts.
            m_EffectInfo.Destroy();
        }

        Vector3 end_position = new Vector3(90, -75, 0);

        m_EffectInfo = new BattleEffectInfo(eEffectTargetType.NONE);
        m_EffectInfo.Load(EffectLabel.SYS_004_BP_FLY);
        m_EffectInfo.go.transform.SetParent(parent, false);
        m_EffectInfo.SetLayer("UIEffect");

        float max_speed = 500.0f;
        // Fixed speed of 500 units per second. From (640, -360) the distance to (90, -75) is about
        // 619.5, so the flight takes about 1.24 seconds.
        float set_time = Vector3.Distance(start_position, end_position) / max_speed;

        EasingLerpVector3 easingLerpMove = new EasingLerpVector3();
        m_EffectInfo.go.transform.localPosition = start_position;
        easingLerpMove.SetParam(start_position, end_position, set_time, EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseInOut);
        m_EffectInfo.Play(false, false);

        // Replaces any fly coroutine in progress; a second fly before the first lands
        // drops the first one's add_param.
        if (m_MoveEnumerator != null) StopCoroutine(m_MoveEnumerator);
        m_MoveEnumerator = IMove(easingLerpMove, add_param);
        StartCoroutine(m_MoveEnumerator);
    }

    /// <summary>
    /// Moves the effect every frame until the easing reports it has finished, then destroys it and
    /// adds add_param to the target value, which SetFangParam caps at 599; Update then counts the
    /// display up to it.
    /// </summary>
    private IEnumerator IMove(EasingLerpVector3 easingLerpMove, int add_param)
    {
        while (easingLerpMove.IsSetParam() && easingLerpMove.IsAnimation())
        {
            yield return null;
            // The yield comes before the move, so the start position set in EffectMove holds for
            // the first frame.
            m_EffectInfo.go.transform.localPosition = easingLerpMove.Lerp(true, false);
        }

        m_EffectInfo.Destroy();
        m_EffectInfo = null;
        if (add_param != 0)
        {
            SetFangParam(m_FangParam + add_param);
        }
        m_MoveEnumerator = null;
    }

    // 演出
    private void Update()
    {
        // 終了したタイミングかつアニメをおこないつつ開いた後に設定
        if (!m_UIAnimation.IsAnimation() && m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            // Pending changes wait here while the window is opening or closed. Once this block
            // runs, both values are reset to zero whether or not an effect started.
            if (m_FungNow != m_FungNew)
            {
                // 点火
                if (m_FungNow < m_FungNew)
                {
                    SingletonMonoBehaviour<SoundManager>.I.PlaySE(35);

                    if (m_IEnumerator != null) StopCoroutine(m_IEnumerator);
                    m_IEnumerator = ILampIcon(m_FungNew);
                    StartCoroutine(m_IEnumerator);
                }
                // 消火
                if (m_FungNow > m_FungNew)
                {
                    if (m_IEnumerator != null) StopCoroutine(m_IEnumerator);
                    m_IEnumerator = IUseIcon(m_FungNow, m_FungNew);
                    StartCoroutine(m_IEnumerator);
                }
            }
            m_FungNow = 0;
            m_FungNew = 0;
        }

        if (m_FangParamSet == m_FangParam) return;
        // Decreases snap straight to the target, so a drop from 450 to 120 queues a single
        // burn-out from four fangs to one.
        if (m_FangParamSet > m_FangParam)
        {
            // 減少
            SetFangParamSet(m_FangParam);
            _UpdateGauge(true);
            return;
        }

        // 増加
        SetFangParamSet(m_FangParamSet + 1);
        _UpdateGauge(true);
    }

    // 牙スプライトを変更
    private void _SetFangSprite(int fang_num)
    {
        // Images before index fang_num get the lit sprite and the rest the unlit one; fang_num 2
        // with five images lights the first two.
        for (int i = 0; i < m_ImageFangs.Length; i++)
        {
            string file_name = i < fang_num ? file_name_on : file_name_off;
            string editor_path = i < fang_num ? editor_path_on : editor_path_off;
            m_ImageFangs[i].sprite = GameSystem.I.GetSpriteAtlas(editor_path, file_name);
        }
    }

    // 牙とゲージを更新
    private void _UpdateGauge(bool play_se)
    {
        // ﾋﾞｰｽﾄﾊﾟﾜｰを分解
        int hundreds = m_FangParamSet / 100;
        // The hundreds give the fang count and the remainder gives the gauge fill. For example,
        // 250 gives two fangs and a gauge at 50 of 100, and the cap at 599 limits fangs to five.
        int unit = m_FangParamSet - (hundreds * 100);

        // SE再生しない
        if (!play_se)
        {
            _SetFangSprite(hundreds);
        }

        if (play_se)
        {
            // 増えた
            if (hundreds >= 1 && m_FangNum < hundreds)
            {
                m_FungNow = m_FangNum;
                if (m_FungNow == -1) m_FungNow = 0;
                m_FungNew = hundreds;
            }

            // 減った
            if (m_FangNum > hundreds)
            {
                // A drop queues a burn-out from the old count to the new one.
                m_FungNow = m_FangNum;
                m_FungNew = hundreds;
            }
        }

        // ゲージパーセンテージ
        m_FangNum = hundreds;
        m_Gauge.SetGauge(unit, 100);
    }

    private IEnumerator ILampIcon(int fang_num)
    {
        // Lights only the lamp effect of the highest fang, so m_EffectLamp needs an entry for each
        // fang count that can be reached.
        RLib.SetSelfActive(m_EffectLamp[fang_num - 1].gameObject, true);

        float effect_time1 = m_LampTime1;
        float effect_time2 = m_LampTime2;
        // Two unscaled timers run side by side. The sprites switch when m_LampTime1 runs out and
        // the effect stays until m_LampTime2 runs out. The loop ends only when both are done, so
        // the switch happens even if m_LampTime1 is the longer one.
        while (effect_time1 > 0 || effect_time2 > 0)
        {
            if (effect_time1 > 0)
            {
                effect_time1 -= Time.unscaledDeltaTime;

                if (effect_time1 <= 0)
                {
                    _SetFangSprite(fang_num);
                }

            }

            if (effect_time2 > 0)
            {
                effect_time2 -= Time.unscaledDeltaTime;
            }

            yield return null;
        }

        RLib.SetSelfActive(m_EffectLamp[fang_num - 1].gameObject, false);
        // Frees the shared slot so Destroy has nothing left to stop.
        m_IEnumerator = null;
    }

    // 消えた牙の演出
    private IEnumerator IUseIcon(int fang_now, int fang_new)
    {
        // Counts down from fang_now to just above fang_new, so the caller must pass fang_now
        // greater than fang_new. Going from 4 to 1 turns on effects 3, 2 and 1.
        for (int i = fang_now; i != fang_new; i--)
        {
            RLib.SetSelfActive(m_EffectUse[i - 1].gameObject, true);
        }
        // The sprites drop to the new count at once, while the burn-out effects play over them for
        // m_UseTime seconds of unscaled time.
        _SetFangSprite(fang_new);

        float effect_time = m_UseTime;
        while (effect_time > 0)
        {
            effect_time -= Time.unscaledDeltaTime;

            yield return null;
        }
        for (int i = fang_now; i != fang_new; i--)
        {
            RLib.SetSelfActive(m_EffectUse[i - 1].gameObject, false);
        }
        m_IEnumerator = null;
    }

    // フィールドのﾊﾟﾗﾒｰﾀ設定
    private void SetFangParam(int param)
    {
        m_FangParam = param;
        // The clamp to 0..599 keeps the hundreds at five or fewer; SetFangParamSet keeps the same
        // range for the displayed value.
        if (m_FangParam > 599) m_FangParam = 599;
        if (m_FangParam < 0) m_FangParam = 0;
    }
    private void SetFangParamSet(int param)
    {
        m_FangParamSet = param;
        if (m_FangParamSet > 599) m_FangParamSet = 599;
        if (m_FangParamSet < 0) m_FangParamSet = 0;
    }
}
