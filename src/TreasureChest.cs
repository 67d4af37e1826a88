/*
 * Defines the result record for one damage entry and a set of small skill subclasses, each
 * overriding only the SkillFuncBase hooks its effect needs. On hit they apply a state, knockback,
 * hate change or debuff through the target's own methods, using parameters cached by SetLv. Some
 * also add AI checks that stop the AI from picking a target that already has the effect or is not
 * worth it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageInfo
{
    /// <summary>
    /// Resets to the empty state that IsDamageNone and IsDamageZero both treat as no damage.
    /// </summary>
    public void Initialize(){ damage = DF.DAMAGE_NONE; targetType = eDamageTarget.NONE; heal_ng = false; }

    public bool IsDamageNone(){ if( targetType == eDamageTarget.NONE ){ return true; } if( damage == DF.DAMAGE_NONE ){ return true; } return false; }
    /// <summary>
    /// Like IsDamageNone, but an exact 0 also counts, so a blocked heal or a fully reduced hit
    /// reads as zero.
    /// </summary>
    public bool IsDamageZero(){ if( targetType == eDamageTarget.NONE ){ return true; } if( damage == DF.DAMAGE_NONE ){ return true; } if( damage == 0 ){ return true; } return false; }
    public void Copy(DamageInfo src){ this.damage = src.damage; this.targetType = src.targetType; this.heal_ng = src.heal_ng; }

    public int         damage;
    public eDamageTarget targetType;
    public bool        heal_ng;
}

#region skill

public class SkillFunc_004 : SkillFuncBase
{
    //OneSkill
    public override void SetOneSkill(CharaInfo pUse){ pUse.SetStateParam(StateLabel.ONE_HIT_P_UP, m_ParamB, eTurnType.ONE, 1); }
}
public class SkillFunc_005 : SkillFuncBase
{
    //OneSkill
    public override void SetOneSkill(CharaInfo pUse){ pUse.SetStateParam(StateLabel.ONE_HIT_P_DW, m_ParamB, eTurnType.ONE, 1); }
}
public class SkillFunc_006 : SkillFuncBase
{
    //OneSkill
    public override void SetOneSkill(CharaInfo pUse){ pUse.SetStateParam(StateLabel.ONE_CRT_UP, m_ParamB, eTurnType.ONE, 1); }
}

public class SkillFunc_008 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Knockback is tried only on a hit, with ParamB as the base chance and a length of 1; 017
        // uses length 2.
        if( !hit_flag ){ yield break; }
        int knockback_len = 1;
        yield return _Knockback_Template(pUse, pTarget, m_ParamB, knockback_len);
    }
}

public class SkillFunc_010 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Hate changes by ParamA even on a miss. The message is the fixed one when the target has
        // passive 563, otherwise it follows the sign, and zero shows none.
        pTarget.AddHate(m_ParamA);
        if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET) ){
            pTarget.SetDamageView(StateLabel.MES_HATE_FIX, 0);
        }else if( m_ParamA > 0 ){
            pTarget.SetDamageView(StateLabel.MES_HATE_ADD, 0);
        }else if( m_ParamA < 0 ){
            pTarget.SetDamageView(StateLabel.MES_HATE_SUB, 0);
        }
        pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP_N, m_ParamB, eTurnType.FUNC, 1);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        //盾を持っていないエネミー＆憎悪値が一定以上だった場合は対象にならない
        if( pTarget.AITankParam == eAIRange.L ){ return false; }
        // The AI skips targets that already hold the defense buff this skill grants or whose hate
        // values are at or above these limits.
        if( pTarget.AIHateParam >= 100 || pTarget.s.Hate >= 999 ){ return false; }
        if( pTarget.IsState(StateLabel.BUF_DEF_P_UP_N) ){ return false; }
        return true;
    }
}

public class SkillFunc_011 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The attack buff uses ParamA with a count of 4 and records the user as the source. The AI
        // check below stops reuse while it lasts.
        pTarget.SetStateParam(StateLabel.BUF_ATK_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if( !pTarget.IsState(StateLabel.BUF_ATK_UP) ){ return true; }
        return false;
    }
}

public class SkillFunc_012 : SkillFuncBase
{
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Builds the heal preview with the current game mode's HealNG setting. A zero result, such
        // as a blocked heal, rules the target out.
        GameMode pGameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));
        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, pGameMode.HealNG);
        if( damage_info[0].IsDamageZero() ){ return false; }

        AIType pAIDB = ExcelDBController.GetData(pUse.s.aiType);
        // HealBonus is indexed 1 when the user is dying, else 0, and picks which HP threshold,
        // AI_HEAL_PAR2 or AI_HEAL_PAR1, must be missed.
        if( !pAIDB.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2/100 ){ return true; } //ヒールボーナスなしで回復指示→少し回復しただけでやめる
        if( pAIDB.HealBonus[pUse.isDying(false) ? 1 : 0] && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1/100 ){ return true; } //ヒールボーナスありで回復指示→十分体力が回復するまで使う

        //回復し尽くすなら回復する
        if( pTarget.GetParam(eCharaParam.HP)-pTarget.s.HpNow > -damage_info[0].damage ){ return true;}

        return false;
    }
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Only shows the reverse-heal message. The heal itself is applied elsewhere.
        if( damage_info[0].heal_ng ){ pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL, 0, false, SystemTextLabel.NONE); }
        yield break;
    }
}

public class SkillFunc_013 : SkillFuncBase
{
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Applies the guard stance with ParamA and a count of 1, hit or miss.
        pTarget.SetStateParam(StateLabel.BUF_GUARD_STANCE, m_ParamA, eTurnType.FUNC, 1);
        yield break;
    }
}

public class SkillFunc_017 : SkillFuncBase
{
    //盾を持っていなくても使用可能
    public override bool GetType_EquipSield(){ return true; }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if( !hit_flag ){ yield break; }
        int knockback_len = 2;
        yield return _Knockback_Template(pUse, pTarget, m_ParamB, knockback_len);
    }
}

public class SkillFunc_018 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        // Computes resistance the same way as the real hit, so the preview and the actual chance
        // use the same number.
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);
        pDamageText.SetAddParam(StateLabel.DEB_ATK_P_DW, regist);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if( !hit_flag ){ yield break; }
        int regist = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);

        // ParamB, after resistance, is the chance to apply ParamC as an attack debuff. On success
        // the effect plays and the coroutine waits 0.4 seconds.
        if( StateCheck(pTarget, StateLabel.NONE, regist) ){
            pTarget.SetStateParam(StateLabel.DEB_ATK_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ATK, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}
#endregion
