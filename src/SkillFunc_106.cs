/*
 * Holds the battle behaviour of a range of skills, each a SkillFuncBase subclass that overrides a
 * few hooks. AddDamageTest fills the preview with the chance an effect lands. SetSkillParam is a
 * coroutine that applies the effect and waits for its animation. GetAIUseCheck and GetBestScore
 * let the AI decide whether to cast. Debuff skills compute their chance with DF.GetDeBuffRegist in
 * both the preview and the apply step, so the shown chance matches the roll. Trap skills target a
 * map tile instead: UseCheck and TargetCheck gate the cast, then SetSkillParam registers the trap
 * with the battle. Heal skills only report a blocked heal here; the heal amount arrives in
 * damage_info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Two debuffs, hit down and wind resistance down, each rolled separately with the same chance.
/// </summary>
public class SkillFunc_106 : SkillFuncBase
{    //!< 低確率で、対象のバッドステータスを付与
    /// <summary>
    /// Both labels get the same chance, because SetSkillParam rolls both with this same m_ParamA
    /// and REGI_SPIRIT input.
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.DEB_HIT_P_DW, par);
        pDamageText.SetAddParam(StateLabel.DEB_RES_WIND_DW, par);
    }

    /// <summary>
    /// Unlike the other debuffs in this file, hit_flag is ignored. Instead, a target whose
    /// REGI_SPIRIT is 200 or more shows VIEW_BACK_DEBUFF and the coroutine ends before any roll.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF);
            yield break;
        }
        // Cleared here and set by each roll that lands, so the check at the end can tell whether
        // anything took effect.
        pTarget.SkillViewFlag = false;

        //低確率で、対象のバッドステータスを付与

        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamA, eCharaParam.REGI_SPIRIT);//新レジスト

        // The two blocks roll StateCheck independently, so the target can end up with neither
        // debuff, one of them, or both.
        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            pTarget.SkillViewFlag = true;
            // m_ParamB is the hit-down amount; it lasts 4 turns with pUse as its source.
            pTarget.SetStateParam(StateLabel.DEB_HIT_P_DW, m_ParamB, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_HIT, eEffecPos.BASE);
            // The 0.4 second wait lets this effect play before the second roll starts its own.
            yield return WaitTime(0.4f);
        }

        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            pTarget.SkillViewFlag = true;
            // m_ParamC is the wind-resistance-down amount, separate from the hit-down amount.
            pTarget.SetStateParam(StateLabel.DEB_RES_WIND_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_REGI, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }

        // Reached with the flag still false only when both rolls failed, so the miss view appears
        // once rather than once per debuff.
        if (!pTarget.SkillViewFlag)
        {
            pTarget.SetDamageView(StateLabel.VIEW_MISS);
        }
    }

    /// <summary>
    /// The AI keeps using this while the target lacks either debuff; it returns false only when
    /// both are already on.
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.DEB_HIT_P_DW))
        {
            return true;
        }

        if (!pTarget.IsState(StateLabel.DEB_RES_WIND_DW))
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// A trap skill. Casting is capped by the user's poison-trap count, and the trap is placed on an
/// empty tile whose chip allows traps.
/// </summary>
public class SkillFunc_107 : SkillFuncBase
{   //!< 設置スキル      罠を設置し、敵が踏むと発動
    /// <summary>
    /// Returning true marks this skill as targeting the ground. It pairs with the MapInfo overloads
    /// of TargetCheck and SetSkillParam below.
    /// </summary>
    public override bool GetType_TargetToGround()
    {
        return true;
    }
    /// <summary>
    /// Only PLAYE units may cast it. TrapUse_Poison is compared with m_ParamC as a cap: with
    /// m_ParamC of 3, the check fails once the count reaches 3.
    /// </summary>
    public override bool UseCheck(CharaInfo pUse)
    {
        if(pUse.s.UType != eUType.PLAYE)
        {
            return false;
        }
        if(pUse.s.TrapUse_Poison >= m_ParamC)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A tile passes only when all of these hold: no character stands on it, any map object on it
    /// allows movement, map data exists for its coordinates, and the chip has TrapFlag.
    /// </summary>
    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        if (pTargetMap.GetCharaInfo(true) != null)
        {
            return false;
        }

        // The map object is looked up by the tile's coordinates through the battle, not read from
        // pTargetMap itself.
        MapObjectInfo pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if (pMapObjectInfo != null)
        {
            // If no database record matches the object's label, the object does not block the tile
            // and the checks go on.
            MapObject pMapObject = ExcelDBController.GetData(pMapObjectInfo.label);
            if (pMapObject != null)
            {
                if (pMapObject.MoveOk == false)
                {
                    return false;
                }
            }
        }

        // The MapInfo is fetched again from the battle by coordinates, and it is that copy's chip
        // that is checked.
        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pTargetMap.x, pTargetMap.y);
        if (pMap == null)
        {
            return false;
        }

        if (pMap.pMapChip.TrapFlag == false)
        {
            return false;
        }
        return true;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        // Registers the trap with the skill label, m_ParamA, m_ParamB, the tile coordinates and
        // the user's level. m_ParamC is not passed on; it serves only as the UseCheck cap.
        Scene_Battle_Behaviour.R.battle.SetMapSkillTrap(m_SkillDB.SkillLabel, m_ParamA, m_ParamB, pTargetMap.x, pTargetMap.y, pUse.s.Lv);

        yield break;
    }
}

/// <summary>
/// Same trap flow as SkillFunc_107, but its cap counter is TrapUse_Tiger.
/// </summary>
public class SkillFunc_108 : SkillFuncBase
{   //!< 設置スキル      虎ばさみを仕掛け、敵が踏むと発動対象　HPを大きく(%)減らすダメージ
    public override bool GetType_TargetToGround()
    {
        return true;
    }
    public override bool UseCheck(CharaInfo pUse)
    {
        // Only PLAYE units may cast. It fails once TrapUse_Tiger reaches the m_ParamC cap.
        if (pUse.s.UType != eUType.PLAYE)
        {
            return false;
        }
        if (pUse.s.TrapUse_Tiger >= m_ParamC)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same tile rules as the other traps: empty, passable if an object is present, map data
    /// exists, and TrapFlag is set.
    /// </summary>
    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        if (pTargetMap.GetCharaInfo(true) != null)
        {
            return false;
        }

        MapObjectInfo pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if (pMapObjectInfo != null)
        {
            MapObject pMapObject = ExcelDBController.GetData(pMapObjectInfo.label);
            if (pMapObject != null)
            {
                if (pMapObject.MoveOk == false)
                {
                    return false;
                }
            }
        }

        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pTargetMap.x, pTargetMap.y);
        if (pMap == null)
        {
            return false;
        }

        if (pMap.pMapChip.TrapFlag == false)
        {
            return false;
        }
        return true;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        // Passes the same arguments as the other traps. The skill label passed here is what sets
        // this trap apart.
        Scene_Battle_Behaviour.R.battle.SetMapSkillTrap(m_SkillDB.SkillLabel, m_ParamA, m_ParamB, pTargetMap.x, pTargetMap.y, pUse.s.Lv);
        yield break;
    }
}

/// <summary>
/// Same trap flow again, with TrapUse_Mine as the cap counter.
/// </summary>
public class SkillFunc_109 : SkillFuncBase
{   //!< 設置スキル      地雷を仕掛け、敵が踏むと発動    対象　大ダメージ
    public override bool GetType_TargetToGround()
    {
        return true;
    }
    public override bool UseCheck(CharaInfo pUse)
    {
        // Only PLAYE units may cast. It fails once TrapUse_Mine reaches the m_ParamC cap.
        if (pUse.s.UType != eUType.PLAYE)
        {
            return false;
        }
        if (pUse.s.TrapUse_Mine >= m_ParamC)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same tile rules as the other traps: empty, passable if an object is present, map data
    /// exists, and TrapFlag is set.
    /// </summary>
    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        if (pTargetMap.GetCharaInfo(true) != null)
        {
            return false;
        }

        MapObjectInfo pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        if (pMapObjectInfo != null)
        {
            MapObject pMapObject = ExcelDBController.GetData(pMapObjectInfo.label);
            if (pMapObject != null)
            {
                if (pMapObject.MoveOk == false)
                {
                    return false;
                }
            }
        }

        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pTargetMap.x, pTargetMap.y);
        if (pMap == null)
        {
            return false;
        }

        if (pMap.pMapChip.TrapFlag == false)
        {
            return false;
        }
        return true;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        // Registers the trap with the skill label, m_ParamA, m_ParamB, the coordinates and the
        // user's level.
        Scene_Battle_Behaviour.R.battle.SetMapSkillTrap(m_SkillDB.SkillLabel, m_ParamA, m_ParamB, pTargetMap.x, pTargetMap.y, pUse.s.Lv);
        yield break;
    }
}

/// <summary>
/// One roll that blocks healing on the target.
/// </summary>
public class SkillFunc_110 : SkillFuncBase
{   //!< 回復無効＋      低確率で、対象の回復禁止
    /// <summary>
    /// The chance uses m_ParamB here, whereas SkillFunc_106 uses m_ParamA.
    /// </summary>
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, par);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // When the skill itself missed, there is no roll and no miss view.
        if (hit_flag == false)
        {
            yield break;
        }

        //低確率で、対象の回復禁止

        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト

        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            // The value is 0 because this state carries no amount. It lasts 4 turns with pUse as
            // its source.
            pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }

}

/// <summary>
/// Same code as SkillFunc_110: it shares the preview, the m_ParamB chance and the 4-turn heal
/// block.
/// </summary>
public class SkillFunc_114 : SkillFuncBase
{
    //!< 回復無効＋	敵単体を、ステータスで全回復から回復しても回復０になる状態にする。	
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.DEB_HP_HEAL_NG, par);
    }

    /// <summary>
    /// Stops at once on a missed hit; otherwise it makes one roll for the heal block.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
        {
            yield break;
        }

        //低確率で、対象の回復禁止

        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト

        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            pTarget.SetStateParam(StateLabel.DEB_HP_HEAL_NG, 0, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }

    }

}


/// <summary>
/// On a hit, a roll that strips the target's buffs. The preview shows the removal message with its
/// chance.
/// </summary>
public class SkillFunc_115 : SkillFuncBase
{
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.MES_BUFF_REMOVE, par);
    }

    /// <summary>
    /// The removal message and effect appear only when the roll succeeds and at least one buff was
    /// actually removed.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
        {
            yield break;
        }

        // The chance uses m_ParamB and REGI_SPIRIT, the same inputs as the preview.
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト

        //低確率で、対象の全バフを消す
        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            //すでになければ何もしない
            if (pTarget.RemoveBuffStateAll(pUse.s.UType != pTarget.s.UType))
            {
                //消えたときのメッセージ
                pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE);

                // Effect and wait happen only inside the removal branch, so a target with nothing
                // to remove gets no animation delay.
                pTarget.EffectPlay(DF.DEB_EFFECT_ETC, eEffecPos.BASE);
                yield return WaitTime(0.4f);
            }
        }
    }

}

/// <summary>
/// All-stat down by m_ParamC for 4 turns, with the chance from m_ParamB.
/// </summary>
public class SkillFunc_116 : SkillFuncBase
{   //!< オールデバフ    各デバフと同じ計算式で抵抗判定
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.DEB_ALL_P_DW, par);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
        {
            yield break;
        }

        //全ステータスダウンを付与

        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        // One roll. On success the state is set and the all-debuff effect plays.
        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            pTarget.SetStateParam(StateLabel.DEB_ALL_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_ALL, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}

/// <summary>
/// Magic-defense down by m_ParamC for 4 turns, with the chance from m_ParamB.
/// </summary>
public class SkillFunc_117 : SkillFuncBase
{	/*!< デバフ    */
    public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
    {
        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        pDamageText.SetAddParam(StateLabel.DEB_MDF_P_DW, par);
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (hit_flag == false)
        {
            yield break;
        }

        int par = DF.GetDeBuffRegist(pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT);//新レジスト
        // On success the state is set and the magic-defense effect plays, followed by a 0.4 second
        // wait.
        if (StateCheck(pTarget, StateLabel.NONE, par))
        {
            pTarget.SetStateParam(StateLabel.DEB_MDF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse);
            pTarget.EffectPlay(DF.DEB_EFFECT_MDF, eEffecPos.BASE);
            yield return WaitTime(0.4f);
        }
    }
}



