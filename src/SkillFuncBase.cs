/*
 * Holds the shared base for battle skills: one object per skill loads its data row, caches
 * level-based parameters and gives virtual hooks that subclasses override to set targeting rules,
 * AI checks and the coroutines that apply effects. Initialize must run before anything else,
 * because every parameter lookup reads the loaded row, and SetLv must run next, because the cached
 * parameters and the level-free helpers use the stored level. The concrete helpers compute heal
 * amounts, check targets by side and self, apply hits with magic and physical reflection, count or
 * clear states, and spawn, remove or move map characters. Effects are coroutines that the battle
 * flow yields on, so waits and moves span frames.
 */
using System.Collections;
using UnityEngine;

public class SkillFuncBase
{
    /// <summary>
    /// Movement path shared by every CharaMove_Template call on this instance, so only one move per
    /// skill object can run at a time.
    /// </summary>
    protected Battle_ArrowPath m_MovePath = new Battle_ArrowPath();

    protected Skill    m_SkillDB;
    protected bool     m_SimpleMode; //戦闘時の判定の場合をTrue、事前ダメージ計算での使用はFalse
    /// <summary>
    /// Level index used by the parameter arrays; it is set only through SetLv, and a negative value
    /// makes GetDamageParam return 0.
    /// </summary>
    protected int      m_SkillLv;
    protected int      m_ParamA;
    protected int      m_ParamB;
    protected int      m_ParamC;
    protected int      m_ParamD;

    /// <summary>
    /// Two result slots that match the two DamageTarget and DamageParam entries of a skill row.
    /// GetHealSkillDamage fills them and returns this same array, so each call overwrites what an
    /// earlier caller holds.
    /// </summary>
    protected DamageInfo[] m_DamageInfo = new DamageInfo[2];

    public    void Initialize(SkillLabel skill_label){ m_SkillDB = ExcelDBController.GetData(skill_label);}
    /// <summary>
    /// Fills level index and the four cached parameters in one step. m_SkillDB must already be
    /// loaded, and skill_lv must be a valid index into every parameter array.
    /// </summary>
    public    void SetLv(int skill_lv){ m_SkillLv = skill_lv; m_ParamA = GetParamA(skill_lv); m_ParamB = GetParamB(skill_lv); m_ParamC = GetParamC(skill_lv); m_ParamD = GetParamD(skill_lv); }
    public    void SetSimpleMode(bool simple_mode){ m_SimpleMode = simple_mode; }
    public    Skill GetDB(){ return m_SkillDB; }
    public    int GetParamA(){ return m_ParamA; }
    /// <summary>
    /// The level overloads read the row straight from the table and ignore the cached values, so
    /// they work for any level without changing state.
    /// </summary>
    public    int GetParamA(int skill_lv){ return m_SkillDB.ParamA[skill_lv]; }
    public    int GetParamA(CharaSkillInfo pCharaSkill){ return m_SkillDB.ParamA[pCharaSkill.GetLv()]; }
    public    int GetParamB(){ return m_ParamB; }
    public    int GetParamB(int skill_lv){ return m_SkillDB.ParamB[skill_lv]; }
    public    int GetParamB(CharaSkillInfo pCharaSkill){ return m_SkillDB.ParamB[pCharaSkill.GetLv()]; }
    public    int GetParamC(int skill_lv){ return m_SkillDB.ParamC[skill_lv]; }
    public    int GetParamC(CharaSkillInfo pCharaSkill){ return m_SkillDB.ParamC[pCharaSkill.GetLv()]; }
    public    int GetParamD(int skill_lv){ return m_SkillDB.ParamD[skill_lv]; }
    public    int GetParamD(CharaSkillInfo pCharaSkill){ return m_SkillDB.ParamD[pCharaSkill.GetLv()]; }

