/*
 * Keeps per-frame state for 35 pad slots indexed by rPad and derives press, trigger, release and
 * repeat from it. Each UpdateFrame saves the current values as previous and zeroes them, then lets
 * the subclass refill them in UpdatePadData and blanks them while the none flag is set. It then
 * turns the left stick angle into the MU, ML, MR and MD slots and advances the repeat timers.
 * BaseInitialize, called from a subclass Initialize, sets the enable callback and repeat delays.
 * While that callback returns false, the press, trigger, repeat, release and stick queries report
 * no input.
 */
using UnityEngine;

public class Platform_GamePadBase
{
    /// <summary>
    /// Values from the end of the previous frame, compared with m_PadPress for trigger and release.
    /// </summary>
    protected float[] m_PadPrevious = new float[35];
    /// <summary>
    /// Current frame values, where 0 means not pressed. Slots 14, 15, 21 and 22 are treated as
    /// analog axes and hold signed floats.
    /// </summary>
    protected float[] m_PadPress = new float[35];
    /// <summary>
    /// Set to 1 only on frames where that slot's repeat fires; cleared at the start of each repeat
    /// update.
    /// </summary>
    protected int[] m_PadRepeat = new int[35];
    /// <summary>
    /// Stays 0 until a held slot first fires, then becomes 1, so the start delay is used once per
    /// hold and the shorter delay after that.
    /// </summary>
    protected int[] m_PadRepeatFlag = new int[35];
    protected float[] m_PadRepeatTime = new float[35];

    // パッドリピート開始時間
    protected float[] m_RrepeatStartTime = new float[35];

    // パッドリピート毎時間
    protected float[] m_RepeatTime = new float[35];

    /// <summary>
    /// Dead zone for the axis slots in the any-button checks: a drift of 0.05 counts as no input,
    /// while 0.1 counts.
    /// </summary>
    protected float m_StickNoneParam = 0.1f;
    /// <summary>
    /// Set by SetNoneFlag; while it is true, NoneFlagFunc blanks every slot after the subclass has
    /// filled them.
    /// </summary>
    protected bool m_NoneFlag = false;

    private Delegate_IsGamePadEnable m_IsGamePadEnable;

    public delegate bool Delegate_IsGamePadEnable();

    public virtual void Initialize(PlatformInitializeParam init_param)
    {

    }

    protected void BaseInitialize(Delegate_IsGamePadEnable _is_game_pad_enable)
    {
        // Fills every slot from the virtual GetRrepeatStartTime and GetRepeatTime, so a subclass
        // override changes all slots at once. Calling this again undoes per-slot
        // SetRrepeatStartTime and SetRepeatTime changes, and without this call both arrays stay 0.
        m_IsGamePadEnable = _is_game_pad_enable;

        for (int new_index = 0; new_index < 35; new_index++)
        {
            m_RrepeatStartTime[new_index] = GetRrepeatStartTime();
            m_RepeatTime[new_index] = GetRepeatTime();
        }
    }

    public virtual rPad_AB_ASSIGN GetABAssign()
    {
        return rPad_AB_ASSIGN.OK;
    }

    public virtual void OnDestroy()
    {
    }

    public void UpdateFrame()
    {
        // Order matters here. Saving previous values must come before the zeroing, or previous
        // would always be 0 and IsTrigger would be true on every held frame. The none-flag
        // blanking follows the refill so it wipes fresh input, and repeats run last so they see
        // the direction slots.
        PressFlagInit();

        for (int i = 0; i < 35; i++)
        {
            m_PadPress[i] = 0;
        }

        UpdatePadData();

        NoneFlagFunc();

        UpdateLeftStickButtom();
        UpdateRepeatButtom();
    }

    protected virtual void UpdatePadData()
    {
    }

    public virtual bool isConnect()
    {
        return false;
    }

    public virtual float GetRrepeatStartTime()
    {
        return 0.5f;
    }

    public void SetRrepeatStartTime(rPad p_type, float set_time)
    {
        m_RrepeatStartTime[(int)p_type] = set_time;
    }


    public virtual float GetRepeatTime()
    {
        return 0.1f;
    }

    public void SetRepeatTime(rPad p_type, float set_time)
    {
        m_RepeatTime[(int)p_type] = set_time;
    }