/// <summary>
/// A heal skill. The AI check previews the heal; SetSkillParam only shows a view when the heal was
/// blocked.
/// </summary>
public class SkillFunc_118 : SkillFuncBase
{
    //!< おまじないスキル	スキルポイント使用して術者の魔法でまじない	ＨＰ回復  使用ターン毎別抽選

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The stored GameMode is offset by one to form the GameModeLabel key; the loaded mode
        // supplies HealNG for the preview.
        GameMode gm = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

        // Only element 0 is read. Heals appear as negative damage, which is why the last check
        // negates it.
        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, gm.HealNG);
        //回復禁止
        if (damage_info[0].IsDamageZero())
        {
            return false;
        }

        // HealBonus is indexed by the caster's state: index 1 when pUse is dying, index 0
        // otherwise.
        AIType at = ExcelDBController.GetData(pUse.s.aiType);
        //AIが癒やし優先で、少しでもHPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == false && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100)
        {
            return true;
        }
        //AIが癒やし優先で、結構HPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == true && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100)
        {
            return true;
        }
        //最大HP-今のHP＞回復量ならば
        if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_info[0].damage)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The heal itself is not applied here. This only shows VIEW_BACK_HEAL when heal_ng is set in
    /// the first entry.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (damage_info[0].heal_ng)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL);
        }
        yield break;
    }
}

