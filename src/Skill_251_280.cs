// 「元基」コード
public class SkillFunc_251 : SkillFuncBase
{
	/// <summary>
	/// Applies three states to the target in turn, with no hit roll and no wait. Each lasts 4 turns
	/// of eTurnType.TURN and is given pUse. The values come from m_ParamA, m_ParamB and m_ParamC in
	/// that order.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// 命中上昇、会心上昇、回避ダウン
		pTarget.SetStateParam( StateLabel.BUF_HIT_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_CRT_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
		
		// yield break ends the coroutine at once, so the caller continues with no pause for this
		// skill.
		yield break;
	}
	
	/// <summary>
	/// Returns true as soon as any one of the three states is missing from the target, and false
	/// only when all three are present. The AI therefore keeps picking this skill until every
	/// effect is on.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_HIT_P_UP ) ){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_CRT_UP ) ){ return true; }
		if( !pTarget.IsState( StateLabel.DEB_AVD_P_DW ) ){ return true; }
		
		return false;
	}
}

// 「元基」コード
public class SkillFunc_252 : SkillFuncBase
{
	/// <summary>
	/// Grants two 4-turn states. The move state takes only m_ParamA, while the jump state goes
	/// through an overload that takes both m_ParamB and m_ParamC.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// 移動上昇、ジャンプ上昇
		pTarget.SetStateParam( StateLabel.BUF_MOV_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_JMP_UP, m_ParamB, m_ParamC, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	/// <summary>
	/// True while the target lacks either state, false once both are present.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_MOV_UP ) ){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_JMP_UP ) ){ return true; }
		
		return false;
	}
}

// 「元基」コード
public class SkillFunc_253 : SkillFuncBase
{
	/// <summary>
	/// These three states use eTurnType.FUNC with a count of 1 and the overload with no caster,
	/// unlike the 4-turn TURN buffs elsewhere. The shadow-stance state is set with value 0, so only
	/// the first two read the skill parameters.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// 回避上昇、反撃上昇、影に溶ける
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP_N, m_ParamA, eTurnType.FUNC, 1 );
		pTarget.SetStateParam( StateLabel.BUF_COUNTER_POW, m_ParamB, eTurnType.FUNC, 1 );
		pTarget.SetStateParam( StateLabel.BUF_SHADOW_STANCE, 0, eTurnType.FUNC, 1 );
		
		yield break;
	}
	
	/// <summary>
	/// Same any-missing rule as the other buff skills: true if any of the three FUNC states is
	/// absent.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_AVD_P_UP_N ) ){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_COUNTER_POW ) ){ return true; }
		if( !pTarget.IsState( StateLabel.BUF_SHADOW_STANCE ) ){ return true; }
		
		return false;
	}
}

// 「元基」武芸十八般
public class SkillFunc_254 : SkillFuncBase
{
	/// <summary>
	/// The preview entry for DEB_MPR0 is a fixed 100 instead of a DF-computed chance. This matches
	/// SetSkillParam, which applies that state with no StateCheck roll.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		pDamageText.SetAddParam( StateLabel.DEB_MPR0, 100 );
	}
	
	/// <summary>
	/// Applies two parameter-driven buffs plus DEB_MPR0 at value 0, all for 4 turns. All three are
	/// set whatever hit_flag holds.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// 能力上昇、会心上昇
		pTarget.SetStateParam( StateLabel.BUF_ALL_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.BUF_CRT_UP, m_ParamB, eTurnType.TURN, 4, pUse );
		pTarget.SetStateParam( StateLabel.DEB_MPR0, 0, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
}



// 「元基」
public class SkillFunc_261 : SkillFuncBase
{
	/// <summary>
	/// Receives only the user and puts ONE_MAT_ATK_CHANGE on pUse itself, with value 0,
	/// eTurnType.ONE and a count of 1.
	/// </summary>
	public override void SetOneSkill ( CharaInfo pUse )
	{
		// 魔力増加
		pUse.SetStateParam( StateLabel.ONE_MAT_ATK_CHANGE, 0, eTurnType.ONE, 1 );
	}
}

