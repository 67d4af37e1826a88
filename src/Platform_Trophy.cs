/*
 * Static entry point for trophy calls. Get always returns the Steam instance, so Initialize
 * reaches only that one, and the other four platform instances are created with the type but no
 * getter exposes them.
 */
using UnityEngine;

//------------------------------------------------------------------------
/// <summary>
/// トロフィー機能の窓口
/// </summary>
//------------------------------------------------------------------------
public class Platform_Trophy
{
	private static Platform_Trophy_PS4 m_PS4 = new Platform_Trophy_PS4();
	private static Platform_Trophy_PS5 m_PS5 = new Platform_Trophy_PS5();
	private static Platform_Trophy_Switch m_Switch = new Platform_Trophy_Switch();
	private static Platform_Trophy_Xbox m_Xbox = new Platform_Trophy_Xbox();
	private static Platform_Trophy_Steam m_Steam = new Platform_Trophy_Steam();

	public static Platform_TrophyBase Get()
	{
		return m_Steam;
	}

	public static void Initialize(PlatformInitializeParam init_param)
	{
		Get().Initialize(init_param);
	}
}
