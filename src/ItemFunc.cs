/*
 * Implements the item effects used in battle. A base class holds the item's database row, the
 * user-adjusted parameters and default behaviour, and one subclass per item number overrides only
 * what that item changes. A caller runs Initialize with the item label and then SetChara with the
 * user, because SetChara reads the stored row to derive m_ParamA and m_ParamB. Targeting checks,
 * heal amounts, preview values and AI scores are plain methods, while effects run as iterators
 * that can wait over frames. The subclasses here revive a fallen ally, remove bad states, apply
 * timed stat buffs or roll bad states onto a hit target.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.ConstrainedExecution;
using System.Collections.Generic;
using lorriMex;

//============================================================
//アイテムのファンクション
//============================================================
//------------------------------------------------------------
//基底
//------------------------------------------------------------
public class ItemFuncBase
{
	protected Battle_ArrowPath	m_MovePath	= new Battle_ArrowPath();

	//ダメージ情報
	private DamageInfo[] m_DamageInfo = new DamageInfo[2];

	//データベース
	protected Item m_ItemDB;

	/// <summary>
	/// Must run before SetChara, which reads the row stored here.
	/// </summary>
	public void Initialize(ItemLabel item_label)
	{
		m_ItemDB    = ExcelDBController.GetData(item_label);
	}

	//簡易モード
	protected bool m_SimpleMode = false;
	public void SetSimpleMode(bool simple_mode)
	{
		m_SimpleMode = simple_mode;
	}

	//情報
	protected CharaInfo m_CharaInfo = null;
    /// <summary>
    /// Item parameters after the user's boost. SetChara sets both, and the damage, heal, buff and
    /// bad-state code below reads them.
    /// </summary>
    protected int m_ParamA;
    protected int m_ParamB;
    public void SetChara(CharaInfo pChara)
    {
        m_CharaInfo = pChara;

        //初期パラメータ
        m_ParamA    = m_ItemDB.ParamA;
        m_ParamB    = m_ItemDB.ParamB;

        //錬金術師のスキルによる加算
        if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_348_ALCHEMIST_ITEMBOOST) == true)
        {
            // With the alchemist passive equipped, each parameter adds its boost times the skill's
            // parameter: ParamA 50, BoostA 10 and skill ParamA 2 give 50 + 10 * 2 = 70. Without
            // the passive the raw values stand.
            m_ParamA    += m_ItemDB.BoostA * pChara.GetSkillParamA(SkillLabel.SKILL_348_ALCHEMIST_ITEMBOOST);
            m_ParamB    += m_ItemDB.BoostB * pChara.GetSkillParamB(SkillLabel.SKILL_348_ALCHEMIST_ITEMBOOST);
        }
    }

	//データベースの取得
	public Item GetDB()
	{
		return m_ItemDB;
	}

	//タイム待機
	protected IEnumerator WaitTime(float wait_time)
	{
		// Counts down by each frame's delta time and yields one frame per step, so the wait ends
		// on the first frame the remainder reaches zero or below; a zero or negative time ends at
		// once.
		while(wait_time > 0.0f)
		{
			wait_time   -= Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	//ダメージファンクションをスキップするか
	public virtual bool GetType_DamageFuncSkip()
	{
		return false;
	}

	//効果対象が地面か
	public virtual bool GetType_TargetToGround()
	{
		return false;
	}

	//-------------------------------------------------------
	//ダメージ関連
	//-------------------------------------------------------
	//ダメージ
	public virtual int GetDamageParam()
    {
		//ダメージ部分
		if(m_ItemDB.DamageParam[(int)eItemSlotNo.SLOT_1] == eDamageParam.PARAM_A_MATH)
		{
			// PARAM_A_MATH and PARAM_A both return the raw m_ParamA here, and the B pair returns
			// m_ParamB; the percentage form is applied only in GetHealSkillDamage. Any other
			// slot-1 setting yields 0.
			return m_ParamA;
		}

		//ダメージ部分
		if(m_ItemDB.DamageParam[(int)eItemSlotNo.SLOT_1] == eDamageParam.PARAM_A)
		{
			return m_ParamA;
		}

		//ダメージ部分
		if(m_ItemDB.DamageParam[(int)eItemSlotNo.SLOT_1] == eDamageParam.PARAM_B_MATH)
		{
			return m_ParamB;
		}

		//ダメージ部分
		if(m_ItemDB.DamageParam[(int)eItemSlotNo.SLOT_1] == eDamageParam.PARAM_B)
		{
			return m_ParamB;
		}
		return 0;
    }

	//スキルダメージ
	public virtual int GetSkillDamage(CharaInfo pUse, CharaInfo pTarget, bool aiRegi)
	{
		return 0;
	}

	//-------------------------------------------------------
	//スキル使用
	//-------------------------------------------------------
	//スキルの効果
    public virtual System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        // There are three effect entry points: a map target, a character target with a hit result,
        // and a character plus map. The base versions do nothing, so an item acts only through the
        // overloads it overrides.
        yield break;
    }

	//スキルの効果
    public virtual System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        yield break;
    }
	
	//スキルの効果
    public virtual System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, MapInfo pTargetMap)
    {
        yield break;
    }

	//テストダメージ表示
	public virtual void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, MapInfo pTargetMap)
	{
	}

	//テストダメージ表示
	public virtual void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
	}

	//回復内容の取得
    public virtual DamageInfo[] GetHealSkillDamage(CharaInfo pUse, CharaInfo pTarget, Item pItemDB, bool head_ng_enable)
    {
		// Builds one entry per slot from the item row passed in, which need not be m_ItemDB. The
		// array is a field reused on every call, so the next call overwrites a result the caller
		// still holds.
		for(int i=0; i<2; i++)
		{
			if(m_DamageInfo[i] == null)
			{
				m_DamageInfo[i] = new DamageInfo();
			}
			// Each entry is reset before use, so a slot whose target is NONE comes back in its
			// initialised state.
			m_DamageInfo[i].Initialize();
			m_DamageInfo[i].targetType = pItemDB.DamageTarget[i];
			if(m_DamageInfo[i].targetType != eDamageTarget.NONE)
			{
				// When head_ng_enable is set and the target has the HP heal-block state, an HP
				// slot is zeroed and flagged heal_ng instead of computed; an MP slot is still
				// computed.
				if(head_ng_enable == true && pTarget.IsState(StateLabel.DEB_HP_HEAL_NG) == true 
					&& pItemDB.DamageTarget[i] == eDamageTarget.HP)
				{
					m_DamageInfo[i].damage		= 0;
					m_DamageInfo[i].heal_ng		= true;
				}
				else
				{
					// Starts at DF.DAMAGE_NONE and keeps that value if the parameter type matches
					// no case, or if a MATH type targets neither HP nor MP.
					int damage = DF.DAMAGE_NONE;

					//固定値の場合
					if(pItemDB.DamageParam[i] == eDamageParam.PARAM_A)
					{
						damage = m_ParamA;
					}
					if(pItemDB.DamageParam[i] == eDamageParam.PARAM_B)
					{
						damage = m_ParamB;
					}

					//最大値参照の場合
					if(pItemDB.DamageParam[i] == eDamageParam.PARAM_A_MATH)
					{
						//HP
						if(pItemDB.DamageTarget[i] == eDamageTarget.HP)
						{
							// A percentage of the target's parameter with integer division: ParamA
							// 30 on an HP value of 250 gives 30 * 250 / 100 = 75, and 30 on 10
							// gives 3.
							damage = m_ParamA * pTarget.GetParam(eCharaParam.HP, null, false) / 100;					
						}

						//MP
						if(pItemDB.DamageTarget[i] == eDamageTarget.MP)
						{
							damage = m_ParamA * pTarget.GetParam(eCharaParam.MP, null, false) / 100;					
						}
					}
					if(pItemDB.DamageParam[i] == eDamageParam.PARAM_B_MATH)
					{
						//HP
						if(pItemDB.DamageTarget[i] == eDamageTarget.HP)
						{
							damage = m_ParamB * pTarget.GetParam(eCharaParam.HP, null, false) / 100;					
						}

						//MP
						if(pItemDB.DamageTarget[i] == eDamageTarget.MP)
						{
							damage = m_ParamB * pTarget.GetParam(eCharaParam.MP, null, false) / 100;					
						}
					}
					m_DamageInfo[i].damage		= damage;
				}
			}
		}
		return m_DamageInfo;
	}

	//-------------------------------------------------------
	//対象可能かどうかのチェック
	//-------------------------------------------------------
	//マップ
	public virtual bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type=eTargetType.NONE)
	{
		// Resolves the target type only to choose a branch; character types forward the original
		// override, so the character overload resolves the type the same way.
		eTargetType targetType  = (override_type == eTargetType.NONE) ? m_ItemDB.TargetType : override_type;
		switch(targetType)
		{
			case eTargetType.E:
			case eTargetType.P1:
			case eTargetType.P2:
			case eTargetType.M:
			case eTargetType.ALL:
				// A null map forwards a null target, which the character overload rejects.
				CharaInfo pTarget   = (pTargetMap == null)? null: pTargetMap.GetCharaInfo();
				return TargetCheck(pUse, pTarget, override_type);
			// Ground targets pass only with a map and its map chip, whether or not a character
			// stands there.
			case eTargetType.T:
				//キャラを対象にしない場合はnullが正常
				if(pTargetMap == null || pTargetMap.pMapChip == null)
				{
					return false;
				}
				return true;
		}
		return false;
	}

	//キャラ
	public virtual bool TargetCheck(CharaInfo pUse, CharaInfo pTarget, eTargetType override_type=eTargetType.NONE)
	{
		eTargetType targetType  = m_ItemDB.TargetType;
		if(override_type != eTargetType.NONE)
		{
			targetType  = override_type;
		}
		// Every character type requires a target whose BattleFlag is MAP, so fallen characters
		// fail. The types then differ only in side: E needs the other side, P1 the same side, P2
		// the same side excluding the user, M the user alone, and ALL either side.
		switch(targetType)
		{
			//敵
			case eTargetType.E:
				if(pTarget == null)
				{
					return false;
				}
				if(pTarget.s.BattleFlag != eBattleChara.MAP)
				{
					return false;
				}
				if(pUse.s.UType == pTarget.s.UType)
				{
					return false;
				}
				break;

			//味方
			case eTargetType.P1:
				if(pTarget == null)
				{
					return false;
				}
				if(pTarget.s.BattleFlag != eBattleChara.MAP)
				{
					return false;
				}
				if(pUse.s.UType != pTarget.s.UType)
				{
					return false;
				}
				break;

			//味方（使用者以外）
			case eTargetType.P2:
				if(pTarget == null)
				{
					return false;
				}
				if(pTarget.s.BattleFlag != eBattleChara.MAP)
				{
					return false;
				}
				if(pUse.s.UType != pTarget.s.UType || pUse == pTarget)
				{
					return false;
				}
				break;

			//自分
			case eTargetType.M:
				if(pTarget == null)
				{
					return false;
				}
				if(pTarget.s.BattleFlag != eBattleChara.MAP)
				{
					return false;
				}
				// Compared by reference, so M passes only for the exact user object.
				if(pUse != pTarget)
				{
					return false;
				}
				break;

			//全体
			case eTargetType.ALL:
				if(pTarget == null)
				{
					return false;
				}
				if(pTarget.s.BattleFlag != eBattleChara.MAP)
				{
					return false;
				}
				break;

			//キャラの場合の対象 
			case eTargetType.T:
				// Ground types never match a character target; only the map overload accepts them.
				return false;

			default:
				return false;
		}
		return true;		
	}

    //状態テンプレ
    protected System.Collections.IEnumerator _IBaseState_Template(CharaInfo pTarget, StateLabel state_type, int per, int turn, int param_a=0, float hit_wait_time=0.0f)
    {
        // Rolls the chance through DF.CheckStatePer; on a failed roll nothing is applied and there
        // is no wait.
        if(DF.CheckStatePer(pTarget, state_type, per) == false)
        {
            yield break;
        }

        // The state lasts the given number of turns and carries param_a. The poison ball passes
        // the user's level here, and the other balls leave it at 0.
        pTarget.SetStateParam(state_type, param_a, eTurnType.TURN, turn);

        // Waits after applying, so an enclosing coroutine that yields this iterator resumes only
        // after hit_wait_time; the items below leave it at 0, so there is no wait.
        while(hit_wait_time > 0.0f)
        {
            hit_wait_time   -= Time.deltaTime;
            yield return null;
        }
    }

	//使用した際の効果スコアの取得
	public virtual int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		return 0;
	}
}

//------------------------------------------------------------
//007	コアユニット
//------------------------------------------------------------
public class ItemFunc_007 : ItemFuncBase
{
}

//------------------------------------------------------------
//008	強化コアユニット
//------------------------------------------------------------
public class ItemFunc_008 : ItemFuncBase
{
}

//------------------------------------------------------------
//009	Cコアユニット
//------------------------------------------------------------
public class ItemFunc_009 : ItemFuncBase
{
}

//------------------------------------------------------------
//010	ホワイトドラッグ
//------------------------------------------------------------
public class ItemFunc_010 : ItemFuncBase
{
	//ダメージファンクションをスキップするか
	public override bool GetType_DamageFuncSkip()
	{
		return true;
	}

	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview shows m_ParamA as the revive value, the same number SetSkillParam uses as
		// the success percentage.
		int param     = m_ParamA;
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, param);
	}

	//マップ
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type=eTargetType.NONE)
	{
		
		// Unlike the base check, this accepts only a character on the user's side whose BattleFlag
		// is DEAD, so living and enemy targets fail.
		CharaInfo pTarget   = pTargetMap.GetCharaInfo();
		if(pTarget == null)
		{
			return false;
		}
		if(pUse.s.UType != pTarget.s.UType)
		{
			return false;
		}
		return (pTarget.s.BattleFlag == eBattleChara.DEAD);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		int param     = m_ParamA;
		// m_ParamA is the revive chance in percent; a failed roll ends the effect without touching
		// the target.
		if(SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.CheckRandomPercent(param) == false)
		{
			yield break;
		}

		// On success the target's status is reset and it returns to the map. HP is set to zero
		// before AddHP gets the negated slot-1 amount from damage_info, and the user's TmpHateAdd
		// grows by the absolute amount.
		pTarget.ResetStatus();
		pTarget.s.BattleFlag    = eBattleChara.MAP;
		pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pTarget.s.HpNow         = 0;
		pTarget.AddHP(-damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pUse.TmpHateAdd     += Mathf.Abs(damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pTarget.SetStatusIcon();

        yield break;
    }
}

//------------------------------------------------------------
//011	ブラックドラッグ
//------------------------------------------------------------
public class ItemFunc_011 : ItemFuncBase
{
	//ダメージファンクションをスキップするか
	public override bool GetType_DamageFuncSkip()
	{
		return true;
	}

	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview, target check and effect match item 010.
		int param     = m_ParamA;
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, param);
	}

	//マップ
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type=eTargetType.NONE)
	{
		
		CharaInfo pTarget   = pTargetMap.GetCharaInfo();
		if(pTarget == null)
		{
			return false;
		}
		if(pUse.s.UType != pTarget.s.UType)
		{
			return false;
		}
		return (pTarget.s.BattleFlag == eBattleChara.DEAD);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		int param     = m_ParamA;
		if(SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.CheckRandomPercent(param) == false)
		{
			yield break;
		}

		pTarget.ResetStatus();
		pTarget.s.BattleFlag    = eBattleChara.MAP;
		pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pTarget.s.HpNow         = 0;
		pTarget.AddHP(-damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pUse.TmpHateAdd     += Mathf.Abs(damage_info[(int)eItemSlotNo.SLOT_1].damage);
		pTarget.SetStatusIcon();

        yield break;
    }
}

//------------------------------------------------------------
//012	スロー回復薬
//------------------------------------------------------------
public class ItemFunc_012 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		// Removes only the slow state; the hit result is not consulted.
		pTarget.DelStateParam(StateLabel.BAD_SLOW);
        yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Scores STATUS_RECOVERY if the target is slowed and 0 otherwise.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_SLOW) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//013	毒回復薬
//------------------------------------------------------------
public class ItemFunc_013 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.DelStateParam(StateLabel.BAD_POISON);
        yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Scores STATUS_RECOVERY only when the poison this item removes is present.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_POISON) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//014	沈黙回復薬
//------------------------------------------------------------
public class ItemFunc_014 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.DelStateParam(StateLabel.BAD_SILENCE);
        yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Scores STATUS_RECOVERY only when the silence this item removes is present.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_SILENCE) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//015	麻痺回復薬
//------------------------------------------------------------
public class ItemFunc_015 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.DelStateParam(StateLabel.BAD_PARALYZE);
        yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Scores STATUS_RECOVERY only when the paralysis this item removes is present.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_PARALYZE) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//016	Nレリック
//------------------------------------------------------------
public class ItemFunc_016 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.DelStateParam(StateLabel.BAD_DEAD_COUNT);
        yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// Scores STATUS_RECOVERY only when the state this item removes is present.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_DEAD_COUNT) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//017	万能薬
//------------------------------------------------------------
public class ItemFunc_017 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		// Removes all five bad states that items 012 to 016 remove one at a time.
		pTarget.DelStateParam(StateLabel.BAD_SLOW);
		pTarget.DelStateParam(StateLabel.BAD_POISON);
		pTarget.DelStateParam(StateLabel.BAD_SILENCE);
		pTarget.DelStateParam(StateLabel.BAD_PARALYZE);
		pTarget.DelStateParam(StateLabel.BAD_DEAD_COUNT);
		yield break;
    }

	//使用した際の効果スコアの取得
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// One point for each state present, times STATUS_RECOVERY: a target that is slowed and
		// poisoned scores 2 * STATUS_RECOVERY, and a healthy one scores 0.
		int score = 0;
		if(pTarget.IsState(StateLabel.BAD_SLOW) == true) {score++;}
		if(pTarget.IsState(StateLabel.BAD_POISON) == true) {score++;}
		if(pTarget.IsState(StateLabel.BAD_SILENCE) == true) {score++;}
		if(pTarget.IsState(StateLabel.BAD_PARALYZE) == true) {score++;}
		if(pTarget.IsState(StateLabel.BAD_DEAD_COUNT) == true) {score++;}
		return (score * (int)eDefaultItemAIScore.STATUS_RECOVERY);
	}
}

//------------------------------------------------------------
//018	ATKドリンク
//------------------------------------------------------------
public class ItemFunc_018 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		// The drinks use m_ParamB as the strength and last 4 turns, applied with no chance roll
		// and regardless of hit_flag.
		pTarget.SetStateParam(StateLabel.BUF_ATK_P_UP , m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//019	DEFドリンク
//------------------------------------------------------------
public class ItemFunc_019 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_DEF_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//020	MATドリンク
//------------------------------------------------------------
public class ItemFunc_020 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_MAT_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//021	MDEドリンク
//------------------------------------------------------------
public class ItemFunc_021 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_MDF_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//022	HITドリンク
//------------------------------------------------------------
public class ItemFunc_022 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_HIT_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//023	AVDドリンク
//------------------------------------------------------------
public class ItemFunc_023 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_AVD_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//024	SPDドリンク
//------------------------------------------------------------
public class ItemFunc_024 : ItemFuncBase
{
	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		pTarget.SetStateParam(StateLabel.BUF_SPD_P_UP, m_ParamB, eTurnType.TURN, 4);
        yield break;
    }
}

//------------------------------------------------------------
//031	鈍足玉
//------------------------------------------------------------
public class ItemFunc_031 : ItemFuncBase
{
	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		// The preview shows the chance after DF.GetBadStateRegist adjusts m_ParamB for the user
		// and target, which is the same value the effect rolls against.
		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
		pDamageText.SetAddParam(StateLabel.BAD_SLOW, param);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		// A miss applies nothing.
		if(hit_flag == false)
		{
			yield break;
		}

		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SLOW);
        // The adjusted chance is rolled inside the template; the state lasts 4 turns with no hit
        // wait.
        yield return this._IBaseState_Template(pTarget, StateLabel.BAD_SLOW, param, 4);
    }
}

//------------------------------------------------------------
//032	毒霧玉
//------------------------------------------------------------
public class ItemFunc_032 : ItemFuncBase
{
	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
		pDamageText.SetAddParam(StateLabel.BAD_POISON, param);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		if(hit_flag == false)
		{
			yield break;
		}

		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_POISON);
        // Poison also stores the user's level as the state's parameter.
        yield return this._IBaseState_Template(pTarget, StateLabel.BAD_POISON, param, 4,pUse.s.Lv);
    }
}

//------------------------------------------------------------
//033	耳栓玉
//------------------------------------------------------------
public class ItemFunc_033 : ItemFuncBase
{
	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
		pDamageText.SetAddParam(StateLabel.BAD_SILENCE, param);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		if(hit_flag == false)
		{
			yield break;
		}

		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_SILENCE);
        yield return this._IBaseState_Template(pTarget, StateLabel.BAD_SILENCE, param, 4);
    }
}

//------------------------------------------------------------
//034	痺れ玉
//------------------------------------------------------------
public class ItemFunc_034 : ItemFuncBase
{
	//テストダメージ表示
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget)
	{
		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
		pDamageText.SetAddParam(StateLabel.BAD_PARALYZE, param);
	}

	//スキルの効果
    public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
		if(hit_flag == false)
		{
			yield break;
		}

		int param	= DF.GetBadStateRegist(pUse, pTarget, m_ParamB, eCharaParam.BAD_PARALYZE);
        yield return _IBaseState_Template(pTarget, StateLabel.BAD_PARALYZE, param, 4);
    }
}