// 「元基」
public class SkillFunc_262 : SkillFuncBase
{
	/// <summary>
	/// Computes the chance with the same DF.GetMagicBadStateRegist call and arguments as
	/// SetSkillParam, so the preview shows the number the real roll uses.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
	}

	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// SkillViewFlag is reset first so that a value left from an earlier skill cannot suppress
		// the miss display below.
		pTarget.SkillViewFlag = false;
		
		// 遅延付与
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
		// StateCheck rolls against par. On failure nothing is applied, and the coroutine falls
		// straight through to the miss view without waiting.
		if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) )
		{
			// Setting the flag on success is what keeps VIEW_MISS from showing later in this
			// coroutine.
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, pUse );
			// The 0.4 wait happens only when the state lands, giving it time to display before the
			// coroutine ends.
			yield return WaitTime(0.4f);
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	/// <summary>
	/// True only while the target is not already slowed, so the AI does not reapply it.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BAD_SLOW ) ){ return true; }
		
		return false;
	}
}

// 「元基」
public class SkillFunc_263 : SkillFuncBase
{
	/// <summary>
	/// Uses the same DF call as SetSkillParam, so the previewed poison chance equals the rolled
	/// one.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON, par );
	}

	/// <summary>
	/// Same reset, roll, apply and miss sequence as the slow skill, but for poison.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SkillViewFlag = false;
		
		// 毒付与
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		if( StateCheck( pTarget, StateLabel.BAD_POISON, par ) )
		{
			pTarget.SkillViewFlag = true;

			// The poison value is the user's level pUse.s.Lv rather than a skill parameter; a
			// level 30 user applies a value of 30.
			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4, pUse );
			yield return WaitTime(0.4f);
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	/// <summary>
	/// True only while the target is not already poisoned.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BAD_POISON ) ){ return true; }
		
		return false;
	}
}

// 「元基」
public class SkillFunc_264 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn buff from m_ParamA; the AI check below is true only while the buff is absent.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_MAT_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_MAT_UP ) ){ return true; }
		
		return false;
	}
}

// 「元基」
public class SkillFunc_265 : SkillFuncBase
{
	/// <summary>
	/// Applies DEB_AVD_P_DW with m_ParamB, eTurnType.FUNC and a count of 1; m_ParamA is not read.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW, m_ParamB, eTurnType.FUNC, 1 );
		
		yield break;
	}
	
	/// <summary>
	/// The AI test is based only on the target's MP, not on the state applied. The multiplication
	/// comes before the division so integer math keeps the fraction: with max MP 90, 90*25/100 =
	/// 22, so MpNow 21 qualifies and 22 does not.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		// ＭＰ ２５％未満
		if( pTarget.s.MpNow < pTarget.GetParam(eCharaParam.MP)*25/100 ){ return true; }
		
		return false;
	}
}

// 「ゲ―ム」
public class SkillFunc_266 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn parry buff from m_ParamA.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_PARRY, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	/// <summary>
	/// Declines when the target's PARRY parameter is 0 or less, or when it already has BUF_PARRY.
	/// Otherwise it returns true, so only targets with a positive PARRY value get this buff.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( pTarget.GetParam(eCharaParam.PARRY) <= 0 ){ return false; }
		if( pTarget.IsState( StateLabel.BUF_PARRY ) ){ return false; }
		
		return true;
	}
}