    /// <summary>
    /// Counts down by each frame's delta time and yields once per frame. A zero or negative time
    /// ends at once, and any positive time waits at least one frame.
    /// </summary>
    protected IEnumerator WaitTime(float wait_time)
    {
        while( wait_time > 0 ){
            wait_time -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// The two range overrides return the same value unless a subclass replaces them. The GetType_
    /// and other flag hooks below default to the ordinary behavior, which subclasses switch on.
    /// </summary>
    public virtual int        GetOverride_LenMin(){ return -99999; }
    public virtual int        GetOverride_LenMax(){ return -99999; }
    public virtual bool       GetType_DamageFuncSkip(){ return false; }
    public virtual bool       GetType_EquipSield(){ return false; }
    public virtual bool       GetType_TargetToGround(){ return false; }
    public virtual bool       GetType_TargetToCharaAndGround(){ return false; }
    public virtual bool       GetType_UserMove(){ return false; }
    public virtual bool       GetType_UserDying(){ return false; }
    public virtual bool       ViewDmgQuestion(){ return false; }
    public virtual bool       UseMoveAfter(){ return true; }
    public virtual bool       GetType_TargetToTrap(){ return false; }

    /// <summary>
    /// A null skill info gives 0. Otherwise its level is sent to the level overload.
    /// </summary>
    public virtual int        GetDamageParam(CharaSkillInfo pCharaSkill, int param_id, bool use_random){ if( pCharaSkill == null ){ return 0; } return GetDamageParam(pCharaSkill.GetLv(), param_id, use_random); }
    /// <summary>
    /// The _MATH and plain kinds return the same raw table value here; only GetHealSkillDamage
    /// turns a _MATH value into a percentage. Any other kind, or a negative level, gives 0.
    /// param_id picks which of the row's DamageParam entries to test.
    /// </summary>
    public virtual int        GetDamageParam(int skill_lv, int param_id, bool use_random)
    {
        if( skill_lv < 0 ){ return 0; }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_A_MATH ){ return GetParamA(skill_lv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_A      ){ return GetParamA(skill_lv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_B_MATH ){ return GetParamB(skill_lv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_B      ){ return GetParamB(skill_lv); }
        return 0;
    }
    /// <summary>
    /// Same lookup as the level overload but uses the level stored by SetLv.
    /// </summary>
    public virtual int GetDamageParam(int param_id)
    {
        if( m_SkillLv < 0 ){ return 0; }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_A_MATH ){ return GetParamA(m_SkillLv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_A      ){ return GetParamA(m_SkillLv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_B_MATH ){ return GetParamB(m_SkillLv); }
                                           if( m_SkillDB.DamageParam[param_id] == eDamageParam.PARAM_B      ){ return GetParamB(m_SkillLv); }
        return 0;
    }

    public virtual void       SetOneSkill(CharaInfo pUse){}                   //ユーザー１ターン行動のスキル
    public virtual void       SetOneSkill_Target(CharaInfo pTarget){}         //対象１ターン行動のスキル

    /// <summary>
    /// Hooks below do nothing by default: damage is DF.DAMAGE_NONE, the coroutines end at once and
    /// the AI check allows use, so a subclass only overrides what its skill needs.
    /// </summary>
    public virtual int        GetSkillDamage(CharaInfo pUse, CharaInfo pTarget, CharaSkillInfo pSkill, bool Rand, bool aiRegi){ return DF.DAMAGE_NONE; }
    public virtual int        GetResurrectionPer(CharaInfo pTarget){return 0;}
    public virtual IEnumerator    SetSkillParamBefore(CharaInfo pUse, MapInfo pTargetMap, float move_speed){ yield break;}
    public virtual IEnumerator    SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info){ yield break;}                  //対象がＮＵＬＬ時のダメージ（ＭＡＰ＝当たり判定）
    public virtual IEnumerator    SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){ yield break;}    //対象指定ダメージ（敵全体など複数の敵に当たる場合は複数回呼ばされる）
    public virtual IEnumerator    SetSkillParam(CharaInfo pUse, CharaInfo pTarget, MapInfo pTargetMap){ yield break;}    //ダメージを与えない場合の対象指定ダメージ（ラブコール等）
    public virtual IEnumerator    SetSkillParamAfter(CharaInfo pUse){ yield break;}
    public virtual bool       GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget){ return true; }
    public virtual void       AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, MapInfo pTargetMap){}
    public virtual void       AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){}

