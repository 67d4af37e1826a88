using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief 3Dアニメ向きファイル
//--------------------------------------------------------------------------
public enum CHARA_DIRECT
{
	/// <summary>
	/// Values run u 0, l 1, d 2, r 3, with no NONE or count member.
	/// </summary>
	u,	// 向き：上
	l,	// 向き：左
	d,	// 向き：下
	r	// 向き：右
}