/// <summary>
/// Slow immunity for 4 turns. The AI casts it only while the immunity is absent.
/// </summary>
public class SkillFunc_119 : SkillFuncBase
{   //!< スローを無効状態にする。
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // The value is 0 because an immunity carries no amount.
        pTarget.SetStateParam(StateLabel.BUF_INVALID_SLOW, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_INVALID_SLOW))
        {
            return true;
        }
        return false;
    }

}

/// <summary>
/// Poison immunity for 4 turns with value 0. The AI casts it only while the immunity is absent.
/// </summary>
public class SkillFunc_120 : SkillFuncBase
{   //!< 毒無効状態にする
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_INVALID_POISON, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_INVALID_POISON))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Silence immunity for 4 turns with value 0. The AI casts it only while the immunity is absent.
/// </summary>
public class SkillFunc_121 : SkillFuncBase
{	//!< 封印を無効状態にする。
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_INVALID_SILENCE, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_INVALID_SILENCE))
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Paralysis immunity for 4 turns with value 0. The AI casts it only while the immunity is absent.
/// </summary>
public class SkillFunc_122 : SkillFuncBase
{	//!< 麻痺を無効状態にする。
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_INVALID_PARALYZE, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_INVALID_PARALYZE))
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Death immunity for 4 turns with value 0. The AI casts it only while the immunity is absent.
/// </summary>
public class SkillFunc_123 : SkillFuncBase
{	//!< 瀕死を無効状態にする。
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_INVALID_DEATH, 0, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_INVALID_DEATH))
        {
            return true;
        }
        return false;
    }
}



