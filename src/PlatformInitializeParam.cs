/// <summary>
/// Groups a gamepad-enable delegate with resume and screen-size-change callbacks.
/// </summary>
public struct PlatformInitializeParam
{
	public Platform_GamePadBase.Delegate_IsGamePadEnable IsGamePadEnable;

	public System.Action OnResume;

	public System.Action OnScreenSizeChange;
}
