/*
 * Switch gamepad backend with no input: isConnect reports false, pad data is never filled and
 * vibration calls do nothing.
 */
using UnityEngine;

public class Platform_GamePad_Switch : Platform_GamePadBase
{
    public override bool isConnect()
	{
		return false;
	}

	protected override void UpdatePadData()
	{

	}

	public override void OnDestroy()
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
