/*
 * Puts ONE_SLAYER_DOG on the user with value 0 and the ONE turn type.
 */
using UnityEngine;
using lorriMex;


// 異常回復ターン終了時の解除と異常回復中の物理攻撃で解除できるように追加
public class SkillFunc_446 : SkillFuncBase
{


	/// <summary>
	/// 学習能力確認
	/// </summary>
	public override void SetOneSkill( CharaInfo pUse )
	{
		pUse.SetStateParam( StateLabel.ONE_SLAYER_DOG, 0, eTurnType.ONE );
	}


}
