/*
 * Xbox gamepad backend that only forwards the gamepad-enable setting to the base initializer; it
 * reports connected but reads no input and ignores vibration.
 */
using UnityEngine;



public class Platform_GamePad_Xbox : Platform_GamePadBase
{
	public override void Initialize( PlatformInitializeParam init_param )
	{
		BaseInitialize( init_param.IsGamePadEnable );
	}


	public override bool isConnect()
	{
		return true;
	}

	protected override void UpdatePadData()
	{
	}

	public override void SetVibrationSetting( bool flag )
	{
		

	}

	public override void UpdateVibration()
	{
		

	}

	public override void StopVibration()
	{
		
	}
}
