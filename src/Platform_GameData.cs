/// <summary>
/// Static holder of one data object per platform. Get returns the Steam instance unconditionally,
/// so language, version, key icon and volume calls follow the Steam rules on every platform.
/// </summary>
public class Platform_GameData
{
    private static Platform_GameData_PS4 m_PS4 = new Platform_GameData_PS4();
    private static Platform_GameData_PS5 m_PS5 = new Platform_GameData_PS5();
    private static Platform_GameData_Switch m_Switch = new Platform_GameData_Switch();
    private static Platform_GameData_Xbox m_Xbox = new Platform_GameData_Xbox();
    private static Platform_GameData_Steam m_Steam = new Platform_GameData_Steam();

    public static Platform_GameDataBase Get()
    {
        // コンソール分けしてもsteamと同じ
        return m_Steam;
    }
}