// 「ゲ―ム」
public class SkillFunc_267 : SkillFuncBase
{
	/// <summary>
	/// Value-0 state lasting 4 turns; the AI uses the skill while the target lacks it.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// 魔法障壁
		pTarget.SetStateParam( StateLabel.BUF_MANA_BARRIER, 0, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_MANA_BARRIER ) ){ return true; }

		return false;
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_274 : SkillFuncBase
{
	/// <summary>
	/// Same self-only ONE_MAT_ATK_CHANGE setup as SkillFunc_261.
	/// </summary>
	public override void SetOneSkill ( CharaInfo pUse )
	{
		// 魔力増加
		pUse.SetStateParam( StateLabel.ONE_MAT_ATK_CHANGE, 0, eTurnType.ONE, 1 );
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_275 : SkillFuncBase
{
	/// <summary>
	/// Converts a percentage of the first hit's damage into HP for the user. If the hit missed it
	/// returns with no effect, so the drain depends on hit_flag.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( !hit_flag )
		{
			yield break;
		}
		
		// Integer percentage of damage_info[0] only; any further entries are ignored. Example: 250
		// damage at m_ParamB 30 gives 7500/100 = 75.
		int heal_damage = damage_info[0].damage * m_ParamB / 100;
		// Raises a truncated result to 1 whenever the hit dealt at least 1. For example, 7 damage
		// at 10% gives 70/100 = 0, which becomes 1. A 0-damage hit stays at 0.
		if( damage_info[0].damage >= 1 && heal_damage == 0 )
		{
			heal_damage = 1;
		}
		
		// With the floor above, 0 reaches here only for a hit under 1 damage or a negative result.
		// In that case no effect, popup or heal happens.
		if( heal_damage > 0 )
		{
			// 0.1f*60 evaluates to 6.0 and is passed as the duration argument of the flying
			// effect.
			float time = 0.1f*60;

			// The effect flies from target to user, and yielding waits for it. The number and HP
			// change therefore appear only after the effect arrives.
			yield return _IEffectPlay_Template( EffectLabel.BTL_171_DRAIN_RED_FLY, pTarget.FindPosition( eEffecPos.BASE ), pUse.FindPosition( eEffecPos.BASE ), time );

			// The heal is passed to the HP damage view as a negative amount; AddHP then applies
			// the positive amount.
			pUse.SetDamageView( StateLabel.VIEW_HP_DAMAGE, -heal_damage, false );
			pUse.AddHP(heal_damage);

			pUse.EffectPlay( EffectLabel.BTL_046_HEAL_S, eEffecPos.BASE );
		}
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_276 : SkillFuncBase
{
	/// <summary>
	/// Same drain flow and amount rule as SkillFunc_275, but it restores MP with the blue effect,
	/// the MP view and AddMP. Example: 40 damage at 5% gives 200/100 = 2 MP.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( !hit_flag )
		{
			yield break;
		}
		
		// Only the first DamageInfo entry is used; results below 1 are raised to 1 when damage is
		// at least 1.
		int heal_damage = damage_info[0].damage * m_ParamB / 100;
		if( damage_info[0].damage >= 1 && heal_damage == 0 )
		{
			heal_damage = 1;
		}
		
		if( heal_damage > 0 )
		{
			float time = 0.1f*60;

			yield return _IEffectPlay_Template( EffectLabel.BTL_172_DRAIN_BLUE_FLY, pTarget.FindPosition( eEffecPos.BASE ), pUse.FindPosition( eEffecPos.BASE ), time );

			pUse.SetDamageView( StateLabel.VIEW_MP_DAMAGE, -heal_damage, false );
			pUse.AddMP(heal_damage);

			pUse.EffectPlay( EffectLabel.BTL_052_HEAL_MP, eEffecPos.BASE );
		}
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_277 : SkillFuncBase
{
	/// <summary>
	/// Previews the silence chance with the same DF call SetSkillParam rolls against.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
		pDamageText.SetAddParam( StateLabel.BAD_SILENCE, par );
	}

	/// <summary>
	/// Same reset, roll, apply and miss sequence as the slow and poison skills.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SkillViewFlag = false;
		
		// 魔法封印付与
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
		if( StateCheck( pTarget, StateLabel.BAD_SILENCE, par ) )
		{
			pTarget.SkillViewFlag = true;

			// Silence is set through the overload without pUse, unlike slow and poison in this
			// file.
			pTarget.SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4 );
			yield return WaitTime(0.4f);
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	/// <summary>
	/// True only while the target is not already silenced.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BAD_SILENCE ) ){ return true; }
		
		return false;
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_278 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn buff from m_ParamA; the AI check is true only while the target lacks it.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_RES_SPIRIT_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_RES_SPIRIT_UP ) ){ return true; }
		
		return false;
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_279 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn buff from m_ParamA; the AI check is true only while the target lacks it.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_AVD_P_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_AVD_P_UP ) ){ return true; }
		
		return false;
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_280 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn buff from m_ParamA; the AI check is true only while the target lacks it.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_REF_MAG, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_REF_MAG ) ){ return true; }
		
		return false;
	}
}

