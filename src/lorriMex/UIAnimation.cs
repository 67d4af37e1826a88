/*
 * Plays short eased UI transitions on a RectTransform and CanvasGroup. StartAnimation turns a
 * preset eUIAnimation type into start and end offsets, scales, alpha, duration and easing. It
 * snaps the element to the start pose and arms a small state machine that Update advances each
 * frame. Update steps a normalized pass time and writes position, scale and alpha from three lerp
 * helpers. At the end of a pass it flips into a reverse pass, restarts a loop, chains into an idle
 * animation set by SetIdleAnimation, or stops and runs the one-shot callback. Skip jumps straight
 * to the end pose.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace lorriMex {
[DisallowMultipleComponent]
[RequireComponent(typeof(CanvasGroup))]
public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// Scratch settings rebuilt by _SetParam on every StartAnimation; Update and Skip read its
    /// funcTime, loop, reverse and end values while the animation runs.
    /// </summary>
    private UIAnimationParam m_SetupParam = new UIAnimationParam();
    /// <summary>
    /// Phase of the state machine: NONE is idle, START is armed for one frame, ACTIVE is the
    /// forward pass and REVERSE is the backward pass.
    /// </summary>
    private eFunc m_Func = eFunc.NONE;
    /// <summary>
    /// Normalized progress of the current pass, from 0 to 1. It only decides when a pass ends; the
    /// eased values themselves come from the lerp helpers.
    /// </summary>
    private float m_Time = 0.0f;
    /// <summary>
    /// When true, Update advances with scaled deltaTime; otherwise it uses unscaledDeltaTime, so
    /// the animation still moves while Time.timeScale is 0.
    /// </summary>
    private bool m_TimescaleEnable = true;
    private class UIAnimationParam
    {
        public float       funcTime       = 0.2f;
        public Vector2     moveStart      = Vector2.zero;
        public Vector2     moveEnd        = Vector2.zero;
        public Vector3     scleStart      = Vector3.one;
        public Vector3     scleEnd        = Vector3.one;
        public float       alphaStart     = 1.0f;
        public float       alphaEnd       = 1.0f;
        public bool        loop           = false;
        public bool        reverse        = false;
        public EasingLerps.EasingLerpsType easingLerpsType = EasingLerps.EasingLerpsType.Back;
        public EasingLerps.EasingInOutType easingInOutType = EasingLerps.EasingInOutType.EaseOut;
        /// <summary>
        /// Restores every default so settings from the previous type do not carry over. For
        /// example, MOVE_LEFT_REV sets loop, and without this reset a later ALPHA_IN would loop
        /// too.
        /// </summary>
        public void Initialize()
        {
            loop             = false;
            reverse          = false;
            funcTime         = 0.2f;
            moveStart        = Vector2.zero;
            moveEnd          = Vector2.zero;
            scleStart        = Vector3.one;
            scleEnd          = Vector3.one;
            alphaStart       = 1.0f;
            alphaEnd         = 1.0f;
            easingLerpsType  = EasingLerps.EasingLerpsType.Back;
            easingInOutType  = EasingLerps.EasingInOutType.EaseOut;
        }
        public void SetMove(Vector2 _start, Vector2 _end)
        {
            moveStart = _start;
            moveEnd   = _end;
        }
        public void SetScale(Vector3 _start, Vector3 _end)
        {
            scleStart = _start;
            scleEnd   = _end;
        }
        public void SetAlpha(float _start, float _end)
        {
            alphaStart = _start;
            alphaEnd   = _end;
        }
        public void SetTime(float _time)
        {
            funcTime  = _time;
        }
        public void SetLoop(bool _loop, bool _reverse)
        {
            loop    = _loop;
            reverse = _reverse;
        }
        public void SetEasing(EasingLerps.EasingLerpsType _lerps, EasingLerps.EasingInOutType _in_out)
        {
            easingLerpsType = _lerps;
            easingInOutType = _in_out;
        }
    };
    /// <summary>
    /// Type currently set. StartAnimation ignores a request for the same type, and only SetDisable
    /// puts this back to NONE.
    /// </summary>
    private eUIAnimation       m_SetAnimation     = eUIAnimation.NONE;
    private EasingLerpVector2  m_EasingLerpMove   = new EasingLerpVector2();
    private EasingLerpFloat    m_EasingLerpAlpha  = new EasingLerpFloat();
    private EasingLerpVector3  m_EasingLerpScale  = new EasingLerpVector3();

    /// <summary>
    /// Set by SetIdleAnimation. When a non-looping animation finishes, Update starts
    /// m_SetIdleAnimation instead of stopping and running the callback.
    /// </summary>
    private bool               m_ToIdle           = false;
    private eUIAnimation       m_SetIdleAnimation = eUIAnimation.NONE;

    [SerializeField]
    private RectTransform   m_RectTransform = null;
    [SerializeField]
    private CanvasGroup     m_CanvasGroup = null;
    [SerializeField]
    private Canvas          m_Canvas = null;
    [SerializeField]
    private Vector2         m_InitPosition = new Vector2();

    private Action          m_Callback = null;

    /// <summary>
    /// Fills m_SetupParam for a preset. _timeParam scales the duration, _moveParam the offset
    /// distance and _scleParam the start or end scale factor. Types not listed keep the defaults,
    /// which change nothing visible over 0.2 seconds.
    /// </summary>
    private void _SetParam(eUIAnimation _Type, float _timeParam = 1.0f, float _moveParam = 1.0f, float _scleParam = 1.0f)
    {
        m_SetupParam.Initialize();
        switch(_Type)
        {
        case eUIAnimation.MOVE_LEFT_IN:
        case eUIAnimation.MOVE_LEFT_OUT:
        case eUIAnimation.MOVE_RIGHT_IN:
        case eUIAnimation.MOVE_RIGHT_OUT:
        case eUIAnimation.MOVE_UP_IN:
        case eUIAnimation.MOVE_UP_OUT:
        case eUIAnimation.MOVE_DOWN_IN:
        case eUIAnimation.MOVE_DOWN_OUT:
        {
            // IN types start offset and end at rest; OUT types do the opposite. For example,
            // MOVE_LEFT_IN with _moveParam 2 starts at m_InitPosition + (-32, 0) and ends at
            // m_InitPosition.
            if(_Type == eUIAnimation.MOVE_LEFT_IN)
            {
                m_SetupParam.SetMove(new Vector2(-16.0f * _moveParam, 0.0f), Vector2.zero);
            }
            if(_Type == eUIAnimation.MOVE_LEFT_OUT)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(-16.0f * _moveParam, 0.0f));
            }
            if(_Type == eUIAnimation.MOVE_RIGHT_IN)
            {
                m_SetupParam.SetMove(new Vector2(16.0f * _moveParam, 0.0f), Vector2.zero);
            }
            if(_Type == eUIAnimation.MOVE_RIGHT_OUT)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(16.0f * _moveParam, 0.0f));
            }
            if(_Type == eUIAnimation.MOVE_UP_IN)
            {
                m_SetupParam.SetMove(new Vector2(0.0f, 16.0f * _moveParam), Vector2.zero);
            }
            if(_Type == eUIAnimation.MOVE_UP_OUT)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(0.0f, 16.0f * _moveParam));
            }
            if(_Type == eUIAnimation.MOVE_DOWN_IN)
            {
                m_SetupParam.SetMove(new Vector2(0.0f, -16.0f * _moveParam), Vector2.zero);
            }
            if(_Type == eUIAnimation.MOVE_DOWN_OUT)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(0.0f, -16.0f * _moveParam));
            }
            switch(_Type)
            {
            case eUIAnimation.MOVE_LEFT_IN:
            case eUIAnimation.MOVE_RIGHT_IN:
            case eUIAnimation.MOVE_UP_IN:
            case eUIAnimation.MOVE_DOWN_IN:
            {
                m_SetupParam.SetAlpha(0.0f, 1.0f);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseOut);
            }
            break;
            }
            switch(_Type)
            {
            case eUIAnimation.MOVE_LEFT_OUT:
            case eUIAnimation.MOVE_RIGHT_OUT:
            case eUIAnimation.MOVE_UP_OUT:
            case eUIAnimation.MOVE_DOWN_OUT:
            {
                m_SetupParam.SetAlpha(1.0f, 0.0f);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseInOut);
            }
            break;
            }
            // Duration of every directional move is 0.2 s times _timeParam, so a _timeParam of 1.5
            // gives 0.3 s.
            m_SetupParam.SetTime(0.2f * _timeParam);
        }
        break;
        case eUIAnimation.SCALE_IN:
        case eUIAnimation.SCALE_OUT:
        case eUIAnimation.SCALE_OUT_UP:
        {
            if(_Type == eUIAnimation.SCALE_IN)
            {
                m_SetupParam.SetAlpha(0.0f, 1.0f);
                // _scleParam multiplies the base factor: with _scleParam 1, SCALE_IN starts at
                // 0.8; with 0.5 it starts at 0.4.
                m_SetupParam.SetScale(Vector3.one * (0.8f * _scleParam), Vector3.one);
                m_SetupParam.SetTime(0.2f * _timeParam);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
            }
            if(_Type == eUIAnimation.SCALE_OUT)
            {
                m_SetupParam.SetAlpha(1.0f, 0.0f);
                m_SetupParam.SetScale(Vector3.one, Vector3.one * (0.7f * _scleParam));
                m_SetupParam.SetTime(0.2f * _timeParam);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseIn);
            }
            if(_Type == eUIAnimation.SCALE_OUT_UP)
            {
                m_SetupParam.SetAlpha(1.0f, 0.0f);
                m_SetupParam.SetScale(Vector3.one, Vector3.one * (1.05f * _scleParam));
                m_SetupParam.SetTime(0.2f * _timeParam);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseIn);
            }
        }
        break;
        case eUIAnimation.ALPHA_IN:
        case eUIAnimation.ALPHA_OUT:
        {
            if(_Type == eUIAnimation.ALPHA_IN)
            {
                m_SetupParam.SetAlpha(0.0f, 1.0f);
                m_SetupParam.SetTime(0.2f * _timeParam);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseOut);
            }
            if(_Type == eUIAnimation.ALPHA_OUT)
            {
                m_SetupParam.SetAlpha(1.0f, 0.0f);
                m_SetupParam.SetTime(0.2f * _timeParam);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseIn);
            }
        }
        break;
        case eUIAnimation.MOVE_DOWN:
        case eUIAnimation.MOVE_UP:
        {
            // MOVE_DOWN goes from rest to 16 units below. MOVE_UP starts at that same lowered spot
            // and returns to rest.
            if(_Type == eUIAnimation.MOVE_DOWN)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(0.0f, -16.0f * _moveParam));
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseOut);
            }
            if(_Type == eUIAnimation.MOVE_UP)
            {
                m_SetupParam.SetMove(new Vector2(0.0f, -16.0f * _moveParam), Vector2.zero);
                m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Sine, EasingLerps.EasingInOutType.EaseIn);
            }
            m_SetupParam.SetTime(0.2f * _timeParam);
        }
        break;
        case eUIAnimation.MOVE_LEFT_REV:
        case eUIAnimation.MOVE_RIGHT_REV:
        {
            if(_Type == eUIAnimation.MOVE_LEFT_REV)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(-8.0f * _moveParam, 0.0f));
            }
            if(_Type == eUIAnimation.MOVE_RIGHT_REV)
            {
                m_SetupParam.SetMove(Vector2.zero, new Vector2(8.0f * _moveParam, 0.0f));
            }
            // Looping with reverse makes these sway: 1 s out to the 8-unit offset, 1 s back,
            // repeated until stopped.
            m_SetupParam.SetTime(1.0f * _timeParam);
            m_SetupParam.SetLoop(true, true);
            m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Quad, EasingLerps.EasingInOutType.EaseInOut);
        }
        break;
        case eUIAnimation.FUNC_WINDOW_IN:
        {
            // Slides in from 372 units to the right while fading in, over 0.1 s.
            m_SetupParam.SetMove(new Vector2(372.0f * _moveParam, 0.0f), Vector2.zero);
            m_SetupParam.SetAlpha(0.0f, 1.0f);
            m_SetupParam.SetTime(0.1f * _timeParam);
            m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Quad, EasingLerps.EasingInOutType.EaseIn);
        }
        break;
        case eUIAnimation.ARROR_IDLE:
        {
            // Loops a 10-unit leftward nudge and back, one third of a second each way.
            m_SetupParam.SetTime(0.3333333f * _timeParam);
            m_SetupParam.SetLoop(true, true);
            m_SetupParam.SetMove(Vector2.zero, new Vector2(-10.0f * _moveParam, 0.0f));
            m_SetupParam.SetEasing(EasingLerps.EasingLerpsType.Quad, EasingLerps.EasingInOutType.EaseInOut);
        }
        break;
        default:
            break;
    }

    }

    /// <summary>
    /// Hides the element at once and drops any pending callback without calling it. Resetting
    /// m_SetAnimation to NONE lets the next StartAnimation of the same type play again.
    /// </summary>
    public void SetDisable()
    {
        if(m_CanvasGroup != null)
        {
            m_CanvasGroup.alpha = 0.0f;
        }

        if(m_Canvas != null)
        {
            if(m_Canvas.enabled == true)
            {
                m_Canvas.enabled = false;
            }
        }
        m_Time               = 0.0f;
        m_Func               = eFunc.NONE;
        m_SetAnimation       = eUIAnimation.NONE;
        m_Callback    = null;

        return;
    }

    public float GetAlpha()
    {
        // Unity's overloaded == treats a destroyed component as null, so a call on a destroyed
        // instance returns 0 here.
        if(this == null)
        {
            return 0.0f;
        }
        if(m_CanvasGroup == null)
        {
            return 0.0f;
        }
        return m_CanvasGroup.alpha;
    }

    public void SetAlpha(float alpha)
    {
        if(this == null)
        {
            return;
        }
        if(m_CanvasGroup == null)
        {
            return;
        }
        m_CanvasGroup.alpha = alpha;
        // The Canvas follows the alpha: exactly 0 disables it, and any other value enables it.
        if(m_CanvasGroup.alpha == 0.0f)
        {
            if(m_Canvas != null)
            {
                if(m_Canvas.enabled == true)
                {
                    m_Canvas.enabled = false;
                }
            }
        }
        if(m_CanvasGroup.alpha != 0.0f)
        {
            if(m_Canvas != null)
            {
                if(m_Canvas.enabled != true)
                {
                    m_Canvas.enabled = true;
                }
            }
        }
    }
    public bool IsAnimation()
    {
        if(this == null)
        {
            return false;
        }
        if(this.gameObject == null)
        {
            return false;
        }
        // Update does not run on an inactive object, so an animation halted by deactivation
        // reports false even though m_Func is not NONE.
        if(this.gameObject.activeInHierarchy == false)
        {
            return false;
        }

        if(m_Func == eFunc.NONE)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Call before StartAnimation. The callback fires once when a non-looping animation ends
    /// without an idle follow-up, or when Skip is called.
    /// </summary>
    public void SetCallback(Action callback)
    {
        m_Callback = callback;
    }
    public void SetTimeScaleEnable(bool _timescaleEnable)
    {
        m_TimescaleEnable = _timescaleEnable;
    }
    /// <summary>
    /// Returns this for chaining. A request for the type already in m_SetAnimation returns at once
    /// without restarting, even if that animation has finished or was skipped. It clears any idle
    /// follow-up, so call SetIdleAnimation after this.
    /// </summary>
    public UIAnimation StartAnimation(eUIAnimation _Type, float _timeParam = 1.0f, float _moveParam = 1.0f, float _scleParam = 1.0f)
    {
        if(m_SetAnimation == _Type)
        {
            return this;
        }
        m_ToIdle    = false;
        m_SetAnimation = _Type;
        _SetParam(_Type, _timeParam, _moveParam, _scleParam);
        m_Time = 0.0f;
        // The lerp helpers are rebuilt from the new settings before the first Update, so a restart
        // begins from the new start values.
        m_EasingLerpMove.SetParam(m_SetupParam.moveStart, m_SetupParam.moveEnd, m_SetupParam.funcTime, m_SetupParam.easingLerpsType, m_SetupParam.easingInOutType);
        m_EasingLerpAlpha.SetParam(m_SetupParam.alphaStart, m_SetupParam.alphaEnd, m_SetupParam.funcTime, m_SetupParam.easingLerpsType, m_SetupParam.easingInOutType);
        m_EasingLerpScale.SetParam(m_SetupParam.scleStart, m_SetupParam.scleEnd, m_SetupParam.funcTime, m_SetupParam.easingLerpsType, m_SetupParam.easingInOutType);
        // Snaps to the start pose now, so the START frame already shows it.
        if(m_CanvasGroup != null)
        {
            m_CanvasGroup.alpha = m_SetupParam.alphaStart;
        }

        if(m_Canvas != null)
        {
            if(m_Canvas.enabled == false)
            {
                m_Canvas.enabled = true;
            }
        }

        // m_RectTransform is read without a null check, so it has to be assigned in the inspector
        // before any animation starts.
        m_RectTransform.localScale = m_SetupParam.scleStart;
        m_RectTransform.anchoredPosition = m_InitPosition + m_SetupParam.moveStart;

        m_Func = eFunc.START;

        return this;
    }
    /// <summary>
    /// Jumps to the end pose and stops. Loops stop too, no idle follow-up starts, and the pending
    /// callback runs last so it can start another animation.
    /// </summary>
    public void Skip()
    {
        m_ToIdle   = false;
        m_Time = 0.0f;
        m_Func = eFunc.NONE;
        if(m_SetAnimation == eUIAnimation.NONE)
        {
            return;
        }
        if(m_CanvasGroup != null)
        {
            m_CanvasGroup.alpha = m_SetupParam.alphaEnd;
        }
        m_RectTransform.localScale = m_SetupParam.scleEnd;
        m_RectTransform.anchoredPosition = m_InitPosition + m_SetupParam.moveEnd;

        if(m_SetupParam.alphaEnd == 0.0f)
        {
            if(m_Canvas != null)
            {
                if(m_Canvas.enabled == true)
                {
                    m_Canvas.enabled = false;
                }
            }
        }

        Action callback = m_Callback;
        m_Callback = null;
        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Must be called after StartAnimation, which clears m_ToIdle. The idle type starts with
    /// default parameters.
    /// </summary>
    public void SetIdleAnimation(eUIAnimation _Type)
    {
        m_ToIdle           = true;
        m_SetIdleAnimation = _Type;
    }

    public eUIAnimation GetAnimationType()
    {
        return m_SetAnimation;
    }
    private enum eFunc : int
    {
        NONE = 0,
        START,
        ACTIVE,
        REVERSE,
    }
    private void Update() 
    {
        if(m_Func == eFunc.NONE)
        {
            return;
        }
        else if(m_Func == eFunc.START)
        {
            // The START frame only switches to ACTIVE without advancing time, so the start pose
            // stays on screen for one frame.
            m_Func = eFunc.ACTIVE;
        }
        else
        {
            if(m_Time < 1.0f)
            {
                if(m_TimescaleEnable == true)
                {
                    // Each frame adds deltaTime divided by the duration. With funcTime 0.2 and
                    // deltaTime 0.05, progress rises 0.25 a frame and the pass ends after four
                    // frames. A funcTime of 0 with a positive deltaTime gives an infinite step
                    // that clamps to 1.
                    m_Time = Mathf.Clamp(m_Time + (Time.deltaTime / m_SetupParam.funcTime), 0.0f, 1.0f);
                }
                if(m_TimescaleEnable == false)
                {
                    m_Time = Mathf.Clamp(m_Time + (Time.unscaledDeltaTime / m_SetupParam.funcTime), 0.0f, 1.0f);
                }

                if(m_EasingLerpMove.IsSetParam() == true && m_EasingLerpMove.IsAnimation() == true)
                {
                    // The reverse flag is passed to each helper so the backward pass runs from end
                    // to start.
                    m_RectTransform.anchoredPosition = m_InitPosition + m_EasingLerpMove.Lerp(m_TimescaleEnable, m_Func == eFunc.REVERSE);
                }
                if(m_EasingLerpScale.IsSetParam() == true && m_EasingLerpScale.IsAnimation() == true)
                {
                    m_RectTransform.localScale = m_EasingLerpScale.Lerp(m_TimescaleEnable, m_Func == eFunc.REVERSE);
                }
                if(m_EasingLerpAlpha.IsSetParam() == true && m_EasingLerpAlpha.IsAnimation() == true && m_CanvasGroup != null)
                {
                    m_CanvasGroup.alpha = m_EasingLerpAlpha.Lerp(m_TimescaleEnable, m_Func == eFunc.REVERSE);
                }
            }
            else if(m_Time >= 1.0f)
            {
                // With reverse set, reaching 1 in the forward pass switches to REVERSE and
                // restarts time. Reaching 1 in the reverse pass returns to ACTIVE and falls
                // through to the loop check, so a looping reverse animation goes forward, back,
                // then forward again.
                if(m_SetupParam.reverse == true)
                {
                    if(m_Func == eFunc.REVERSE)
                    {
                        m_Func = eFunc.ACTIVE;
                    }
                    else
                    {
                        m_Func = eFunc.REVERSE;
                        m_Time = 0.0f;
                        return;
                    }
                }
                if(m_SetupParam.loop == true)
                {
                    m_Time = 0.0f;
                }
                else
                {
                    if(m_ToIdle == true)
                    {
                        m_ToIdle = false;
                        // m_Callback is left in place, so it fires only when the idle animation
                        // itself ends.
                        StartAnimation(m_SetIdleAnimation);
                    }
                    else
                    {
                        // The callback is cleared before it is called, so it runs at most once per
                        // start.
                        Action callback = m_Callback;
                        m_Callback = null;
   
                        if(m_CanvasGroup.alpha == 0.0f)
                        {
                            if(m_Canvas != null)
                            {
                                if(m_Canvas.enabled == true)
                                {
                                    m_Canvas.enabled = false;
                                }
                            }
                        }
                        // m_Func is cleared before the callback, so a StartAnimation issued from
                        // inside the callback is not overwritten afterwards.
                        m_Func = eFunc.NONE;
                        if(callback != null)
                        {
                            callback();
                        }
                    }
                }
            }
        }

        return;
    }
}
}