    //回復スキル
    public virtual DamageInfo[]   GetHealSkillDamage(CharaInfo pUse, CharaInfo pTarget, Skill pSkillDB, bool head_ng_enable)
    {
        // Player-side users always apply the heal-blocking check, whatever the caller passed.
        if( pUse.s.UType == eUType.PLAYE ){ head_ng_enable = true; }

        // The kinds come from the pSkillDB argument, but the parameter values come from m_SkillDB
        // at the level stored by SetLv, so both should describe the same skill.
        for( int i = 0; i < 2; ++i )
        {
            // Slots are created only on first use and reset on every call, so entries from an
            // earlier call do not carry over.
            if( m_DamageInfo[i] == null ){ m_DamageInfo[i] = new DamageInfo(); }
            m_DamageInfo[i].Initialize();

            m_DamageInfo[i].targetType = pSkillDB.DamageTarget[i];
            if( m_DamageInfo[i].targetType == eDamageTarget.NONE ){ continue; }

            // A target under DEB_HP_HEAL_NG gets 0 with heal_ng set, only for the HP slot. The MP
            // slot is still computed.
            if( head_ng_enable && pTarget.IsState(StateLabel.DEB_HP_HEAL_NG) && pSkillDB.DamageTarget[i] == eDamageTarget.HP ){ //ヒール無効
                m_DamageInfo[i].damage = 0;
                m_DamageInfo[i].heal_ng = true;
                continue;
            }

            int param = DF.DAMAGE_NONE;
            if( pSkillDB.DamageParam[i] == eDamageParam.PARAM_A_MATH ||
                pSkillDB.DamageParam[i] == eDamageParam.PARAM_A ){ param = GetParamA(m_SkillLv); }
            if( pSkillDB.DamageParam[i] == eDamageParam.PARAM_B_MATH ||
                pSkillDB.DamageParam[i] == eDamageParam.PARAM_B ){ param = GetParamB(m_SkillLv); }

            // The user's one-turn heal bonus is added before the percentage step, so for _MATH
            // kinds it raises the percentage, not the final amount.
            if( pUse.IsState(StateLabel.ONE_HEAL_UP) ){
                param += pUse.GetStateParamA(StateLabel.ONE_HEAL_UP);
            }

            // _MATH kinds read param as a percentage of the target's matching parameter, with
            // integer division. Example: ParamA 30 and a target HP parameter of 500 give
            // 30*500/100 = 150.
            if( pSkillDB.DamageParam[i] == eDamageParam.PARAM_A_MATH ||
                pSkillDB.DamageParam[i] == eDamageParam.PARAM_B_MATH ){
                if( pSkillDB.DamageTarget[i] == eDamageTarget.HP ){
                    param = param * pTarget.GetParam(eCharaParam.HP) / 100;
                }

                if( pSkillDB.DamageTarget[i] == eDamageTarget.MP ){
                    param = param * pTarget.GetParam(eCharaParam.MP) / 100;
                }
            }
            m_DamageInfo[i].damage = param;
        }

        return m_DamageInfo;
    }

    //★☆★★スキルターゲットの判定（FUNC_ID == 0)★★☆★

    public virtual bool       TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        // An override other than NONE replaces the skill's own target type. The same override is
        // passed on to the character overload.
        eTargetType target_type = m_SkillDB.TargetType;
        if( override_type != eTargetType.NONE ){ target_type = override_type; }

