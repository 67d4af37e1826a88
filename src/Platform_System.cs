/*
 * Static entry point for system-level platform calls. Get always returns the Steam instance, so
 * Initialize and UpdateFrame reach only that one; the PS4, PS5 and Switch instances come only
 * through their own getters and are not initialized here.
 */
using UnityEngine;

// プラットフォーム固有処理（システム）の窓口
public class Platform_System
{
	private static Platform_System_PS4 m_PS4 = new Platform_System_PS4();
	private static Platform_System_PS5 m_PS5 = new Platform_System_PS5();
	private static Platform_System_Switch m_Switch = new Platform_System_Switch();
	private static Platform_System_Xbox m_Xbox = new Platform_System_Xbox();
	private static Platform_System_Steam m_Steam = new Platform_System_Steam();

	public static Platform_SystemBase Get()
	{
		return m_Steam;
	}

	public static Platform_System_PS4 GetPS4()
	{
		return m_PS4;
	}

	public static Platform_System_PS5 GetPS5()
	{
		return m_PS5;
	}

	public static Platform_System_Switch GetSwitch()
	{
		return m_Switch;
	}

	public static void Initialize(PlatformInitializeParam init_param)
	{
		Get().Initialize(init_param);
	}

	public static void UpdateFrame()
	{
		Get().UpdateFrame();
	}
}