/// <summary>
/// Physical reflection set to m_ParamA and magic reflection set to m_ParamB, both for 4 turns. The
/// AI casts it while either one is missing.
/// </summary>
public class SkillFunc_124 : SkillFuncBase
{	//!< リフレクター	スキルと魔法を反射する状態

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_REF_PYH, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_REF_MAG, m_ParamB, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_REF_PYH))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_REF_MAG))
        {
            return true;
        }
        return false;
    }
}


/// <summary>
/// Three buffs with amounts from m_ParamA, m_ParamB and m_ParamC. The AI casts it while any one of
/// them is missing.
/// </summary>
public class SkillFunc_125 : SkillFuncBase
{	//!< ちから賢さすばやさﾊﾟｰﾌｪｸﾄHP回復アップ

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_HP_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamC, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_ALL_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_HP_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL))
        {
            return true;
        }
        return false;
    }
}


public class SkillFunc_126 : SkillFuncBase
{	//!< ダメージ無効	使用ターンのみマジカルバリア状態になる

    /// <summary>
    /// Unlike the other buffs here, it uses eTurnType.FUNC with a count of 1 and passes no source
    /// character.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_PERFECT_DEF_MAG, m_ParamA, eTurnType.FUNC, 1, null);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_PERFECT_DEF_MAG))
        {
            return true;
        }
        return false;
    }
}



