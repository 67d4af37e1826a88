/*
 * Base whose virtual Initialize and UpdateFrame do nothing unless overridden.
 */
using UnityEngine;

// プラットフォーム固有処理（システム）の基底
public class Platform_SystemBase
{
	public virtual void Initialize(PlatformInitializeParam init_param)
	{
	}

	public virtual void UpdateFrame()
	{
	}
}
