/*
 * Keeps the resume and screen-size callbacks from the initialize parameters; nothing in this class
 * invokes them.
 */
using System;
using UnityEngine;
using lorriMex;

// プラットフォーム固有処理（システム）
public class Platform_System_Steam : Platform_SystemBase
{
	protected Action m_OnResume;
	protected Action m_OnScreenSizeChange;

	public override void Initialize(PlatformInitializeParam init_param)
	{
		m_OnResume = init_param.OnResume;
		m_OnScreenSizeChange = init_param.OnScreenSizeChange;
	}
}