/// <summary>
/// Cures the bad states selected by m_ParamA, then adds abnormal immunity, parry set to m_ParamC
/// and guard up set to m_ParamD. All three last m_ParamB turns rather than the fixed 4.
/// </summary>
public class SkillFunc_127 : SkillFuncBase
{	//!< バッドステータス回復(2)

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        {
            BadStateHeal(m_ParamA, pTarget);

            pTarget.SetStateParam(StateLabel.BUF_INVALID_ABNORMAL, 0, eTurnType.TURN, m_ParamB, pUse);

            pTarget.SetStateParam(StateLabel.BUF_PARRY, m_ParamC, eTurnType.TURN, m_ParamB, pUse);
            pTarget.SetStateParam(StateLabel.BUF_GRD_UP, m_ParamD, eTurnType.TURN, m_ParamB, pUse);
        }

        yield break;
    }
    /// <summary>
    /// True if the target has any bad state selected by m_ParamA, or if abnormal immunity is
    /// missing, so it can be cast on a healthy target too.
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (GetBadStateNum(m_ParamA, pTarget) > 0)
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_INVALID_ABNORMAL))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Scores 10 per curable bad state, so 3 bad states give 30 and a clean target gives 0.
    /// </summary>
    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        return GetBadStateNum(m_ParamA, pTarget) * 10;
    }
}



/// <summary>
/// Only the cure runs; the AI casts it only when at least one bad state selected by m_ParamA is
/// present.
/// </summary>
public class SkillFunc_131 : SkillFuncBase
{	//!< バッドステータス回復＋HP回復	対象のバッドステータスを回復する
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {

        {
            BadStateHeal(m_ParamA, pTarget);
        }

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (GetBadStateNum(m_ParamA, pTarget) > 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Scores 10 per curable bad state.
    /// </summary>
    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        return GetBadStateNum(m_ParamA, pTarget) * 10;
    }
}




/// <summary>
/// Same heal-skill logic as SkillFunc_118: the preview is used for the AI decision, and
/// SetSkillParam only reports a blocked heal.
/// </summary>
public class SkillFunc_132 : SkillFuncBase
{
    //!< HP小回復	常時	ＨＰ回復  使用ターン毎ランダム

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // The mode label is GameMode plus one; HealNG from it feeds the heal preview.
        GameMode gm = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, gm.HealNG);
        //回復禁止
        if (damage_info[0].IsDamageZero())
        {
            return false;
        }

        AIType at = ExcelDBController.GetData(pUse.s.aiType);
        //AIが癒やし優先で、少しでもHPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == false && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100)
        {
            return true;
        }
        //AIが癒やし優先で、結構HPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == true && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100)
        {
            return true;
        }
        //最大HP-今のHP＞回復量ならば
        if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_info[0].damage)
        {
            return true;
        }
        return false;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // Only a blocked heal gets a view here; the healing is not applied in this method.
        if (damage_info[0].heal_ng)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL);
        }
        yield break;
    }

}




/// <summary>
/// Attack and magic-attack up by m_ParamA and m_ParamB for 4 turns. The AI casts it while either
/// buff is missing.
/// </summary>
public class SkillFunc_133 : SkillFuncBase
{	//!< ちから賢さアップ	２体にちから・賢さＵＰ

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MAT_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_ATK_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_MAT_P_UP))
        {
            return true;
        }
        return false;
    }
}




/// <summary>
/// Defense and magic defense up by m_ParamA and m_ParamB for 4 turns. The AI casts it while either
/// buff is missing.
/// </summary>
public class SkillFunc_134 : SkillFuncBase
{	//!< 物理ダメージ防御力＋魔法ダメージ防御力ＵＰ

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_MDF_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_DEF_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_MDF_P_UP))
        {
            return true;
        }
        return false;
    }
}



/// <summary>
/// Hit, avoid and speed up by m_ParamA, m_ParamB and m_ParamC for 4 turns. The AI casts it while
/// any one of them is missing.
/// </summary>
public class SkillFunc_135 : SkillFuncBase
{	//!< すごさ賢さスピード

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 4, pUse);
        pTarget.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamC, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_HIT_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_AVD_P_UP))
        {
            return true;
        }
        if (!pTarget.IsState(StateLabel.BUF_SPD_P_UP))
        {
            return true;
        }
        return false;
    }

}

/// <summary>
/// MP regeneration up by m_ParamA for 4 turns.
/// </summary>
public class SkillFunc_136 : SkillFuncBase
{	//!< ＭＰ自然回復量ＵＰ

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_MPR_UP, m_ParamA, eTurnType.TURN, 4, pUse);
        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // Integer division rounds half of max MP down. With max MP 51 the threshold is 25, so a
        // current MP of 25 already blocks the cast.
        if (pTarget.s.MpNow >= pTarget.GetParam(eCharaParam.MP) / 2)
        {
            //MPが半分以上の時は使わない
            return false;
        }

        if (!pTarget.IsState(StateLabel.BUF_MPR_UP))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Per-turn HP regeneration set to m_ParamA for 4 turns. The AI casts it only while it is absent.
