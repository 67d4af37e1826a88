/*
 * Revival skill. TargetCheck accepts only a map cell holding a dead character of the user's UType.
 * SetSkillParam revives that character with probability m_ParamA via
 * RandomTableManager.I.CheckRandomPercent, the same value the preview shows.
 * GetType_DamageFuncSkip returns true for every call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
//蘇生
public class SkillFunc_312 : SkillFuncBase
{
    //ダメージ処理をスキップするかどうかを取得
    public override bool GetType_DamageFuncSkip()
    {
        return true;
    }
    //蘇生確率を取得
    public override int GetResurrectionPer( CharaInfo pTarget )
    {
        return m_ParamA;
    }
    //ダメージテスト
    public override void AddDamageTest( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
    {
        pDamageText.SetAddParam( StateLabel.OTH_REVIVE, GetResurrectionPer( pTarget ) );
    }
    //ターゲットチェック
    public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE )
    {
        //死亡状態の人物がマップ上にいたら蘇生可能
        CharaInfo pChara = pTargetMap.GetCharaInfo( true );
        if( pChara == null )
        {
            return false;
        }
        if( pUse.s.UType != pChara.s.UType )
        {
            return false;
        }
        if( pChara.s.BattleFlag != eBattleChara.DEAD )
        {
            return false;
        }
        return true;
    }
    //== 効果 ==
    public override IEnumerator SetSkillParam( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
    {
        if( RandomTableManager.I.CheckRandomPercent( GetResurrectionPer( pTarget ) ) == true )
        {
            // On success the status is reset and the character goes back on the map. HpNow is
            // zeroed before AddHP, so the restored HP rests only on the damage value and not on
            // any HP left from before.
            pTarget.ResetStatus( false );
            pTarget.s.BattleFlag = eBattleChara.MAP;
            pTarget.SetDamageView( StateLabel.VIEW_HP_HEAL, damage_info[0].damage );
            //HPを０以上に
            pTarget.s.HpNow = 0;
            pTarget.AddHP( -damage_info[0].damage );
            //ヘイト計算	
            pUse.TmpHateAdd += Mathf.Abs( damage_info[0].damage );
            pTarget.SetStatusIcon();
        }
        else
        {
            // A failed roll leaves the target dead and shows VIEW_MISS.
            pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
        }
        yield break;
    }
}
