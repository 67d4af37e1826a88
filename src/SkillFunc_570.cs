/*
 * Cures the bad states selected by m_ParamC, and the AI may choose it either to cure or to heal HP
 * or MP. GetAIUseCheck returns true at once when a curable state is present. Otherwise it previews
 * a heal with GetHealSkillDamage and tests the first two entries, each against its own resource.
 * GetBestScore is the curable-state count times 10, so two states give 20.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_570 : SkillFuncBase
{
	public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
	    // VIEW_BACK_HEAL shows when damage_info[0] has heal_ng and nothing is curable.
	    // BadStateHeal runs either way.
	    if( damage_info[0].heal_ng && GetBadStateNum( m_ParamC, pTarget ) <= 0)
	    {
		    pTarget.SetDamageView( StateLabel.VIEW_BACK_HEAL, 0 );
	    }
	    BadStateHeal( m_ParamC, pTarget );
	    yield break;
	}

	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		AIType pTargetAI = ExcelDBController.GetData( pUse.s.aiType );

	    //治療する状態異常を持っている
	    if( GetBadStateNum( m_ParamC, pTarget ) > 0 )
	    {
	        return true;
	    }

	    //回復可能な場合は使う
		GameMode pGameModeDB = ExcelDBController.GetData( ( GameModeLabel )( GlobalParam.I.s.GameMode + 1 ) );
	    DamageInfo[] pDamageInfoArray = GetHealSkillDamage( pUse, pTarget, m_SkillDB, pGameModeDB.HealNG );
	    // The preview must have at least two entries. The skill is dropped only when both entries
	    // are zero.
	    if( pDamageInfoArray[ 0 ].IsDamageZero() && pDamageInfoArray[ 1 ].IsDamageZero() )
	    {
	        return false;
	    }

	    // Each nonzero entry is tested by its targetType: HP entries against HpNow and max HP, MP
	    // entries against MpNow and max MP. An MP heal can therefore justify use even when HP is
	    // full.
	    for( int i = 0; i < 2; ++i )
	    {
	        if( !pDamageInfoArray[i].IsDamageZero() )
	        {
	            if( pDamageInfoArray[ i ].targetType == eDamageTarget.HP )
	            {
	                // HealBonus is read at index 1 when the user isDying, otherwise at index 0.
	                // With no bonus the threshold is AI_HEAL_PAR2 percent of max, with a bonus
	                // AI_HEAL_PAR1 percent, using integer division.
	                if( !pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR2 / 100 )
	                {
	                    return true;
	                }
	                if( pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.HpNow < pTarget.GetParam( eCharaParam.HP ) * DF.AI_HEAL_PAR1 / 100 )
	                {
	                    return true;
	                }
	                // The heal amount is negated here. With max 400, HpNow 250 and damage -100,
	                // the missing 150 exceeds 100, so the result is true; at HpNow 350 the missing
	                // 50 is not enough.
	                if( ( pTarget.GetParam( eCharaParam.HP ) - pTarget.s.HpNow ) > -pDamageInfoArray[ i ].damage )
	                {
	                    return true;
	                }
	            }

	            if( pDamageInfoArray[ i ].targetType == eDamageTarget.MP )
	            {
	                if( !pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.MpNow < pTarget.GetParam( eCharaParam.MP ) * DF.AI_HEAL_PAR2 / 100 )
	                {
	                    return true;
	                }
	                if( pTargetAI.HealBonus[ pUse.isDying( false ) ? 1 : 0 ] && pTarget.s.MpNow < pTarget.GetParam( eCharaParam.MP ) * DF.AI_HEAL_PAR1 / 100 )
	                {
	                    return true;
	                }
	                // The same test is applied to MP. An entry whose targetType is neither HP nor
	                // MP never returns true.
	                if( ( pTarget.GetParam( eCharaParam.MP ) - pTarget.s.MpNow ) > -pDamageInfoArray[ i ].damage )
	                {
	                    return true;
	                }
	            }
	        }
	    }

	    return false;
	}

	//状態異常の数 × 10点
	public override int GetBestScore( CharaInfo pUse, CharaInfo pTarget )
	{
		//状態異常の解除に行う
		return GetBadStateNum( m_ParamC, pTarget ) * 10;
	}
}
