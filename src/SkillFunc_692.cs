/*
 * Puts ONE_RES_DW with strength ParamB on the target for a single ONE-type turn, passing null as
 * the user.
 */
using UnityEngine;

//単体バフ成功抵抗値デバフ１ターン：状態変化中のバフ有効３倍
public class SkillFunc_692 : SkillFuncBase
{
	//****************************************************
	// 
	// 該当ターンにターゲットに対して行う効果をセット
	// 
	// 引数：pTarget  使用対象のキャラクター情報クラス
	//
	//****************************************************
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamB, eTurnType.ONE, 1, null, true);
	}
}