        switch(target_type)
        {
        case eTargetType.E:
        case eTargetType.P1:
        case eTargetType.P2:
        case eTargetType.M:
        case eTargetType.ALL:
            // Character target types look up whoever stands on the cell. A null map gives a null
            // target, which the character check rejects.
            CharaInfo pTarget = (pTargetMap == null) ? null : pTargetMap.GetCharaInfo();
            return TargetCheck(pUse, pTarget, override_type);
        
        // Ground targeting needs only a map cell with a chip, whoever is on it. The character
        // overload always rejects T, so ground skills must be checked through this overload.
        case eTargetType.T:
            if( pTargetMap == null || pTargetMap.pMapChip == null ){ return false; }
            return true;
        
        default: return false;
        }
    }

    public virtual bool       TargetCheck(CharaInfo pUse, CharaInfo pTarget, eTargetType override_type = eTargetType.NONE)
    {
        eTargetType target_type = m_SkillDB.TargetType;
        if( override_type != eTargetType.NONE ){ target_type = override_type; }

        switch(target_type)
        {
        // Each character case needs a target placed on the map. They then differ only in side and
        // self: E needs a different UType, P1 the same UType with self allowed, P2 the same UType
        // without self, M only self, ALL any side.
        case eTargetType.E:       //敵
            if( pTarget == null ){ return false; }
            if( pTarget.s.BattleFlag != eBattleChara.MAP ){ return false; }
            if( pUse.s.UType == pTarget.s.UType ){ return false; }
            return true;

        case eTargetType.P1:      //プレイヤー1
            if( pTarget == null ){ return false; }
            if( pTarget.s.BattleFlag != eBattleChara.MAP ){ return false; }
            if( pUse.s.UType != pTarget.s.UType ){ return false; }
            return true;

        case eTargetType.P2:      //プレイヤー2
            if( pTarget == null ){ return false; }
            if( pTarget.s.BattleFlag != eBattleChara.MAP ){ return false; }
            if( pUse.s.UType != pTarget.s.UType || pUse == pTarget ){ return false; }
            return true;

        case eTargetType.M:       //自分
            if( pTarget == null ){ return false; }
            if( pTarget.s.BattleFlag != eBattleChara.MAP ){ return false; }
            if( pUse != pTarget ){ return false; }
            return true;

        case eTargetType.ALL:     //全体
            if( pTarget == null ){ return false; }
            if( pTarget.s.BattleFlag != eBattleChara.MAP ){ return false; }
            return true;

        case eTargetType.T:
            return false;

        default: return false;
        }
    }

    /// <summary>
    /// Defaults for subclasses: no HP cost, always usable, and an AI score of zero.
    /// </summary>
    public virtual int        GetUseHpCost(CharaInfo pUse){ return 0; }
    public virtual bool       UseCheck(CharaInfo pUse){ return true; }
    public virtual int        GetBestScore(CharaInfo pUse, CharaInfo pTarget){ return 0; }

    protected IEnumerator _Knockback_Template(CharaInfo pUse, CharaInfo pTarget, int knockback_par, int knockback_len)
    {
        // The user's knockback enchant adds to the chance before the roll. The knockback coroutine
        // runs only when DF.CheckKnockback passes.
        knockback_par += pUse.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_KNOCKBACK_UP);
        if( !DF.CheckKnockback(pUse, pTarget, knockback_par) ){ yield break; }
        
        yield return pTarget.IKnockBack(pUse, knockback_len);
    }

    protected IEnumerator _IEffectPlay_Template(EffectLabel effect_label, Vector3 start_pos, Vector3 target_pos, float move_speed)
    {
        // With NONE nothing plays and the coroutine ends at once. Otherwise the caller waits until
        // the effect has moved from start to target.
        if( effect_label != EffectLabel.NONE )
        {
            BattleEffectInfo pEffect = new BattleEffectInfo(eEffectTargetType.NONE);
            pEffect.Load(effect_label);
            pEffect.SetPos(null, start_pos, start_pos);
            pEffect.Play(true, true, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            yield return pEffect.IMove(start_pos, target_pos, move_speed);
        }
    }    

    protected bool StateCheck(CharaInfo pTarget, StateLabel state_type, int par)
    {
        return DF.CheckStatePer(pTarget, state_type, par);
    }

    /// <summary>
    /// Tiers add up: each level also clears every lower one. Example: param 3 clears BAD_SLOW,
    /// BAD_POISON and BAD_SILENCE; 0 or less clears nothing.
    /// </summary>
    protected void BadStateHeal(int param, CharaInfo pTarget)
    {
        if( param >= 1 ){ pTarget.DelStateParam(StateLabel.BAD_SLOW); }
        if( param >= 2 ){ pTarget.DelStateParam(StateLabel.BAD_POISON); }
        if( param >= 3 ){ pTarget.DelStateParam(StateLabel.BAD_SILENCE); }
        if( param >= 4 ){ pTarget.DelStateParam(StateLabel.BAD_PARALYZE); }
        if( param >= 5 ){ pTarget.DelStateParam(StateLabel.BAD_DEAD_COUNT); }
    }

    /// <summary>
    /// Uses the same tiers as BadStateHeal but only counts the states the target has. Example:
    /// param 2 on a target with slow and paralyze gives 1.
    /// </summary>
    protected int GetBadStateNum(int param, CharaInfo pTarget)
    {
        int state_num = 0;
        if( param >= 1 && pTarget.IsState(StateLabel.BAD_SLOW) ){ ++state_num; }
        if( param >= 2 && pTarget.IsState(StateLabel.BAD_POISON) ){ ++state_num; }
        if( param >= 3 && pTarget.IsState(StateLabel.BAD_SILENCE) ){ ++state_num; }
        if( param >= 4 && pTarget.IsState(StateLabel.BAD_PARALYZE) ){ ++state_num; }
        if( param >= 5 && pTarget.IsState(StateLabel.BAD_DEAD_COUNT) ){ ++state_num; }
        return state_num;
    }

    protected int GetDeleateBuffNum(CharaInfo pTarget)
    {
        int state_num = 0;
        // Walks every state label from NONE up to, but not including, 212, and counts those whose
        // data row is both a buff and removable and that the target has.
        for( StateLabel state_label = StateLabel.NONE; (int)state_label < 212; ++state_label )
        {
            State pStateDB = ExcelDBController.GetData(state_label);
            if( !pStateDB.buff    ){ continue; }
            if( !pStateDB.remove  ){ continue; }
            if( !pTarget.IsState(state_label) ){ continue; }
            state_num++;
        }
        // These two states are counted on top of the table scan, whatever their own data flags
        // say.
        if( pTarget.IsState(StateLabel.OTH_SUMMON_CHARA   ) ){ ++state_num; }
        if( pTarget.IsState(StateLabel.OTH_ELEMENTAL_CHARA) ){ ++state_num; }
        return state_num;
    }

    protected int GetDeleateDebuffNum(CharaInfo pTarget)
    {
        int state_num = 0;
        // Same scan as GetDeleateBuffNum but for removable debuffs, with no extra states added.
        for( StateLabel state_label = StateLabel.NONE; (int)state_label < 212; ++state_label )
        {
            State pStateDB = ExcelDBController.GetData(state_label);
            if( !pStateDB.debuff  ){ continue; }
            if( !pStateDB.remove  ){ continue; }
            if( !pTarget.IsState(state_label) ){ continue; }
            state_num++;
        }
        return state_num;
    }

    //★☆★★魔獣ゲージ★★☆★

    protected void AddBeastPower(CharaInfo pUse, CharaInfo pTarget, int damage)
    {
    }

    //★☆★★ダメージ計算★★☆★

    public int SetMultiHitDamage(CharaInfo pUse, CharaInfo pTarget, DamageInfo[] damage_info, Skill skillDB)
    {
        // クリティカルフラグ、回避フラグの設定
        bool critical_ok = skillDB.CriticalFlag;
        // DamageMath works on damage_info and returns the array in use from here on. It also gives
        // the miss and critical flags, and the critical flag is later passed to the damage
        // display.
        bool guard_ok = skillDB.GuardFlag;
        damage_info = MBattle.DamageMath(pUse, pTarget, critical_ok, guard_ok, damage_info, out bool miss_flag, out bool critical_flag);
        
        //マジック返し
        bool ref_flag = false;
        // Reflection chances from the state, passives, alternating-turn passives and the equipment
        // enchant are summed into one percentage and rolled once.
        if( skillDB.MagicRef && damage_info[0].damage > 0 ){        //魔法攻撃反射可能
            int percent = 0;
            if( pTarget.IsState(StateLabel.BUF_REF_MAG) ){ percent += pTarget.GetStateParamA(StateLabel.BUF_REF_MAG); }
            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION) ){ percent += pTarget.GetSkillParamA(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION); }

            //ボス２！
            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 1 ){
                percent += pTarget.GetSkillParamC(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN);
            }

            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 1 ){
                percent += pTarget.GetSkillParamC(SkillLabel.SKILL_679_GOLEM_PASSIVE2);
            }

            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_683_GOLEM_PASSIVE6) ){
                percent += pTarget.GetSkillParamA(SkillLabel.SKILL_683_GOLEM_PASSIVE6);
            }

            percent += pTarget.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_MAG);

            if( lorriMex.SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.CheckRandomPercent(percent) ){ ref_flag = true; }
        }

        // A reflected hit moves the full damage to the user and returns 0 at once. The target
        // takes nothing, and no hate, physical reflection or trophy step runs.
        if( ref_flag && !damage_info[0].IsDamageZero() ) {
            pTarget.EffectPlay(EffectLabel.BTL_060_REFLECTION_HIT, eEffecPos.BASE);
            pTarget.SetMessageView(StateLabel.BUF_REF_MAG);
            pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, damage_info[0].damage);
            pUse.AddHP(-damage_info[0].damage);
            pUse.BlockGatsu = true;
            return 0;
        }

        //攻撃された場合の憎しみ計算
        pUse.TmpHateAdd += skillDB.Hate;
        if( !damage_info[0].IsDamageNone() ){ pUse.TmpHateAdd += Mathf.Abs(damage_info[0].damage); }

        //相手が物理反射を持っていた場合

        if( skillDB.PhysicalRef ){
            if( pTarget.IsState(StateLabel.BUF_REF_PYH) ){
                int ref_damage = damage_info[0].damage * pTarget.GetStateParamA(StateLabel.BUF_REF_PYH) / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }

            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION) ){
                int ref_damage = damage_info[0].damage * pTarget.GetSkillParamA(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION) / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }

            //ギル・レグド２戦目
            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 0 ){
                int ref_damage = damage_info[0].damage * pTarget.GetSkillParamB(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }

            //ゴーレム２戦目
            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 0 ){
                int ref_damage = damage_info[0].damage * pTarget.GetSkillParamB(SkillLabel.SKILL_679_GOLEM_PASSIVE2) / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }

            //ゴーレム２戦目
            if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_682_GOLEM_PASSIVE5) ){
                int ref_damage = damage_info[0].damage * pTarget.GetSkillParamA(SkillLabel.SKILL_682_GOLEM_PASSIVE5) / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }

            int equip_enchant_par = pTarget.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_PYH);
            if( equip_enchant_par != 0 ){
                int ref_damage = damage_info[0].damage * equip_enchant_par / 100;
                if( ref_damage > 0 ){
                    pUse.SetDamageView(StateLabel.VIEW_HP_DAMAGE, ref_damage);
                    pUse.AddHP(-ref_damage);
                    pUse.BlockGatsu = true;
                }
            }
        }
        
        // Only the first slot is applied here, to HP or MP according to the skill's first
        // DamageTarget. The same amount is also recorded for trophies.
        if(!damage_info[0].IsDamageNone())
        {
            eCharaParam regi_type = pUse.GetSkillRegiType(skillDB.SkillLabel);
            SystemTextLabel add_regi_label = pTarget.GetAddRegiLabel(regi_type);
            eDamageTarget damage_target = skillDB.DamageTarget[0];
            if( damage_target == eDamageTarget.HP ){ pTarget.SetDamageView(StateLabel.VIEW_HP_DAMAGE, damage_info[0].damage, critical_flag, add_regi_label); pTarget.AddHP(-damage_info[0].damage); }
            if( damage_target == eDamageTarget.MP ){ pTarget.SetDamageView(StateLabel.VIEW_MP_DAMAGE, damage_info[0].damage, critical_flag, add_regi_label); pTarget.AddMP(-damage_info[0].damage); }

            GlobalParam.I.Trophy_SetBattleDamage(pUse, damage_info[0].damage);
        }
        // The return value is the first slot's damage after DamageMath, which may be
        // DF.DAMAGE_NONE when nothing was applied.
        return damage_info[0].damage;
    }

    protected IEnumerator CreateCharaModel(CharaInfo pChara, MapInfo pTargetMap, eDirect set_direct)
    {
        // The HP is set before the model exists, so BattleDataInit and the HP bar see this value.
        pChara.s.HpNow = 9999;

        // The model must finish creating before its attack type, direction and animation are set.
        yield return pChara.CreateMapModel(Vector3.zero);
        pChara.SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1, true);
        pChara.SetDirect(set_direct, true);
        pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
        pChara.BattleDataInit(true);

        // The character is placed on the map before being flagged MAP, which TargetCheck requires
        // before it can be chosen as a target.
        Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, pTargetMap.x, pTargetMap.y, true);
        pChara.s.BattleFlag = eBattleChara.MAP;

        pChara.HpBarSetActive(true);
        pChara.HpBarDrawMap(-1);

        pChara.SetStatusIcon();
    }

    protected void DeleteSummonChara(CharaLabel parent_chara, StateLabel state_label, CharaLabel chara_label)
    {
        // The list shrinks inside this loop. After a Remove the next element moves into slot i, so
        // i is stepped back to check that element as well.
        for( int i = 0; i < GlobalParam.I.BattlePlayerList.Count; ++i )
        {
            CharaInfo pSumChara = GlobalParam.I.BattlePlayerList[i];
            if( pSumChara == null ){ continue; }
            // CharaLabel.NONE matches any summon. Otherwise only that label is removed. A summon
            // belongs to the parent when its state parameter A equals the parent's label as an
            // int.
            if( chara_label != CharaLabel.NONE &&  pSumChara.s.CLabel != chara_label ){ continue; }
            if( !pSumChara.IsState(state_label) ){ continue; }
            if( pSumChara.GetStateParamA(state_label) != (int)parent_chara ){ continue; }
            // The summon is taken off the map grid, marked OFF and hidden, then dropped from both
            // player lists before its controller is destroyed.
            Scene_Battle_Behaviour.R.battle.RemoveMapChara(pSumChara.s.PosX, pSumChara.s.PosY);
            pSumChara.s.BattleFlag = eBattleChara.OFF;
            pSumChara.s.PosX = -2;
            pSumChara.s.PosY = -2;
            pSumChara.SetMapCharaActive(false);
            GlobalParam.I.BattlePlayerList.Remove(pSumChara);
            --i;
            GlobalParam.I.PlayerList.Remove(pSumChara);
            pSumChara.DestroyMapCharaController();
        }
    }

    protected IEnumerator CharaMove_Template(CharaInfo pTarget, int tx, int ty, float move_speed, bool add_height)
    {
        //キャラの移動
        Vector3 now_pos    = pTarget.Model.GetPosition();
        // Converts the grid cell to a world position, so tx and ty are map coordinates, not world
        // ones.
        Vector3 target_pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(tx, ty);

        m_MovePath.SetTarget(now_pos, target_pos, add_height, move_speed);

        // MoveUpdate advances the model one step per frame and returns true on arrival, which ends
        // the coroutine.
        while( !m_MovePath.MoveUpdate(pTarget.Model.transform) ){ yield return null; }
    }
}
