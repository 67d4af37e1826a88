using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief Chara3Dユーティリティ
//--------------------------------------------------------------------------
//------------------
//! Chara3Dユーティリティ
//! 　
//! 　装備のアタッチポイントの設定
//------------------
public enum Chara3D_AttachPoint
{
	attach_L =0,		//左手
	attach_R,			//右手
	attach_L_Arrow,		//左矢
	attach_R_Arrow,		//右矢
	root_2,
	face,				//顔
	jaw,				//顎
	attach_L_Double,	//2刀

	/// <summary>
	/// MAX is 8, the count of the points above it. New points belong before it.
	/// </summary>
	MAX,		//メンバの個数
}

public enum Chara3D_ObjectType
{
	Main = 0,		// メイン
	Sub,			// サブ
	Arrow,			// 矢
	Main2,			// メイン２
	/// <summary>
	/// MAX is 4, the count of the types above it.
	/// </summary>
	MAX,			// メンバ数
};
