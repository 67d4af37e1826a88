/*
 * Shifts the target's hate by m_ParamA and shows one message. HATE_FIX appears when the target has
 * passive SKILL_563_OTHER_TARGET equipped; otherwise HATE_ADD or HATE_SUB appears by the sign of
 * m_ParamA, and nothing appears when it is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ヘイト調整
public class SkillFunc_296 : SkillFuncBase
{
    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        pTarget.AddHate( m_ParamA );
        if( pTarget.IsPassiveSkillToEquip( SkillLabel.SKILL_563_OTHER_TARGET ) == true )
        {
            pTarget.SetDamageView( StateLabel.MES_HATE_FIX, 0 );
        }
        else
        if( m_ParamA > 0 )
        {
            pTarget.SetDamageView( StateLabel.MES_HATE_ADD, 0 );
        }
        else
        if( m_ParamA < 0 )
        {
            pTarget.SetDamageView( StateLabel.MES_HATE_SUB, 0 );
        }
        yield break;
    }
    //== AI関連 ==
    //AI使用チェック
    public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
    {
        //対象が自分より狙われやすい場合は使用禁止
        if( pTarget.AITankParam > pUse.AITankParam )
        {
            return false;
        }
        //タゲられやすさが低い場合は使用禁止
        if( pTarget.AITankParam == eAIRange.L )
        {
            return false;
        }
        //ヘイト量が一定以上になったら使わせない
        if( pTarget.AIHateParam >= 100 || pTarget.s.Hate >= 999 )
        {
            return false;
        }
        // Reached only when the target is no likelier to be targeted than the user, its
        // AITankParam is not L, AIHateParam is under 100 and s.Hate is under 999.
        return true;
    }
}