// 「ＨＥＡＴ」
public class SkillFunc_281 : SkillFuncBase
{
	/// <summary>
	/// Single 4-turn buff from m_ParamA; the AI check is true only while the target lacks it.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SetStateParam( StateLabel.BUF_CRT_UP, m_ParamA, eTurnType.TURN, 4, pUse );
		
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BUF_CRT_UP ) ){ return true; }
		
		return false;
	}
}

// 「結実」
public class SkillFunc_282 : SkillFuncBase
{
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// enemy is true when caster and target have different UType, and that flag is handed to
		// RemoveBuffStateAll. The removal message shows only when that call returns true.
		bool enemy = (pUse.s.UType != pTarget.s.UType);
		if ( pTarget.RemoveBuffStateAll( enemy ) )
		{
			pTarget.SetDamageView( StateLabel.MES_BUFF_REMOVE, 0, false );
		}
		yield break;
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		// The AI uses the skill whenever GetDeleateBuffNum reports at least one buff on the
		// target.
		if( GetDeleateBuffNum( pTarget ) > 0 ){ return true; }
		
		return false;
	}
	
	public override int GetBestScore ( CharaInfo pUse, CharaInfo pTarget )
	{
		// The score grows by 10 per buff counted, so a target with 3 gives 30 and targets with
		// more buffs rank higher.
		return GetDeleateBuffNum( pTarget ) * 10;
	}
}

// 「デバフ」
public class SkillFunc_286 : SkillFuncBase
{
	/// <summary>
	/// Both debuffs are previewed with the same par, because SetSkillParam rolls each one against
	/// that single value.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_ATK_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_MAT_P_DW, par );
	}
	
	/// <summary>
	/// A miss ends at once. A target with REGI_SPIRIT of 200 or more gets VIEW_BACK_DEBUFF and no
	/// roll at all. Only past both gates are the two debuffs rolled.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( !hit_flag )
		{
			yield break;
		}
		
		// 精神抵抗が200以上なら成功しない
		if( pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0, false );
			yield break;
		}
		
		// par comes from m_ParamB and the target's REGI_SPIRIT; m_ParamC is the strength of each
		// debuff.
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		// 攻撃ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_ATK_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_ATK, eEffecPos.BASE );
			// The wait follows each success, so two landings give two pauses.
			yield return WaitTime(0.4f);
		}
		
		// 魔法攻撃ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_MAT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_MAT, eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
	}
}

// 「デバフ」
public class SkillFunc_287 : SkillFuncBase
{
	/// <summary>
	/// Same gates and two independent rolls as SkillFunc_286, here for physical and magic defense
	/// down.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_DEF_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_MDF_P_DW, par );
	}
	
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( !hit_flag )
		{
			yield break;
		}
		
		// 精神抵抗が200以上なら成功しない
		if( pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0, false );
			yield break;
		}
		
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		// 防御ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_DEF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_DEF, eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
		
		// 魔法防御ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_MDF_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_MDF, eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
	}
}