    //--------------------------
    // 押されているかどうかをリセットする
    public void PressFlagInit()
    {
        for (int i = 0; i < 35; i++)
        {
            m_PadPrevious[i] = m_PadPress[i];
        }
    }

    //--------------------------
    // いったん全部のボタンを未入力にする（初期化後でも使う）
    public void SetNoneFlag()
    {
        // Input stays blanked on later frames until NoneFlagFunc sees nothing pressed both now and
        // last frame, so a button held when this is called does not register until it is let go.
        for (int i = 0; i < 35; i++)
        {
            m_PadPress[i] = 0;
        }
        m_NoneFlag = true;
    }

    protected void NoneFlagFunc()
    {
        if (m_NoneFlag == true)
        {
            // On the frame the flag clears, the loop below still zeroes the slots, so input comes
            // back one frame later.
            if (IsAnyButtonPush() == false && IsAnyButtonPreviousPush() == false)
            {
                m_NoneFlag = false;
            }

            for (int i = 0; i < 35; i++)
            {
                m_PadPress[i] = 0;
            }
        }
    }

    //--------------------------
    // ボタンが押されているかどうかを取得する
    public bool IsAnyButtonPush()
    {
        // Axis slots count only at a magnitude of at least m_StickNoneParam; any other slot counts
        // when it is nonzero. The enable callback is not consulted here.
        for (int i = 0; i < 35; i++)
        {
            // スティックの軸入力
            if (i == 14 || i == 15 || i == 21 || i == 22)
            {
                if (Mathf.Abs(m_PadPress[i]) >= m_StickNoneParam)
                    return true;
            }
            else
            {
                if (m_PadPress[i] != 0) return true;
            }
        }
        return false;
    }

    //--------------------------
    // ボタンが押されているかどうかを取得する
    public bool IsAnyButtonPreviousPush()
    {
        for (int i = 0; i < 35; i++)
        {
            // スティックの軸入力
            if (i == 14 || i == 15 || i == 21 || i == 22)
            {
                if (Mathf.Abs(m_PadPrevious[i]) >= m_StickNoneParam)
                    return true;
            }
            else
            {
                if (m_PadPrevious[i] != 0) return true;
            }
        }
        return false;
    }

    public bool IsPress(rPad p_type)
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return false;

