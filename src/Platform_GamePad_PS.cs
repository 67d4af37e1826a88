using	lorriMex;
using	UnityEngine;

#if UNITY_PS4
using	UnityEngine.PS4;
using	UnityEngine.PS4.Controller;
#endif //UNITY_PS4


public class Platform_GamePad_PS : Platform_GamePadBase
{
	public override void Initialize( PlatformInitializeParam init_param )
	{
		BaseInitialize( init_param.IsGamePadEnable );
	}

	public override rPad_AB_ASSIGN GetABAssign()
	{
		
		return rPad_AB_ASSIGN.OK;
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
