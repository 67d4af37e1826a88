/*
 * Damage ignores attack stats. It is 0 for a null skill, otherwise m_ParamA, or GetRange(m_ParamA,
 * m_ParamB + 1) when use_random is set.
 */
using lorriMex;
using UnityEngine;

public class SkillFunc_544 : SkillFuncBase
{
	//ダメージ量をスキルの値から取る(攻撃力は関係ない)
	public override int GetDamageParam( CharaSkillInfo pCharaSkill, int param_id, bool use_random )
	{
		//取れない場合は0
		if( pCharaSkill == null )
		{
			return 0;
		}

		//乱数から決める
		if( use_random )
		{
			return RandomTableManager.I.GetRange( m_ParamA, m_ParamB + 1 );
		}

		return m_ParamA;
	}
}
