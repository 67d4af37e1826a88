/// <summary>
/// Static front for pad input: every method forwards to Get, which returns the m_Steam PC-pad
/// instance unconditionally. Initialize must run first so that instance gets its enable callback
/// and repeat delays. UpdateFrame must then run once per frame so the state read through Get stays
/// current.
/// </summary>
public class Platform_GamePad
{
    private static Platform_GamePad_Keyboard m_Key = new Platform_GamePad_Keyboard();
    private static Platform_GamePad_PS m_PS = new Platform_GamePad_PS();
    private static Platform_GamePad_Switch m_Switch = new Platform_GamePad_Switch();
    private static Platform_GamePad_Xbox m_Xbox = new Platform_GamePad_Xbox();
    // XboxもPCも一緒だが分けることがありそうなので分ける
    private static Platform_GamePad_PC m_Xbox_PC = new Platform_GamePad_PC();
    /// <summary>
    /// This is its own instance, though of the same type as m_Xbox_PC, so the two do not share
    /// press arrays or repeat timers.
    /// </summary>
    private static Platform_GamePad_PC m_Steam = new Platform_GamePad_PC();

    public static Platform_GamePadBase Get()
    {
        // コンソール分けしてもsteamと同じ
        return m_Steam;
    }

    public static void Initialize(PlatformInitializeParam init_param)
    {
        Get().Initialize(init_param);
    }

    public static rPad_AB_ASSIGN GetABAssign()
    {
        return Get().GetABAssign();
    }

    public static void OnDestroy()
    {
        Get().OnDestroy();
    }

    public static void UpdateFrame()
    {
        Get().UpdateFrame();
    }

    public static void SetVibrationSetting(bool flag)
    {
        Get().SetVibrationSetting(flag);
    }

    public static void UpdateVibration()
    {
        Get().UpdateVibration();
    }

    public static void StopVibration()
    {
        Get().StopVibration();
    }
}
