using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_533 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    // VIEW_BACK_HEAL shows only when damage_info[0] has heal_ng and no curable state exists.
	    // BadStateHeal runs in every case, and damage_info must hold at least one entry.
	    if( damage_info[0].heal_ng && GetBadStateNum( m_ParamB, pTarget ) <= 0 )
	    {
		    pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL, 0 );
	    }
	    BadStateHeal( m_ParamB, pTarget );
	    yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
	    //治療する状態異常を持っている
	    if( GetBadStateNum( m_ParamB, pTarget ) > 0 )
	    {
	        return true;
	    }

	    //回復可能な場合は使う
		GameMode pGameModeDB = ExcelDBController.GetData( ( GameModeLabel )( GlobalParam.I.s.GameMode + 1 ) );
	    DamageInfo[] pDamageInfoArray = GetHealSkillDamage( pUse, pTarget, m_SkillDB, pGameModeDB.HealNG );
	    if( pDamageInfoArray[ 0 ].IsDamageZero() )
	    {
	        return false;
	    }
		AIType pTargetAI = ExcelDBController.GetData( pUse.s.aiType );

		//条件を満たした場合にのみ回復
		if( !pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR2 / 100 )
		{
		    return true;
		}
		if( pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR1 / 100 )
		{
		    return true;
		}
		// The heal amount is negated here. With max HP 500, HpNow 300 and damage -150, the missing
		// HP of 200 exceeds 150, so the AI uses the skill.
		if( ( pTarget.GetParam( eCharaParam.HP ) - pTarget.s.HpNow ) > -pDamageInfoArray[ 0 ].damage )
		{
		    return true;
		}
	    return false;
	}

	//状態異常の数 × 10点
	public override int GetBestScore( CharaInfo pUse, CharaInfo pTarget )
	{
		//状態異常の解除に行う
		return GetBadStateNum( m_ParamB, pTarget ) * 10;
	}
}