        if (m_PadPress[(int)p_type] == 0) return false;
        return true;
    }

    public bool IsTrigger(rPad p_type)
    {
        // True only on the first frame of a press: nonzero now and zero last frame.
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return false;

        if (m_PadPress[(int)p_type] == 0) return false;
        if (m_PadPrevious[(int)p_type] != 0) return false;
        return true;
    }

    public bool IsRepeat(rPad p_type)
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return false;

        if (m_PadRepeat[(int)p_type] == 0) return false;
        return true;
    }

    public bool IsRelease(rPad p_type)
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return false;

        if (m_PadPress[(int)p_type] != 0) return false;
        if (m_PadPrevious[(int)p_type] == 0) return false;
        return true;
    }

    public Vector2 GetStickL()
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return Vector2.zero;

        return new Vector2(m_PadPress[(int)rPad.LS_X], m_PadPress[(int)rPad.LS_Y]);
    }

    public Vector2 GetStickR()
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return Vector2.zero;

        return new Vector2(m_PadPress[(int)rPad.RS_X], m_PadPress[(int)rPad.RS_Y]);
    }

    //----------------------------
    // 左スティックの入力を「方向」として捉えるための処理
    protected void UpdateLeftStickButtom()
    {
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) return;

        bool is_up = false;
        bool is_down = false;
        bool is_left = false;
        bool is_right = false;
        bool is_uppers = false;
        bool is_undders = false;
        bool is_lefters = false;
        bool is_righters = false;

        float degree = 0.0f;

        // The gate uses the sum of absolute axis values, not the stick length: (0.3, 0.3) sums to
        // 0.6 and passes, though its length is about 0.42.
        if (Mathf.Abs(m_PadPress[(int)rPad.LS_X]) + Mathf.Abs(m_PadPress[(int)rPad.LS_Y]) >= 0.5f)
        {
            // Atan2 gives -180 to 180 degrees, so adding 180 puts degree in 0 to 360. For example,
            // (0.5, 0.5) gives 45 + 180 = 225, which sets is_down in the first layout and is_left
            // in the second.
            degree = Mathf.Atan2(m_PadPress[(int)rPad.LS_Y], m_PadPress[(int)rPad.LS_X]) * Mathf.Rad2Deg + 180.0f;

            float error = 0.0f;
            // The first layout applies when StaticParam.system is null or the OPTION_CSL_DIRECT
            // option is 0; otherwise each quadrant maps to a different flag.
            if (StaticParam.system == null || StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0)
            {
                is_right = (270.0f + error < degree && degree < 360.0f - error);
                is_up = (0.0f + error < degree && degree < 90.0f - error);
                is_left = (90.0f + error < degree && degree < 180.0f - error);
                is_down = (180.0f + error < degree && degree < 270.0f - error);
            }
            else
            {
                is_down = (270.0f + error < degree && degree < 360.0f - error);
                is_right = (0.0f + error < degree && degree < 90.0f - error);
                is_up = (90.0f + error < degree && degree < 180.0f - error);
                is_left = (180.0f + error < degree && degree < 270.0f - error);
            }
            if (error > 0.0f)
            {
                if (StaticParam.system == null || StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0)
                {
                    is_righters = (360.0f - error < degree || degree < 0.0f + error);
                    is_uppers = (90.0f - error < degree && degree < 90.0f + error);
                    is_lefters = (180.0f - error < degree && degree < 180.0f + error);
                    is_undders = (270.0f - error < degree && degree < 270.0f + error);
                }
                else
                {
                    is_undders = (360.0f - error < degree || degree < 0.0f + error);
                    is_righters = (90.0f - error < degree && degree < 90.0f + error);
                    is_uppers = (180.0f - error < degree && degree < 180.0f + error);
                    is_lefters = (270.0f - error < degree && degree < 270.0f + error);
                }
            }
        }

        // Only the MU, ML, MR and MD slots change here, and only from 0 to 1, so a value
        // UpdatePadData already set is kept. Continuing the example, is_down sets MU and is_left
        // sets MR.
        for (rPad rpad = rPad.L; (int)rpad < 35; rpad++)
        {
            bool check_flag = false;

            if (rpad == rPad.MU)
            {
                check_flag = (is_down || is_undders || is_lefters);
            }
            if (rpad == rPad.ML)
            {
                check_flag = (is_right || is_undders || is_righters);
            }
            if (rpad == rPad.MR)
            {
                check_flag = (is_left || is_uppers || is_lefters);
            }
            if (rpad == rPad.MD)
            {
                check_flag = (is_up || is_uppers || is_righters);
            }

            if (check_flag)
            {
                m_PadPress[(int)rpad] = 1;
            }
        }
    }

    //--------------------------
    protected void UpdateRepeatButtom()
    {
        bool isPadLock = false;
        if (m_IsGamePadEnable != null && m_IsGamePadEnable() == false) isPadLock = true;

        // Unscaled delta time means a changed time scale does not change repeat speed.
        float _deltaTime = Time.unscaledDeltaTime;

        for (int i = 0; i < 35; i++)
        {
            m_PadRepeat[i] = 0;

            // With the default delays, a held slot fires on its first frame (timer 0 minus the
            // delta goes below 0), then about 0.5 s later, then every 0.1 s. Releasing the slot or
            // disabling the pad resets the timer and flag, so the next press fires at once.
            if (m_PadPress[i] != 0 && !isPadLock)
            {
                m_PadRepeatTime[i] -= _deltaTime;
                if (m_PadRepeatTime[i] < 0.0f)
                {
                    if (m_PadRepeatFlag[i] == 0)
                    {
                        m_PadRepeatTime[i] = m_RrepeatStartTime[i];
                        m_PadRepeatFlag[i] = 1;
                    }
                    else
                    {
                        // The timer resets to the full delay, not reduced by the overshoot, so at
                        // a fixed frame rate each interval rounds up to whole frames.
                        m_PadRepeatTime[i] = m_RepeatTime[i];
                    }
                    m_PadRepeat[i] = 1;
                }
            }
            else
            {
                m_PadRepeatTime[i] = 0.0f;
                m_PadRepeatFlag[i] = 0;
            }
        }
    }

    public virtual void SetVibrationSetting(bool flag)
    {
    }

    public virtual void UpdateVibration()
    {

    }
    public virtual void StopVibration()
    {
    }

}
