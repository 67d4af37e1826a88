/*
 * Gives the user a spear attack buff of m_ParamB for one ONE-type count, with no source character.
 */
using UnityEngine;

//武器.槍装備
//自分にアタック+（％）バフを付与（1回攻撃終了後に消える）
public class SkillFunc_023 : SkillFuncBase
{
	public override void SetOneSkill( CharaInfo pUse )
	{
		pUse.SetStateParam( StateLabel.ONE_POW_UP_SPEAR , m_ParamB , eTurnType.ONE , 1 , null , true );
	}
}