// 「デバフ」
public class SkillFunc_288 : SkillFuncBase
{
	/// <summary>
	/// Same gates and two independent rolls as SkillFunc_286, here for hit and evasion down.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );
		pDamageText.SetAddParam( StateLabel.DEB_HIT_P_DW, par );
		pDamageText.SetAddParam( StateLabel.DEB_AVD_P_DW, par );
	}
	
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		if( !hit_flag )
		{
			yield break;
		}
		
		// 精神抵抗が200以上なら成功しない
		if( pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= 200 )
		{
			pTarget.SetDamageView( StateLabel.VIEW_BACK_DEBUFF, 0, false );
			yield break;
		}
		
		int par = DF.GetDeBuffRegist( pUse, pTarget, m_ParamB, eCharaParam.REGI_SPIRIT );

		// 命中ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_HIT_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_HIT, eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
		
		// 回避ダウン
		if( StateCheck( pTarget, StateLabel.NONE, par ) )
		{
			pTarget.SetStateParam( StateLabel.DEB_AVD_P_DW, m_ParamC, eTurnType.TURN, 4, pUse );
			pTarget.EffectPlay( DF.DEB_EFFECT_AVD, eEffecPos.BASE );
			yield return WaitTime(0.4f);
		}
	}
}

// 「デバフ」
public class SkillFunc_289 : SkillFuncBase
{
}

// 「デバフ」
public class SkillFunc_290 : SkillFuncBase
{
	/// <summary>
	/// Each skill level adds a preview line, with chances from DF.GetBadStateRegist computed per
	/// status type. At level 4 both the paralyze and death lines are added.
	/// </summary>
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		if( m_SkillLv >= 1 ){
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
			pDamageText.SetAddParam( StateLabel.DEB_RES_SLOW_DW, par );
		}
		if( m_SkillLv >= 2 ){
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
			pDamageText.SetAddParam( StateLabel.DEB_RES_POISON_DW, par );
		}
		if( m_SkillLv >= 3 ){
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
			pDamageText.SetAddParam( StateLabel.DEB_RES_SILENCE_DW, par );
		}
		if( m_SkillLv >= 4 ){
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE );
			pDamageText.SetAddParam( StateLabel.DEB_RES_PARALYZE_DW, par );
		}
		if( m_SkillLv >= 4 ){
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );
			pDamageText.SetAddParam( StateLabel.DEB_RES_DEATH_DW, par );
		}
	}
	
	/// <summary>
	/// For each tier unlocked by m_SkillLv, a separate chance is computed for that status and
	/// rolled. On success, the resistance-down state is applied at m_ParamB for 4 turns, the effect
	/// plays and a 0.4 wait follows. SkillViewFlag is shared by all tiers: at level 3, if slow
	/// fails, poison lands and silence fails, no miss is shown.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SkillViewFlag = false;

		if( m_SkillLv >= 1 )
		{
			// 遅延効果抵抗ダウン
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
			if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) )
			{
				pTarget.SkillViewFlag = true;
				
				pTarget.SetStateParam( StateLabel.DEB_RES_SLOW_DW, m_ParamB, eTurnType.TURN, 4, pUse );
				pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
				yield return WaitTime(0.4f);
			}
		}
		
		if( m_SkillLv >= 2 )
		{
			// 毒効果抵抗ダウン
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
			if( StateCheck( pTarget, StateLabel.BAD_POISON, par ) )
			{
				pTarget.SkillViewFlag = true;
				
				pTarget.SetStateParam( StateLabel.DEB_RES_POISON_DW, m_ParamB, eTurnType.TURN, 4, pUse );
				pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
				yield return WaitTime(0.4f);
			}
		}
		
		if( m_SkillLv >= 3 )
		{
			// 沈黙効果抵抗ダウン
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SILENCE );
			if( StateCheck( pTarget, StateLabel.BAD_SILENCE, par ) )
			{
				pTarget.SkillViewFlag = true;
				
				pTarget.SetStateParam( StateLabel.DEB_RES_SILENCE_DW, m_ParamB, eTurnType.TURN, 4, pUse );
				pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
				yield return WaitTime(0.4f);
			}
		}
		
		if( m_SkillLv >= 4 )
		{
			// 麻痺効果抵抗ダウン
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_PARALYZE );
			if( StateCheck( pTarget, StateLabel.BAD_PARALYZE, par ) )
			{
				pTarget.SkillViewFlag = true;
				
				pTarget.SetStateParam( StateLabel.DEB_RES_PARALYZE_DW, m_ParamB, eTurnType.TURN, 4, pUse );
				pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
				yield return WaitTime(0.4f);
			}
		}
		
		if( m_SkillLv >= 4 )
		{
			// 即死効果抵抗ダウン
			int par = DF.GetBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_DEATH );
			// This tier's roll passes StateLabel.MES_DEAD to StateCheck, while the state applied
			// is DEB_RES_DEATH_DW.
			if( StateCheck( pTarget, StateLabel.MES_DEAD, par ) )
			{
				pTarget.SkillViewFlag = true;
				
				pTarget.SetStateParam( StateLabel.DEB_RES_DEATH_DW, m_ParamB, eTurnType.TURN, 4, pUse );
				pTarget.EffectPlay( DF.DEB_EFFECT_REGI, eEffecPos.BASE );
				yield return WaitTime(0.4f);
			}
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			// Reached with the flag false only when every unlocked roll failed, or when m_SkillLv
			// is below 1 and nothing was rolled.
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	/// <summary>
	/// Returns true at the first unlocked resistance-down the target lacks. At level 0 no check
	/// runs, so it returns false.
	/// </summary>
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( m_SkillLv >= 1 )
		{
			if( !pTarget.IsState( StateLabel.DEB_RES_SLOW_DW ) ){ return true; }
		}
		if( m_SkillLv >= 2 )
		{
			if( !pTarget.IsState( StateLabel.DEB_RES_POISON_DW ) ){ return true; }
		}
		if( m_SkillLv >= 3 )
		{
			if( !pTarget.IsState( StateLabel.DEB_RES_SILENCE_DW ) ){ return true; }
		}
		if( m_SkillLv >= 4 )
		{
			if( !pTarget.IsState( StateLabel.DEB_RES_PARALYZE_DW ) ){ return true; }
		}
		if( m_SkillLv >= 5 )
		{
			if( !pTarget.IsState( StateLabel.DEB_RES_DEATH_DW ) ){ return true; }
		}
		
		return false;
	}
}

