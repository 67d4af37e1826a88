/*
 * Overrides Initialize with an empty body and keeps the base UpdateFrame.
 */
using UnityEngine;

public class Platform_System_PS4 : Platform_SystemBase
{
    public override void Initialize(PlatformInitializeParam init_param)
    {
    }
}
