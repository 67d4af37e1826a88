/*
 * Manages a character's status-effect list (adding, stacking, decaying, removing and querying
 * entries in s.Status) and the effects that follow from it, such as summon removal and death
 * handling. It also covers ally and enemy setup, per-battle reset, map placement, HP/MP changes,
 * hate, experience with level-ups, and job points. Most methods share s.Status and s.HpNow/s.MpNow
 * and re-clamp HP and MP against GetParam maxima after they change. The two IEnumerator methods
 * yield across frames while animations, fades and scripts run, so a caller must drive them as
 * coroutines. DeadSummon and the death path of UpdateStateTuenSub also edit the global
 * BattlePlayerList and PlayerList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using lorriMex;

/// <summary>キャラクター情報クラス</summary>
public partial class CharaInfo
{


    // --------------------------------------------------

    #region ▼ 演出用

    /// <summary>MAPモデルを消失させる</summary>
    public System.Collections.IEnumerator DeadSummon()
    {
        // Runs in a fixed order: down animation, HP bar hidden, fade-out, summoner states cleared
        // when no copy of this summon remains, then removal from the map, the lists and the scene.
        SetAnime(eAnimatorTrigger.TriggerDown);

        // Yields one frame per check and resumes once the model reports that the death animation
        // has finished.
        while (Model.GetDeadAnimationBusy() == true)
        {
            yield return null;
        }

        HpBarSetActive(false);

        //消失演出
        SetDeadEffect(EffectLabel.BTL_088_GAME_DEAD);
        // Waits on the fade that SetDeadEffect starts, so the character is gone visually before
        // its map data is removed.
        while (easingLerpDeadAlpha.IsAnimation())
        {
            yield return null;
        }

        //同名召喚が他にいるか調べる
        bool exist_poup = false;
        // Looks for another battle member with the same CLabel. If one exists, the summoner keeps
        // its OTH_SUMMON/OTH_ELEMENTAL state, because the remaining copy still uses it.
        for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; i++)
        {
            CharaInfo pCharaInfo = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[i];
            if (pCharaInfo == this)
            {
                continue;
            }
            if (pCharaInfo.s.CLabel == s.CLabel)
            {
                exist_poup = true;
                break;
            }
        }
        //もうポップしていない場合
        if (exist_poup == false)
        {
            //召喚状態を消す
            for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; i++)
            {
                CharaInfo pCharaInfo = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[i];
                if (pCharaInfo == null)
                {
                    continue;
                }

                //召喚主のバフを消す
                if (pCharaInfo.GetStateParamA(StateLabel.OTH_SUMMON) == (int)s.CLabel)
                {
                    pCharaInfo.DelStateParam(StateLabel.OTH_SUMMON);
                }
                //召喚主のバフを消す
                if (pCharaInfo.GetStateParamA(StateLabel.OTH_ELEMENTAL) == (int)s.CLabel)
                {
                    pCharaInfo.DelStateParam(StateLabel.OTH_ELEMENTAL);
                }
            }
        }

        //マップ情報から削除
        Scene_Battle_Behaviour.R.battle.RemoveMapChara(s.PosX, s.PosY);
        s.BattleFlag = eBattleChara.OFF;
        s.PosX = -2;
        s.PosY = -2;

        SetMapCharaActive(false);

        //味方リストから削除
        SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Remove(this);
        SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Remove(this);

        // Runs last, after every read of this character's state and model.
        DestroyMapCharaController();

    } // DeadSummon()

    #endregion

    // --------------------------------------------------

    #region ▼ ターン AI

    /// <summary>状態異常更新関数</summary>
    public System.Collections.IEnumerator UpdateStateTuenSub(eTurnType turn_type, int direct = -1)
    {
        // Adds direct (default -1) to the Turn of each entry whose TType matches turn_type. For
        // example, Turn 1 becomes 0, and the entry expires and is removed with its model effect. A
        // summon's expiry or a player's death count ends the coroutine right away, leaving later
        // entries, the HP/MP clamp and the icon refresh untouched.
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].TType == turn_type)
            {
                s.Status[i].Turn += direct;
                if (s.Status[i].Turn <= 0)
                {
                    s.Status[i].Turn = 0;

                    // An expired death count zeroes HP and then falls through to the normal
                    // removal below.
                    if (s.Status[i].label == StateLabel.BAD_DEAD_COUNT)
                    {
                        s.HpNow = 0;
                    }

                    //呼び出した仲間を削除する
                    if (s.Status[i].label == StateLabel.OTH_SUMMON_CHARA)
                    {
                        // DeadSummon removes this character from the battle entirely, so nothing
                        // after it may touch this character's lists.
                        yield return DeadSummon();
                        yield break;
                    }

                    //死亡カウント時
                    if (s.Status[i].label == StateLabel.OTH_DEAD && s.UType == eUType.PLAYE)
                    {
                        RurleDeadPlayInfo pScpInfo = GetDeadPlayScpInfo(true);
                        if (pScpInfo != null)
                        {
                            //スクリプトを設定
                            SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.NONE;
                            SingletonMonoBehaviour<ScpManager>.I.SetData(pScpInfo.scpLabel);
                            while (SingletonMonoBehaviour<ScpManager>.I.isEnable())
                            {
                                yield return null;
                            }
                        }

                        HpBarSetActive(false);

                        //消失演出
                        SetDeadEffect(EffectLabel.BTL_089_GAME_OUT);
                        while (easingLerpDeadAlpha.IsAnimation())
                        {
                            yield return null;
                        }

                        //マップ情報から削除
                        Scene_Battle_Behaviour.R.battle.RemoveMapChara(s.PosX, s.PosY);
                        s.BattleFlag = eBattleChara.OFF;
                        s.PosX = -2;
                        s.PosY = -2;

                        MBattle.DellChara(this);

                        yield break;
                    }

                    //タイマン状態の時に消えたら他の解除
                    if (s.Status[i].label == StateLabel.BUF_TAIMAN)
                    {
                        // When BUF_TAIMAN expires on this character, TaimanDelStateAll runs on the
                        // battle, which acts beyond this character.
                        Scene_Battle_Behaviour.R.battle.TaimanDelStateAll();
                    }

                    // Reads the label from the entry, so it must come before RemoveAt.
                    Model.DelStateEffect(s.Status[i].label);


                    // Steps the index back after removal so the entry shifted into slot i is not
                    // skipped.
                    s.Status.RemoveAt(i);
                    i--;
                    continue;
                }

                //召喚主が更新される場合
                if (s.Status[i].label == StateLabel.OTH_SUMMON_CHARA)
                {
                    // For a summon still alive, copies its remaining Turn into ParamB of each
                    // summoner's OTH_SUMMON entry. For example, 3 turns left gives the summoner
                    // ParamB 3.
                    for (int j = 0; j < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; j++)
                    {
                        CharaInfo pCharaInfo = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[j];
                        //自分が召喚された仲間だった
                        if (pCharaInfo != null && pCharaInfo.GetStateParamA(StateLabel.OTH_SUMMON) == (int)s.CLabel)
                        {
                            CharaStatusInfo pStatusInfo = pCharaInfo.GetStateInfo(StateLabel.OTH_SUMMON);
                            if (pStatusInfo != null)
                            {
                                pStatusInfo.ParamB = s.Status[i].Turn;
                            }
                        }
                    }
                }

            }
        }

        //最大HP制限処理
        int hp_max = GetParam(eCharaParam.HP);
        if (s.HpNow > hp_max)
        {
            s.HpNow = hp_max;
        }

        int mp_max = GetParam(eCharaParam.MP);
        if (s.MpNow > mp_max)
        {
            s.MpNow = mp_max;
        }

        // Refreshes icons once, after all entries have been changed.
        SetStatusIcon();
    } // UpdateStateTuenSub()

    #endregion

    // --------------------------------------------------

    #region ▼ 汎用関数

    //------------------------------------------------------------------------------------------------------

    /// <summary>所持している状態異常の情報を返す</summary>
    public CharaStatusInfo GetStateInfo(StateLabel label)
    {
        // Returns only the first entry with this label, although several entries of one label can
        // exist when their parameters differ. Returns null when there is none.
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].label == label)
            {
                return s.Status[i];
            }
        }
        return null;
    }

    /// <summary>所持している状態異常の情報を返す</summary>
    public CharaStatusInfo GetStateInfo(StateLabel label, int param_a, int param_b, eTurnType ttype)
    {
        // Matches on all four of label, ParamA, ParamB and TType; this is how non-bad states are
        // told apart when stacking.
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].label != label)
            {
                continue;
            }

            if (s.Status[i].ParamA != param_a)
            {
                continue;
            }

            if (s.Status[i].ParamB != param_b)
            {
                continue;
            }

            if (s.Status[i].TType != ttype)
            {
                continue;
            }

            return s.Status[i];
        }
        return null;
    }

    //------------------------------------------------------------------------------------------------------

    public void SetStateParam(StateLabel label, int param_a, eTurnType ttype = eTurnType.ALL, int turn = 1, CharaInfo pUse = null, bool view = true)
    {
        // Forwards with param_b fixed at 0.
        SetStateParam(label, param_a, 0, ttype, turn, pUse, view);
    }

    /// <summary/>
    public void SetStateParam(StateLabel label, int param_a, int param_b, eTurnType ttype = eTurnType.ALL, int turn = 1, CharaInfo pUse = null, bool view = true)
    {
        // Turn extension applies only to TURN-type states with ClockSpinningMax > 0 and a user who
        // has passive 331. A buff adds the skill's ParamA, a debuff adds its ParamB (both if both
        // flags are set), and the result is capped. For example, turn 3 plus 2 with a max of 4
        // gives 4.
        State pState = ExcelDBController.GetData(label);

        CharaStatusInfo pStatusInfo = null;

        //カウンタースピニングで引数増加の場合
        if (ttype == eTurnType.TURN && pState.ClockSpinningMax > 0)
        {
            if (pUse != null && pUse.IsPassiveSkillToEquip(SkillLabel.SKILL_331_CLOCKER_TURNPLUS) == true)
            {
                if (pState.buff == true)
                {
                    turn += pUse.GetSkillParamA(SkillLabel.SKILL_331_CLOCKER_TURNPLUS);
                }
                if (pState.debuff == true)
                {
                    turn += pUse.GetSkillParamB(SkillLabel.SKILL_331_CLOCKER_TURNPLUS);
                }
                if (turn >= pState.ClockSpinningMax)
                {
                    turn = pState.ClockSpinningMax;
                }
            }
        }

        //バフNGのデバフ
        if (pState.buff == true && IsState(StateLabel.DEB_BUFF_NG) == true && turn > 0)
        {
            return;
        }

        //全属性判正の場合
        if (pState.bad == true)
        {
            //同じ状態異常の場合
            pStatusInfo = GetStateInfo(label);
        }
        else
        {
            //完全に同じ状態異常の場合
            pStatusInfo = GetStateInfo(label, param_a, param_b, ttype);
        }

        //状態異常が付与されていない場合
        if (pStatusInfo == null)
        {
            s.Status.AddEx(new CharaStatusInfo(label, param_a, param_b, ttype, turn));
        }
        else
        {
            //毒死は弱い状態異常と上書き判定する
            if (label == StateLabel.BAD_DEAD_COUNT && pStatusInfo.Turn > turn)
            {
                pStatusInfo.Turn = turn;
            }
            else
            if (label != StateLabel.BAD_DEAD_COUNT && pStatusInfo.Turn < turn)
            {
                pStatusInfo.Turn = turn;
            }
        }

        //ダメージポップ表示
        if (view && string.IsNullOrEmpty(pState.ViewText.ja) == false)
        {
            SetDamageView(label, 0);
        }

        //エフェクト表示
        SetStateEffect(label);

    } // SetStateParam()

    /// <summary>モデルに状態異常エフェクトを付与する</summary>
    public void SetStateEffect(StateLabel label)
    {
        // Does nothing for states whose EffectLabel is NONE.
        State pState = ExcelDBController.GetData(label);
        if (pState.EffectLabel != EffectLabel.NONE)
        {
            Model.SetStateEffect(label, pState.EffectLabel);
        }
    }

    /// <summary>指定した状態異常を解除する</summary>
    public bool DelStateParam(StateLabel label)
    {
        // Removes every entry with this label, including all stacked parameter variants. When none
        // is found it returns false and leaves the model effect as it was.
        bool delete = false;
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].label == label)
            {
                s.Status.RemoveAt(i);
                i--;
                delete = true;
            }
        }

        //消失してない場合
        if (delete == false)
        {
            return false;
        }

        //死亡カウント時
        if (label == StateLabel.BAD_DEAD_COUNT)
        {
            SetStatusIcon();
        }

        Model.DelStateEffect(label);

        return true;

    } // DelStateParam()

    /// <summary>１話限り発動スキルの状態異常をリストアップし、消去する</summary>
    public void DelOneStateAll()
    {
        //一話限り持続の状態異常を消去する
        for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.oneStateList.Count; i++)
        {
            // Removes each label listed in the global oneStateList, ignoring whether this
            // character had it.
            DelStateParam(SingletonMonoBehaviour<GlobalParam>.I.oneStateList[i]);
        }
    }

    /// <summary>すべてのバフ状態異常を削除する</summary>
    public bool RemoveBuffStateAll(bool summon_dead)
    {
        bool rm = false;

        //バフ状態異常のみ消去する
        for (StateLabel label = 0; (int)label < 212; label++)
        {
            State pState = ExcelDBController.GetData(label);
            if (pState.buff == true && pState.remove == true && DelStateParam(label) == true)
            {
                rm = true;
            }
        }

        if (rm == true)
        {
            if (s.HpNow > GetParam(eCharaParam.HP))
            {
                s.HpNow = GetParam(eCharaParam.HP);
            }
            if (s.MpNow > GetParam(eCharaParam.MP))
            {
                s.MpNow = GetParam(eCharaParam.MP);
            }
        }

        //召喚系は死ぬ
        if (summon_dead == true)
        {
            // With summon_dead, a summoned or elemental character gets BlockGatsu set and HP
            // zeroed, and returns true even if no buff was removed.
            if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
            {
                BlockGatsu = true;
                s.HpNow = 0;
                rm = true;
            }
            if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
            {
                BlockGatsu = true;
                s.HpNow = 0;
                rm = true;
            }
        }

        return rm;
    }

    /// <summary>すべてのデバフ状態異常を削除する</summary>
    public bool RemoveDebuffStateAll()
    {
        bool rm = false;

        //デバフ状態異常のみ消去する
        for (StateLabel label = 0; (int)label < 212; label++)
        {
            State pState = ExcelDBController.GetData(label);
            if (pState.debuff == true && pState.remove == true && DelStateParam(label) == true)
            {
                rm = true;
            }
        }

        return rm;
    }

    /// <summary/>
    public void SubStateParam(StateLabel label, int param_a)
    {
        // Acts only on the first entry with this label. ParamA is floored at 0, so 5 minus 8 gives
        // 0.
        CharaStatusInfo pStatusInfo = GetStateInfo(label);
        if (pStatusInfo == null)
        {
            return;
        }

        pStatusInfo.ParamA -= param_a;
        if (pStatusInfo.ParamA < 0)
        {
            pStatusInfo.ParamA = 0;
        }
    }

    /// <summary/>
    public void AddStateParam(StateLabel label, int param_a, int param_a_max)
    {
        // Acts only on the first entry with this label. ParamA is capped at param_a_max, so 8 plus
        // 5 with a max of 10 gives 10.
        CharaStatusInfo pStatusInfo = GetStateInfo(label);
        if (pStatusInfo == null)
        {
            return;
        }

        pStatusInfo.ParamA += param_a;
        if (pStatusInfo.ParamA > param_a_max)
        {
            pStatusInfo.ParamA = param_a_max;
        }
    }

    /// <summary>指定した状態異常のターン数を１減らす</summary>
    public void SubStateTurn(StateLabel label)
    {
        // Counts down the first matching entry. When it reaches 0, DelStateParam removes every
        // entry with that label, not only this one.
        CharaStatusInfo pStatusInfo = GetStateInfo(label);
        if (pStatusInfo == null)
        {
            return;
        }

        pStatusInfo.Turn--;
        if (pStatusInfo.Turn <= 0)
        {
            DelStateParam(label);
        }
    }

    /// <summary/>
    public bool IsActiveState(CharaStatusInfo pStatusInfo)
    {
        // True when this entry's ParamA equals the value GetStateParamA picks for its label. For
        // example, with entries 10 and 20 only the 20 entry is active.
        if (pStatusInfo == null || pStatusInfo.label == StateLabel.NONE)
        {
            return false;
        }

        return (GetStateParamA(pStatusInfo.label) == pStatusInfo.ParamA);
    }

    /// <summary>特定の状態異常の効果値を返す 同じ状態異常で違う値の場合Maxを返す</summary>
    public int GetStateParamA(StateLabel label)
    {
        // Returns 0 when the label is absent. Values of one sign give the largest magnitude: 10
        // and 20 give 20, and -5 and -15 give -15. With mixed signs the result depends on list
        // order: 10 then -30 gives -30, while -30 then 10 gives 10.
        int v = 0;
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].label != label)
            {
                continue;
            }
            if (s.Status[i].ParamA > 0 && v < s.Status[i].ParamA)
            {
                v = s.Status[i].ParamA;
            }
            if (s.Status[i].ParamA < 0 && v > s.Status[i].ParamA)
            {
                v = s.Status[i].ParamA;
            }
        }
        return v;
    }

    /// <summary>特定の状態異常の効果値を返す 同じ状態異常で違う値の場合Maxを返す</summary>
    public int GetStateParamB(StateLabel label)
    {
        // Same selection as GetStateParamA, applied to ParamB.
        int v = 0;
        for (int i = 0; i < s.Status.Count; i++)
        {
            if (s.Status[i].label != label)
            {
                continue;
            }
            if (s.Status[i].ParamB > 0 && v < s.Status[i].ParamB)
            {
                v = s.Status[i].ParamB;
            }
            if (s.Status[i].ParamB < 0 && v > s.Status[i].ParamB)
            {
                v = s.Status[i].ParamB;
            }
        }
        return v;
    }

    /// <summary>指定した状態異常のターン数を返す</summary>
    public int GetStateTurn(StateLabel label)
    {
        // Reads the first matching entry only, and returns 0 when the label is absent.
        CharaStatusInfo pStatusInfo = GetStateInfo(label);
        if (pStatusInfo == null)
        {
            return 0;
        }
        return pStatusInfo.Turn;
    }

    /// <summary/>
    public int GetStateTypeNum(eStateIconType label)
    {
        int num = 0;

        // Counts entries, not labels, so stacked variants of one state each count. Hidden states
        // are skipped, and a state flagged in several categories counts under each of them.
        for (int i = 0; i < s.Status.Count; i++)
        {
            State pState = ExcelDBController.GetData(s.Status[i].label);
            if (pState.view == false)
            {
                continue;
            }

            if (label == eStateIconType.BUFF && pState.buff == true)
            {
                num++;
            }
            if (label == eStateIconType.DEBUFF && pState.debuff == true)
            {
                num++;
            }
            if (label == eStateIconType.BAD && pState.bad == true)
            {
                num++;
            }
            if (label == eStateIconType.OTHER && pState.other == true)
            {
                num++;
            }
        }

        return num;

    }

    #endregion

    // --------------------------------------------------

    #region ▼ 初期化

    /// <summary>キャラクターデータ初期化 味方データ用</summary>
    public void InitCharaData(CharaLabel chara_label, int lv = -1, bool set_flag = false, int set_skill_lv = -1, RandomNameLabel random_label = RandomNameLabel.NONE, JobLabel job1 = JobLabel.NONE, JobLabel job2 = JobLabel.NONE)
    {
        // Resets through s.Initialize and then fills in from the master Chara row. A positive lv
        // overrides the master level. A random name also replaces both jobs with job1/job2, even
        // when they are NONE.
        s.Initialize();

        s.UType = eUType.PLAYE;
        s.CLabel = chara_label;
        s.ELabel = EnemyLabel.NONE;
        s.SetName = null;

        //マスター情報取得
        Chara pChara = ExcelDBController.GetData(s.CLabel);

        //初期化
        s.JobLabel[0] = pChara.MainJob;
        s.JobLabel[1] = pChara.SubJob;

        s.FaithGodLabel = pChara.FaithGod;
        s.Lv = pChara.Lv;
        if (lv > 0)
        {
            s.Lv = lv;
        }

        //ランダムネーム
        s.RandomName = RandomNameLabel.NONE;
        if (random_label != RandomNameLabel.NONE)
        {
            RandomName pRandom = ExcelDBController.GetData(random_label);
            s.RandomName = pRandom.RandomNameLabel;

            s.JobLabel[0] = job1;
            s.JobLabel[1] = job2;
        }

        //味方AI
        s.aiType = pChara.InitAIType;

        // Four equipment slots are loaded from the master row before SetEquipRuneList reads them.
        // The job and skill setup then comes before the skill lists are built from it and passives
        // are auto-equipped.
        for (int i = 0; i < 4; i++)
        {
            s.EquipInfo[i].Initialize();
            s.EquipInfo[i].Label4 = pChara.Equip[i];
        }

        SetEquipRuneList();

        InitializeJob(s.CLabel, set_flag);
        InitializeSkill(s.CLabel, set_skill_lv);

        SetActiveSkillList();
        SetPassiveSkillList();

        AutoEquipPassiveSkill();


    } // InitCharaData()


    /// <summary>キャラクターデータ初期化 レアキャラ抽選用</summary>
    public void InitCharaData(EnemyLabel enemy_label, int lv)
    {
        // Builds a MAP_ENEMY in memory with all nine flags at 0 except indices 3 and 4, which are
        // set to 1, and runs the full enemy initialization on it.
        MAP_ENEMY pMapEnemy = new MAP_ENEMY();
        pMapEnemy.EnemyLabel = enemy_label;
        pMapEnemy.Lv1 = lv;
        pMapEnemy.Direct = eDirect.U;
        pMapEnemy.MapEditorID = 0;
        pMapEnemy.AIGroup = 0;
        pMapEnemy.AIType = 0;
        for (int i = 0; i < 9; i++)
        {
            pMapEnemy.Flag2[i] = 0;
        }
        pMapEnemy.Flag2[3] = 1;
        pMapEnemy.Flag2[4] = 1;
        InitCharaData(pMapEnemy, true);

    } // InitCharaData()


    /// <summary>キャラクターデータを読み込み</summary>
    public void LoadEnemyData()
    {
        //初期化
        s.JobList.Clear();
        // Rebuilds jobs and skills from the existing s.ELabel without touching statuses, HP,
        // equipment or identity.
        ActiveSkillList.Clear();
        PassiveSkillList.Clear();

        SetEquipRuneList();
        InitializeJob(s.ELabel);
        InitializeSkill(s.ELabel);

        SetActiveSkillList();
        SetPassiveSkillList();

        AutoEquipPassiveSkill();
    }

    /// <summary>キャラクターデータ初期化 敵データ用</summary>
    public void InitCharaData(MAP_ENEMY pMapEnemy, bool initialize = true)
    {

        //マスター情報取得
        Enemy pEnemy = ExcelDBController.GetData(pMapEnemy.EnemyLabel);

        // With initialize false, nothing from pMapEnemy is copied; only the job, skill and passive
        // lists are rebuilt below.
        if (initialize)
        {
            //初期化
            s.Initialize();

            s.UType = eUType.ENEMY;
            s.CLabel = CharaLabel.NONE;
            s.ELabel = pMapEnemy.EnemyLabel;
            s.SetName = null;

            s.JobLabel[0] = pEnemy.MainJob;
            s.JobLabel[1] = pEnemy.SubJob;

            s.FaithGodLabel = pEnemy.FaithGod;
            s.Lv = pMapEnemy.Lv1;
            s.Direct = pMapEnemy.Direct;

            s.aiType = pEnemy.AITypeLabel;

            s.MapEditorID = pMapEnemy.MapEditorID;
            s.GmpAIGroup = pMapEnemy.AIGroup;
            s.MmeAIType = (eAIType)pMapEnemy.AIType;

            s.RandomName = RandomNameLabel.NONE;
            if (pEnemy.RandomName != CharaTribeLabel.NONE)
            {
                // The tribe from the master row is turned into a concrete name through
                // GlobalParam.
                s.RandomName = SingletonMonoBehaviour<GlobalParam>.I.GetRandomName(pEnemy.RandomName);
            }

            // Copies all nine map flags into CharaFlag.
            for (int i = 0; i < 9; i++)
            {
                s.CharaFlag[i] = pMapEnemy.Flag2[i];
			}
		} // if

		if (initialize)
		{
			for (int i = 0; i < 4; i++)
			{
				s.EquipInfo[i].Initialize();
				s.EquipInfo[i].Label4 = pEnemy.Equip[i];
			}
		}

		//初期化
		s.JobList.Clear();
        ActiveSkillList.Clear();
        PassiveSkillList.Clear();

        SetEquipRuneList();
        InitializeJob(s.ELabel);
        InitializeSkill(s.ELabel);

        SetActiveSkillList();
        SetPassiveSkillList();

        AutoEquipPassiveSkill();

        //最大HPで登場
        if (initialize)
		{
			// HP is filled only after the job, skill and passive setup above, so the maximum is
			// read after that setup.
			s.HpNow = GetParam(eCharaParam.HP);
		}

    } // InitCharaData()

    #endregion

    // --------------------------------------------------

    #region ▼ 開始パラメータ


    /// <summary>初期化</summary>
    public void BattleDataInit(bool initialize)
    {
        // With initialize true, statuses, counters, position and hate are reset and HP/MP are
        // refilled. With false these are kept, but movement, temporary attack and defense
        // modifiers, cover links and model visuals are still reset.
        if (initialize)
        {
            //初期化
            s.Status.Clear();
            s.BattleFlag = eBattleChara.NONE;
            s.FuncNum = 0;
            s.FuncActv = true;
            s.FuncMove = true;
            s.isDeffence = false;
            s.DeadFlag = false;
            s.PosX = 0;
            s.PosY = 0;
            s.WaitBonusFlag = false;

            s.Hate = 0;
            //他人を狙うスキル持ちだったら
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET) == true)
            {
                // Hate starts at passive 563's value, and AddHate refuses to change hate for
                // characters with this passive, so it stays there for the battle.
                s.Hate = GetSkillParamA(SkillLabel.SKILL_563_OTHER_TARGET);
            }
            s.WaitBonusNum = 0;

            s.TrapUse_Poison = 0;
            s.TrapUse_Tiger = 0;
            s.TrapUse_Mine = 0;

            s.PassiveDuraid = 0;
            s.PassiveKing1 = 0;
            s.PassiveGreatSage1 = 0;
            s.PassiveElementalFire = 0;
            s.PassiveElementalWater = 0;
            s.PassiveElementalAir = 0;
            s.PassiveGolem1 = 0;
            s.SubMpReco = 0;

            s.AIMoveWait = 0;

            s.Boost = false;

            s.SummonNum = 0;

            for (int i = 0; i < s.OrderID.Length; i++)
            {
                s.OrderID[i] = 0;

            }
        }
        scpCreateFlag = false;
        easingLerpScpAlpha.Stop();
        easingLerpScpRot.Stop();

        DamegeDirect = eDirect.U;

        SetMoveSpeed(DF.WALK_NORMAL, DF.WALK_DEAD);
        SetRunSpeed(DF.RUN_NORMAL, DF.RUN_DEAD);

        TargtX = 0;
        TargtY = 0;

        m_MoveList.Clear();
        m_DirectList.Clear();
        m_MoveStart = Vector3.zero;
        m_MoveTarget = Vector3.zero;
        m_SweiWait = 0;

        AddAtkNum = 0;
        AddDefNum = 0;
        HeigtAtk = 0;
        DirectAtk = 0;
        DirectHit = 0;
        SetAtk = 0;
        SetDef = 0;
        SetHit = 0;
        SetAvd = 0;

        Gatsu = false;
        pKabaware = null;
        pKabai = null;

        //モデル情報
        if (Model != null)
        {
            Model.statusIconController.SetDisable();
            Model.canvasFont.SetDisable();
            // Clears visible state effects even when initialize is false and the status entries
            // are kept.
            Model.ClearStateEffect();
        }

        //HPMP
        if (initialize)
        {
            // Refilled after Status.Clear, so the maxima are read with no states applied.
            s.HpNow = GetParam(eCharaParam.HP);
            s.MpNow = GetParam(eCharaParam.MP);
        }
    } // BattleDataInit()

    #endregion 開始パラメータ

    // --------------------------------------------------

    #region ▼ 座標

    public void SetPosition(Vector2Int _pos)
    {
        SetPosition(_pos.x, _pos.y);
    }

    /// <summary>
    /// Does nothing, and leaves PosX/PosY unchanged, when there is no model or no battle scene. The
    /// world position is computed before the grid coordinates are stored.
    /// </summary>
    public void SetPosition(int _map_x, int _map_y)
    {
        if (Model == null)
        {
            return;
        }
        if (Scene_Battle_Behaviour.R == null)
        {
            return;
        }

        Vector3 map_pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(this, _map_x, _map_y);

        s.PosX = _map_x;
        s.PosY = _map_y;

        SetPositionModel(map_pos);
    }

    #endregion 座標

    // --------------------------------------------------

    #region ▼ 各ステータス

    /// <summary/>
    public void AddHP(int add)
    {
        // With mana barrier, damage is taken from MP first. For example, MP 60 and -50 leaves MP
        // 10 and no HP loss, while MP 30 and -50 leaves MP 0 and -20 to HP.
        if (IsState(StateLabel.BUF_MANA_BARRIER) == true && add < 0)
        {
            if (s.MpNow > 0)
            {
                if (s.MpNow >= (-add))
                {
                    AddMP(add);
                    add = 0;
                }
                else
                {
                    add += s.MpNow;
                    s.MpNow = 0;
                }
                SetMessageView(StateLabel.BUF_MANA_BARRIER);
            }
        }

        if (add < 0 && IsPassiveSkillToEquip(SkillLabel.SKILL_268_MAGE_DMGMPRECOVERY) == true)
        {
            // add is negative here, and the passive's rate is stored negative as the game's other
            // recovery values are, so v is positive and this passive raises MP in proportion to
            // the damage. For example, -50 damage at -20 gives +10 MP.
            int v = (add * GetSkillParamA(SkillLabel.SKILL_268_MAGE_DMGMPRECOVERY) / 100);
            AddMP(v);
        }

        // The dying state is taken before and after the change, so the animation switches only
        // when HP crosses the threshold.
        bool isDying1 = isDying();

        int hp_max = GetParam(eCharaParam.HP);

        // HP stays between 0 and the current maximum.
        s.HpNow = Mathf.Clamp(s.HpNow + add, 0, hp_max);

        if (add != 0)
        {
            // The bar is redrawn only for a nonzero change, including damage fully absorbed by the
            // barrier, which leaves add at 0.
            HpBarDrawMap(-1);
        }

        bool isDying2 = isDying();
        if (isDying1 != isDying2)
        {
            SetAnime(eAnimatorTrigger.TriggerAnimChange);
        }

    }

    /// <summary/>
    public void AddMP(int add)
    {
        // MP stays between 0 and the current maximum.
        int mp_max = GetParam(eCharaParam.MP);
        s.MpNow = Mathf.Clamp(s.MpNow + add, 0, mp_max);
    }

    /// <summary/>
    public int GetUseMP(SkillLabel skill_label, int select_lv = -1)
    {
        // A select_lv of -1 uses the character's learned level. The base cost is scaled by passive
        // 350 and then shifted by the enchant value. For example, 20 MP with 25 gives 20*75/100 =
        // 15, and an enchant of -3 makes it 12.
        SkillFuncBase pSkillFunc = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(skill_label);
        Skill pSkill = pSkillFunc.GetDB();

        if (select_lv == -1)
        {
            select_lv = GetCharaSkillInfo(skill_label).GetLv();
        }

        int use_mp = pSkill.Mp[select_lv];

        int cost_hp = pSkillFunc.GetUseHpCost(this);

        if (use_mp > 0)
        {
            int per = 100;
            if (IsPassiveSkillToEquip(SkillLabel.SKILL_350_ALCHEMIST_MPCOSTDOWN) == true)
            {
                per -= GetSkillParamA(SkillLabel.SKILL_350_ALCHEMIST_MPCOSTDOWN);
            }
            use_mp = (use_mp * per) / 100;

            use_mp += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_USEMP_DW);
            // A skill that costs MP never drops below 1. Zero-cost skills skip this block and stay
            // at 0.
            if (use_mp <= 0)
            {
                use_mp = 1;
            }
        }

        // Only logs when a non-special skill costs neither MP nor HP; the value is still returned.
        if (pSkill.SpecialSkill <= 0 && use_mp <= 0 && cost_hp <= 0)
        {
            Debug.LogError("消費MPが0のスキルがあります[" + skill_label.ToString() + "] Lv = " + select_lv.ToString());
        }

        return use_mp;

    } // GetUseMP()


    /// <summary>スキル、装備者を狙いやすくする</summary>
    public void AddHate(int add)
    {
        // Characters with passive 563 or with 0 HP gain no hate. Otherwise hate is kept between 0
        // and 999.
        if (IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET) == true)
        {
            return;
        }
        if (s.HpNow == 0)
        {
            return;
        }

        s.Hate += add;
        if (s.Hate < 0)
        {
            s.Hate = 0;
        }
        if (s.Hate > 999)
        {
            s.Hate = 999;
        }
    }

    /// <summary>ダメージからヘイトを追加する</summary>
    public void AddHateParam(int base_param, int damage)
    {
        // Negative damage counts as 0. For example, base 10, damage 40 and per 20 give
        // (10+20)*120/100 = 36, while a negative per lowers the gain.
        if (damage < 0)
        {
            damage = 0;
        }

        int per = 0;

        per += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HATE_ADD_UP);

        if (IsPassiveSkillToEquip(SkillLabel.SKILL_030_ARCHER_HATEDOWN) == true)
        {
            per += GetSkillParamA(SkillLabel.SKILL_030_ARCHER_HATEDOWN);
        }

        int add = ((base_param + (damage / 2)) * (100 + per) / 100);

        AddHate(add);
    }


    /// <summary>キャラが瀕死状態か？</summary>
    public bool isDying(bool dead_check = false)
    {
        // By default 0 HP counts as dying; with dead_check, a dead character returns false.
        if (dead_check == true && s.HpNow <= 0)
        {
            return false;
        }

        int hp_max = GetParam(eCharaParam.HP);
        if (s.HpNow <= (hp_max * DF.DYING_PAR / 100))
        {
            return true;
        }

        return false;
    }

    /// <summary>戦闘フェースで防御しているか？</summary>
    public bool isGuard()
    {
        // Either the guard stance state or the defence flag set in the battle phase counts as
        // guarding.
        if (IsState(StateLabel.BUF_GUARD_STANCE) == true)
        {
            return true;
        }
        return s.isDeffence;
    }

    //------------------------------------------------------------------------------------------------------

    /// <summary>敵を倒したときの獲得経験値</summary>
    public int GetExp(CharaInfo pTarget, bool is_dead)
    {
        // Enemies earn nothing. The level gap (target minus self) picks a row, and gaps beyond ±5
        // share the end rows. For example, target 12 against self 9 gives EXP_P3, and a gap of 0
        // stays EXP_BASE.
        if (s.UType == eUType.ENEMY)
        {
            return 0;
        }

        int sub_lv = pTarget.s.Lv - s.Lv;
        ExpLabel label = ExpLabel.EXP_BASE;

        if (sub_lv >= 5)
        {
            label = ExpLabel.EXP_P5;
        }
        if (sub_lv == 4)
        {
            label = ExpLabel.EXP_P4;
        }
        if (sub_lv == 3)
        {
            label = ExpLabel.EXP_P3;
        }
        if (sub_lv == 2)
        {
            label = ExpLabel.EXP_P2;
        }
        if (sub_lv == 1)
        {
            label = ExpLabel.EXP_P1;
        }

        if (sub_lv == -1)
        {
            label = ExpLabel.EXP_M1;
        }
        if (sub_lv == -2)
        {
            label = ExpLabel.EXP_M2;
        }
        if (sub_lv == -3)
        {
            label = ExpLabel.EXP_M3;
        }
        if (sub_lv == -4)
        {
            label = ExpLabel.EXP_M4;
        }
        if (sub_lv <= -5)
        {
            label = ExpLabel.EXP_M5;
        }

        //難易度で経験値を変更
        Exp pExp = ExcelDBController.GetData(label);
        int mode = SingletonMonoBehaviour<GlobalParam>.I.s.GameMode;
        // GameMode indexes the row's per-mode arrays, and is_dead chooses the Dead or Alive
        // column. A boosted target doubles the result.
        int add = is_dead ? pExp.Dead[mode] : pExp.Alive[mode];


        if (pTarget.s.Boost == true)
        {
            add *= 2;
        }

        return add;

    }//GetExp()


    /// <summary>戦闘報酬の経験値</summary>
    public int GetBuffExp(int stage_lv)
    {
        // Enemies, summons, elementals and level-99 characters earn no reward. Gaps of +4 and
        // above both use EXP_P4, and the Buff column is returned.
        if (s.UType == eUType.ENEMY)
        {
            return 0;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return 0;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return 0;
        }
        if (s.Lv >= 99)
        {
            return 0;
        }

        int sub_lv = stage_lv - s.Lv;
        ExpLabel label = ExpLabel.EXP_BASE;

        if (sub_lv >= 5)
        {
            label = ExpLabel.EXP_P4;
        }
        if (sub_lv == 4)
        {
            label = ExpLabel.EXP_P4;
        }
        if (sub_lv == 3)
        {
            label = ExpLabel.EXP_P3;
        }
        if (sub_lv == 2)
        {
            label = ExpLabel.EXP_P2;
        }
        if (sub_lv == 1)
        {
            label = ExpLabel.EXP_P1;
        }

        if (sub_lv == -1)
        {
            label = ExpLabel.EXP_M1;
        }
        if (sub_lv == -2)
        {
            label = ExpLabel.EXP_M2;
        }
        if (sub_lv == -3)
        {
            label = ExpLabel.EXP_M3;
        }
        if (sub_lv == -4)
        {
            label = ExpLabel.EXP_M4;
        }
        if (sub_lv <= -5)
        {
            label = ExpLabel.EXP_M5;
        }

        //難易度で経験値を変更
        Exp pExp = ExcelDBController.GetData(label);
        int mode = SingletonMonoBehaviour<GlobalParam>.I.s.GameMode;
        return pExp.Buff[mode];

    }//GetBuffExp()


    /// <summary>経験値増加の割合</summary>
    public int GetExpAddPer()
    {
        // Adds the enchant bonus, the operation 011 parameter at index 0 when that operation is
        // active for this character, and the EXP_UP state value.
        int ret = 0;

        if (s.UType == eUType.ENEMY)
        {
            return ret;
        }
        if (s.NpcFlag == true)
        {
            return ret;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return ret;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return ret;
        }

        int per = 0;

        per += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_EXP_UP);

        if (SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(this) == OperationLabel.OPERATION_011)
        {
            per += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_011, 0);
        }

        if (IsState(StateLabel.BUF_EXP_UP) == true)
        {
            per += GetStateParamA(StateLabel.BUF_EXP_UP);
        }

        return per;
    }

    /// <summary>経験値を増やす</summary>
    public void AddExp(int add, bool LvUp = true, bool not_bonus = false)
    {
        if (s.UType == eUType.ENEMY)
        {
            return;
        }
        if (s.NpcFlag == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return;
        }

        // At level 99, stored experience is zeroed and nothing is added.
        if (s.Lv >= 99)
        {
            s.Exp4 = 0;
            return;
        }

        int per = GetExpAddPer();
        if (not_bonus == true)
        {
            per = 0;
        }


        //経験値増減
        s.Exp4 += add * (100 + per) / 100;

        // With LvUp false, Exp4 may stay at 100 or more until a later call performs the level-ups.
        if (LvUp == false)
        {
            return;
        }

        //レベルアップ
        int lv_up_num = 0;

        //ゲームモード情報
        GameMode pGameMode = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));

        // Each 100 points gives one level. From the second level-up in one call onward, the
        // remainder is cut to three quarters. For example, 280 becomes 180, then 80 cut to 60, so
        // two levels with 60 left.
        while (s.Exp4 >= 100)
        {
            s.Lv++;
            lv_up_num++;

            s.Exp4 -= 100;

            //経験値の貯まるペースを減らす
            if (lv_up_num >= 2)
            {
                s.Exp4 = (s.Exp4 * 3) / 4;
            }

            // Level is capped at 99 with experience zeroed, and the loop stops there.
            if (s.Lv >= 99)
            {
                s.Lv = 99;
                s.Exp4 = 0;
                break;
            }

            //モードでHP回復
            if (pGameMode.LvUpHeal == true)
            {
                s.HpNow = GetParam(eCharaParam.HP);
                if (s.BattleFlag == eBattleChara.MAP)
                {
                    SetAnime(eAnimatorTrigger.TriggerAnimChange);
                }
            }
        }

        //トロフィー
        SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetCharaLv(s.Lv);

    } // AddExp()


    /// <summary>ターン終了時に増えるJPの基礎値</summary>
    public int GetJpRankPoint()
    {
        // Main job rank counts double. For example, main rank 3 and sub rank 2 give 8.
        int add = 0;
        if (s.UType == eUType.ENEMY)
        {
            return add;
        }

        JobLabel job1 = GetMainJob();
        if (job1 != JobLabel.NONE)
        {
            add += GetJobInfo(job1).Rank4 * 2;
        }

        JobLabel job2 = GetSubJob();
        if (job2 != JobLabel.NONE)
        {
            add += GetJobInfo(job2).Rank4;
        }

        return add;
    }


    /// <summary>
    /// Same exclusions as GetExpAddPer, but it uses the enchant for JP and operation 011's
    /// parameter at index 1.
    /// </summary>
    public int GetJpAddPer()
    {
        int ret = 0;

        if (s.UType == eUType.ENEMY)
        {
            return ret;
        }
        if (s.NpcFlag == true)
        {
            return ret;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return ret;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return ret;
        }

        int per = 0;
        per += GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_JP_UP);

        if (SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(this) == OperationLabel.OPERATION_011)
        {
            per += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_011, 1);
        }

        return per;
    }

    /// <summary>
    /// Adds add_jp to the main job as given, without applying GetJpAddPer, and adds nothing once
    /// the job is at DF.JOB_RANK_MAX.
    /// </summary>
    public void GetJpMain(int add_jp)
    {
        if (s.UType == eUType.ENEMY)
        {
            return;
        }
        if (s.NpcFlag == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return;
        }

        JobLabel job = GetMainJob();
        if (job == JobLabel.NONE)
        {
            return;
        }

        CharaJobInfo jobInfo = GetJobInfo(job);
        if (jobInfo.Rank4 >= DF.JOB_RANK_MAX)
        {
            return;
        }

        jobInfo.Jp7 += add_jp;

    }

    /// <summary>
    /// Same rules as GetJpMain, applied to the sub job.
    /// </summary>
    public void GetJpSub(int add_jp)
    {
        if (s.UType == eUType.ENEMY)
        {
            return;
        }
        if (s.NpcFlag == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_SUMMON_CHARA) == true)
        {
            return;
        }
        if (IsState(StateLabel.OTH_ELEMENTAL_CHARA) == true)
        {
            return;
        }

        JobLabel job = GetSubJob();
        if (job == JobLabel.NONE)
        {
            return;
        }

        CharaJobInfo jobInfo = GetJobInfo(job);
        if (jobInfo.Rank4 >= DF.JOB_RANK_MAX)
        {
            return;
        }

        jobInfo.Jp7 += add_jp;

    }



    #endregion 各ステータス

}