/// </summary>
public class SkillFunc_137 : SkillFuncBase
{	//!< オートリジェネ	ターン経過時にＨＰ回復

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.SetStateParam(StateLabel.BUF_TURN_HP_HEAL, m_ParamA, eTurnType.TURN, 4, pUse);

        yield break;
    }
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (!pTarget.IsState(StateLabel.BUF_TURN_HP_HEAL))
        {
            return true;
        }
        return false;
    }
}

public class SkillFunc_138 : SkillFuncBase
{	//!< 非戦闘スキルP	敵に狙われやすくなる。

    /// <summary>
    /// Adds m_ParamA to the target's hate. The view that follows depends first on the passive
    /// skill, then on the sign of m_ParamA, and a zero amount shows nothing.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        pTarget.AddHate(m_ParamA);

        // The passive skill check comes before the sign check, so a target with
        // SKILL_563_OTHER_TARGET always shows MES_HATE_FIX, whatever m_ParamA is.
        if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_FIX);
        }
        else if (m_ParamA > 0)
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_ADD);
        }
        else if (m_ParamA < 0)
        {
            pTarget.SetDamageView(StateLabel.MES_HATE_SUB);
        }
        yield break;
    }
    /// <summary>
    /// Returns false for a target with the passive skill, a target whose AITankParam is L, or a
    /// target with non-positive AIHateParam or zero Hate; otherwise it returns true.
    /// </summary>
    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
        {//狙われなくなるPを持っている相手には効果がない。
            return false;
        }

        if (pTarget.AITankParam == eAIRange.L)
        {//狙われても頑張るよの相手には効果がない。
            return false;
        }

        //ヘイトがー値に調整していて、もう下がらない。
        if (pTarget.AIHateParam <= 0 || pTarget.s.Hate == 0)
        {
            return false;
        }
        return true;
    }
}



/// <summary>
/// Cures the bad states selected by m_ParamA. The AI casts it only when at least one is present.
/// </summary>
public class SkillFunc_144 : SkillFuncBase
{	//!< バッドステータス回復	対象のバッドステータスを回復する
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        BadStateHeal(m_ParamA, pTarget);

        yield break;
    }

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        if (GetBadStateNum(m_ParamA, pTarget) > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Scores 10 per curable bad state; 2 present give 20.
    /// </summary>
    public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
    {
        return GetBadStateNum(m_ParamA, pTarget) * 10;
    }
}



/// <summary>
/// Same heal-skill logic as SkillFunc_118 and SkillFunc_132.
/// </summary>
public class SkillFunc_145 : SkillFuncBase
{
    //!< HP小回復	敵味方一人のＨＰを少し回復する。

    public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
    {
        // GameMode plus one selects the mode record whose HealNG feeds the preview.
        GameMode gm = ExcelDBController.GetData((GameModeLabel)(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

        DamageInfo[] damage_info = GetHealSkillDamage(pUse, pTarget, m_SkillDB, gm.HealNG);
        //回復禁止
        if (damage_info[0].IsDamageZero())
        {
            return false;
        }

        AIType at = ExcelDBController.GetData(pUse.s.aiType);
        //AIが癒やし優先で、少しでもHPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == false && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR2 / 100)
        {
            return true;
        }
        //AIが癒やし優先で、結構HPが減っていたら
        if (at.HealBonus[pUse.isDying(false) ? 1 : 0] == true && pTarget.s.HpNow < pTarget.GetParam(eCharaParam.HP) * DF.AI_HEAL_PAR1 / 100)
        {
            return true;
        }
        //最大HP-今のHP＞回復量ならば
        if (pTarget.GetParam(eCharaParam.HP) - pTarget.s.HpNow > -damage_info[0].damage)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows VIEW_BACK_HEAL only when the first entry is heal_ng; the heal amount is handled
    /// outside this method.
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (damage_info[0].heal_ng)
        {
            pTarget.SetDamageView(StateLabel.VIEW_BACK_HEAL);
        }
        yield break;
    }
}