// 「デバフ」
public class SkillFunc_291 : SkillFuncBase
{
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
		pDamageText.SetAddParam( StateLabel.BAD_SLOW, par );
	}

	/// <summary>
	/// Same slow application as SkillFunc_262: reset the flag, roll the magic chance, apply for 4
	/// turns on success, otherwise show the miss view.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SkillViewFlag = false;
		
		// 遅延付与
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_SLOW );
		if( StateCheck( pTarget, StateLabel.BAD_SLOW, par ) )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, pUse );
			yield return WaitTime(0.4f);
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BAD_SLOW ) ){ return true; }
		
		return false;
	}
}

// 「デバフ」
public class SkillFunc_292 : SkillFuncBase
{
	public override void AddDamageTest ( UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget )
	{
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		pDamageText.SetAddParam( StateLabel.BAD_POISON, par );
	}

	/// <summary>
	/// Same as SkillFunc_263: the poison value is the user's level, and the miss view shows only if
	/// the roll fails.
	/// </summary>
	public override System.Collections.IEnumerator SetSkillParam ( CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		pTarget.SkillViewFlag = false;
		
		// 毒付与
		int par = DF.GetMagicBadStateRegist( pUse, pTarget, m_ParamA, eCharaParam.BAD_POISON );
		if( StateCheck( pTarget, StateLabel.BAD_POISON, par ) )
		{
			pTarget.SkillViewFlag = true;

			pTarget.SetStateParam( StateLabel.BAD_POISON, pUse.s.Lv, eTurnType.TURN, 4, pUse );
			yield return WaitTime(0.4f);
		}
		
		// 回避失敗
		if( !pTarget.SkillViewFlag )
		{
			pTarget.SetDamageView( StateLabel.VIEW_MISS, 0, false );
		}
	}
	
	public override bool GetAIUseCheck ( CharaInfo pUse, CharaInfo pTarget )
	{
		if( !pTarget.IsState( StateLabel.BAD_POISON ) ){ return true; }
		
		return false;
	}
}
