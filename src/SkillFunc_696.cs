using UnityEngine;

//瀕死使用時使用不能
public class SkillFunc_696 : SkillFuncBase
{
	//****************************************************
	// 
	// 瀕死状態で使えるもの
	// 
	// 戻り値：true:ＯＫ false:ダメ
	//
	//****************************************************
	public override bool GetType_UserDying() { return(true); }
}
