/*
 * Runs the start of each character's turn in a battle as a small phase machine driven by
 * PhaseUpdate. INIT rebuilds the turn order, takes the active character from GlobalParam and
 * launches the StateFunc coroutine. StateFunc applies the start-of-turn effects: status clearing,
 * poison and aura damage, HP and MP recovery, hate decay, passive counters and removal of dead
 * characters. WAIT polls the shared m_isBusy flag until StateFunc clears it. END then hands the
 * character to the CharaSelect or CharaAI state, or moves to NEXT when it cannot act; NEXT
 * advances to the next character and returns to INIT. The aura helper pairs pick target cells from
 * the active character's size and facing and apply one effect per cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class Seq_Battle_CharaStart : SeqBase
{
    /// <summary>
    /// Phase numbers kept by SeqBase. MAX is entered after control passes to another battle state,
    /// and since no case handles it, PhaseUpdate returns false from then on.
    /// </summary>
    private enum ePhase
    {
        INIT = 0,
        WAIT,
        END,
        NEXT,
        MAX,
    }

    /// <summary>
    /// Reused buffer of characters that _SetDeadList finds dead. It is cleared at each rebuild, so
    /// its contents are only valid within one StateFunc run.
    /// </summary>
    private List<CharaInfo> m_DeadList = new List<CharaInfo>(16);

    /// <summary>
    /// Maps a phase number back to its enum name, so 1 gives "WAIT"; a number outside the enum
    /// gives its digits instead.
    /// </summary>
    protected override string GetPhaseName(int no)
    {
        return ((ePhase)no).ToString();
    }

    public override IEnumerator Senece_IAwake()
    {
        // Registers the start, update and end handlers with SeqBase; the second slot is passed
        // null.
        RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);

        yield return null;
    }

    private IEnumerator SeqStart()
    {
        // Waits one frame before caching the UI and battle controller. PhaseUpdate dereferences
        // both cached references, so it depends on this having run.
        yield return null;

        m_UIMain = Scene_Battle_Behaviour.R.uiMain;
        m_Battle = Scene_Battle_Behaviour.R.battle;

        SetPhase((int)ePhase.INIT);

        // The map cursor stays hidden and deselected until StateFunc or END shows it on the active
        // character.
        Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
        Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);
    }

    private IEnumerator SeqEnd()
    {
        // Drops the cached references when the sequence ends; the next SeqStart sets them again.
        m_UIMain = null;
        m_Battle = null;
        yield break;
    }

    /// <summary>
    /// m_Active is the character whose turn is starting, shared by PhaseUpdate and StateFunc.
    /// m_isBusy is the handshake: INIT sets it before starting StateFunc, StateFunc clears it on
    /// both of its exits, and WAIT polls it. m_WaitTime is the NEXT phase delay in seconds.
    /// </summary>
    CharaInfo m_Active;         //行動キャラ
    bool m_isBusy;
    float m_WaitTime;
    Battle_UIMain m_UIMain;
    Battle_Controller m_Battle;

    /// <summary>
    /// Advances the phase machine by one step per call. It returns true while one of the four
    /// handled phases is active; any other phase, including MAX, falls through to false.
    /// </summary>
    private bool PhaseUpdate()
    {
        switch (GetPhase())
        {
            case (int)ePhase.INIT:
                {
                    // Clears the stored active position before the order list is rebuilt.
                    SingletonMonoBehaviour<GlobalParam>.I.s.BattleActiveX = 0;
                    SingletonMonoBehaviour<GlobalParam>.I.s.BattleActiveY = 0;

                    m_UIMain.aiButton.StartAnimation();

                    // Rebuilds the battle order, pushes it to the UI list and starts that list at
                    // index 0.
                    SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
                    m_UIMain.UpdateOrderList();
                    m_UIMain.InitializeOrderList(0);

                    Scene_Battle_Behaviour.R.battle.SetMainColorPower();

                    // The chosen character is stored both globally in GlobalParam.ActiveChara and
                    // locally in m_Active, which every later phase and StateFunc read.
                    SingletonMonoBehaviour<GlobalParam>.I.ActiveChara = SingletonMonoBehaviour<GlobalParam>.I.GetFastChara();
                    m_Active = SingletonMonoBehaviour<GlobalParam>.I.ActiveChara;

                    m_Battle.HpBarDrawAll();

                    //キャラがいない
                    if (m_Active == null)
                    {
                        //マップ選択画面へ
                        Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Turn, false);
                        // With no character to act, control passes to the Turn state and the phase
                        // is parked at END.
                        SetPhase((int)ePhase.END);
                        return true;
                    }

                    // The flag must be set before the coroutine starts. Unity runs a started
                    // coroutine up to its first yield at once, so setting it afterwards could
                    // overwrite a false that StateFunc had already written. WAIT would then never
                    // leave.
                    m_isBusy = true;
                    // The coroutine runs on the scene behaviour rather than on this sequence
                    // object.
                    Scene_Battle_Behaviour.R.StartCoroutine(StateFunc());

                    SetPhase((int)ePhase.WAIT);
                    return true;
                }
            case (int)ePhase.WAIT:
                {
                    // Stays in WAIT until StateFunc clears m_isBusy.
                    if (m_isBusy) return true;

                    SetPhase((int)ePhase.END);
                    return true;
                }
            case (int)ePhase.END:
                {
                    //色つけ合わせ中
                    if (m_Battle.IsColorBusy())
                    {
                        // Returns without changing phase, so the colour check repeats on the next
                        // call.
                        return true;
                    }

                    //キャラが行動不能
                    if (!m_Active.GetFuncEnable())
                    {
                        // When GetFuncEnable is false, the character goes to NEXT with a
                        // half-second delay instead of being handed to input or AI.
                        m_WaitTime = 0.5f;
                        SetPhase((int)ePhase.NEXT);
                        return true;
                    }

                    //行動元X座標
                    SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
                    //行動元Y座標
                    SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;

                    // Records the start-of-turn position in BefMoveX/Y here and in BackX/Y below.
                    // Both are copies of the same PosX/PosY.
                    m_Active.BefMoveX = m_Active.s.PosX;
                    m_Active.BefMoveY = m_Active.s.PosY;

                    // Repeats the cursor and panel setup that StateFunc did before its camera
                    // wait, now using the character's state after all start-of-turn effects.
                    Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
                    Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
                    Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);

                    //マップ情報の描画
                    m_UIMain.battleInfo.StartAnimation();

                    m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit, SingletonMonoBehaviour<GlobalParam>.I.s.operation, false);

                    //キャラ情報の描画
                    m_UIMain.charaInfoL.SetParam(m_Active, 0, 0);
                    m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, m_Active, m_Active.GetAIFunc());

                    // The order list, colour power, battle chips, ZOC and HP bars are refreshed
                    // again, since StateFunc can kill characters and change HP and MP.
                    SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
                    m_UIMain.UpdateOrderList();
                    m_UIMain.InitializeOrderList(0);

                    Scene_Battle_Behaviour.R.battle.SetMainColorPower();

                    // InitBattleChipAll runs before SetZoc and HpBarDrawAll, in that order.
                    m_Battle.InitBattleChipAll();
                    m_Battle.SetZoc();  // ZOCをセット

                    m_Battle.HpBarDrawAll();

                    // BackX/BackY keep the position from before any move chosen in the next state.
                    m_Active.s.BackX = m_Active.s.PosX;
                    m_Active.s.BackY = m_Active.s.PosY;

                    //思考用行動範囲Info
                    SingletonMonoBehaviour<GlobalParam>.I.DengerDijkstraInfo.ClearData();
                    // DengerDijkstraInfo is cleared and aiFunc_ResultInfo reset to null before
                    // either next state runs.
                    SingletonMonoBehaviour<GlobalParam>.I.aiFunc_ResultInfo = null;

                    // GetAIFunc decides the next state. False goes to CharaSelect; true hides the
                    // key image and goes to CharaAI.
                    if (!m_Active.GetAIFunc())
                    {
                        //人間の操作
                        Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect, false);
                    }
                    else
                    {
                        m_UIMain.charaInfoSub.SetKeyImageEnable(false);
                        Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAI, false);
                    }

                    // Parks the machine in MAX; no case handles it, so later calls return false.
                    SetPhase((int)ePhase.MAX);
                    return true;
                }
            //行動不能時は次のキャラへ
            case (int)ePhase.NEXT:
                {
                    //カメラの移動が全部終わったら
                    if (Scene_Battle_Behaviour.R.mapCamera.isMove(DF.CAMERA_MOVE_DISTANCE))
                    {
                        // Waits until the camera is within DF.CAMERA_MOVE_DISTANCE before the
                        // delay starts counting.
                        return true;
                    }

                    // Counts down the half second set in END using frame time. At 60 frames per
                    // second this is about 30 calls, and the last step can overshoot below zero.
                    if (m_WaitTime > 0.0f)
                    {
                        m_WaitTime -= Time.deltaTime;
                        return true;
                    }

                    // Grants the wait bonus to the skipped character, then MBattle.NextChara
                    // advances the order, and INIT picks the new active character.
                    m_Active.SetWaitBonus();
                    MBattle.NextChara(m_Active, false);

                    SetPhase((int)ePhase.INIT);
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Coroutine started by INIT that applies every start-of-turn effect to m_Active in a fixed
    /// order. It waits on each damage or heal popup before the next step. Most steps check HpNow
    /// &gt; 0 and BattleFlag == MAP again, because an earlier step can bring HP to zero. It ends by
    /// clearing m_isBusy, which releases WAIT.
    /// </summary>
    public IEnumerator StateFunc()
    {
        //行動元X座標
        SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
        //行動元Y座標
        SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;

        // The cursor, camera and info panels are set first, so the active character is on screen
        // before any effect plays.
        Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
        Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
        Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);

        // Attaches the camera to the active character's cell. The loop below polls until its
        // movement is within DF.CAMERA_MOVE_DISTANCE.
        Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);

        //マップ情報の描画
        m_UIMain.battleInfo.StartAnimation();
        m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit, SingletonMonoBehaviour<GlobalParam>.I.s.operation, false);

        //キャラ情報の描画
        m_UIMain.charaInfoL.SetParam(m_Active, 0, 0); m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, m_Active, m_Active.GetAIFunc());

        //カメラの移動が全部終わるまで待ち
        while (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { yield return null; }

        // The HP and MP parameters are read once into hp_max and mp_max, before any effect runs.
        // The percentage steps below use these snapshots even if later effects change them.
        int hp_max = m_Active.GetParam(eCharaParam.HP);
        int mp_max = m_Active.GetParam(eCharaParam.MP);

        // Resets per-turn flags: no damage source, action and move allowed, not defending, then
        // the guard state is recomputed.
        m_Active.pDmgSrc = null;
        m_Active.s.FuncActv = true;
        m_Active.s.FuncMove = true;
        m_Active.s.isDeffence = false;
        m_Active.SetIsGuard();

        // BlockGatsu stays true for the start-of-turn run and is cleared just before m_isBusy at
        // the end.
        m_Active.BlockGatsu = true;

        //タイムシフトチェック
        m_Active.TimeShift = m_Active.IsState(StateLabel.DEB_TIME_SHIFT);

        // This runs only when FuncNum is zero, and the same check gates the TURN update and the
        // passive counters below. The skill list is created lazily with room for four entries,
        // then emptied.
        if (m_Active.s.FuncNum == 0)
        {
            //使用スキルをクリア
            if(m_Active.s.UseSkillList == null)
            {
                m_Active.s.UseSkillList = new List<SkillLabel>(4);
            }
            m_Active.s.UseSkillList.Clear();
        }

        //死んでいるキャラがいるかどうか？
        if (m_Active.IsState(StateLabel.OTH_SUMMON_CHARA) || m_Active.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
        {
            // If both summon and elemental states are present, the elemental state's parameter A
            // wins because it is read second.
            int label = 0;

            if (m_Active.IsState(StateLabel.OTH_SUMMON_CHARA))
            {
                label = m_Active.GetStateParamA(StateLabel.OTH_SUMMON_CHARA);
            }
            if (m_Active.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
            {
                label = m_Active.GetStateParamA(StateLabel.OTH_ELEMENTAL_CHARA);
            }

            // Looks for a PlayerList member that is not on the map, has HP at or below zero, and
            // whose CLabel equals that parameter. A match makes the active character itself die.
            for (int cnt = 0; cnt < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; cnt++)
            {
                CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[cnt];
                if (chara == null) continue;
                if (chara.s.BattleFlag == eBattleChara.MAP) continue;
                if (chara.s.HpNow > 0) continue;

                if (label == (int)chara.s.CLabel)
                {
                    // The death is played and awaited, then m_isBusy is cleared before the early
                    // exit so WAIT can proceed. None of the later effects run.
                    m_Active.GatsuCheck();
                    m_Active.SetBattleDead(m_Active.s.UType == eUType.ENEMY);
                    while (m_Active.DeadBusy) { yield return null; }

                    m_isBusy = false;
                    yield break;
                }
            }
        }

        //継続ステートチェック
        for (StateLabel load_label = StateLabel.NONE; load_label < StateLabel.MAX; ++load_label)
        {
            // Walks every StateLabel from NONE up to MAX, but acts only on the five listed bad
            // states; other labels fall to the end of the switch.
            switch (load_label)
            {
                case StateLabel.NONE: continue;

                case StateLabel.BAD_SLOW:
                case StateLabel.BAD_POISON:
                case StateLabel.BAD_SILENCE:
                case StateLabel.BAD_PARALYZE:
                case StateLabel.BAD_DEAD_COUNT:
                    {
                        // Two independent clear chances follow, first from the equipped skill and
                        // then from OPERATION_019. Each rolls its own percentage, so either can
                        // remove the state.
                        if (!m_Active.IsState(load_label)) continue;

                        //継続クリア率アップ
                        if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_141_BISHOP_AUTOCLEARANCE))
                        {
                            int clear_per = m_Active.GetSkillParamA(SkillLabel.SKILL_141_BISHOP_AUTOCLEARANCE);

                            if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(clear_per))
                            {
                                m_Active.DelStateParam(load_label);
                            }
                        }

                        //解毒の操作
                        if (SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(m_Active) == OperationLabel.OPERATION_019)
                        {
                            int clear_per = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_019, 1);

                            if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(clear_per))
                            {
                                m_Active.DelStateParam(load_label);
                            }
                        }
                    }
                    break;
            }
        }

        //毒ダメージ
        {
            // Poison takes 20 percent of hp_max with integer division, so hp_max 347 gives 69.
            // DamageLv takes the poison state's parameter A.
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                int dmg = 0;

                if (m_Active.IsState(StateLabel.BAD_POISON))
                {
                    dmg += hp_max * 20 / 100;
                }

                if (dmg != 0)
                {
                    m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, dmg, false, SystemTextLabel.NONE);
                    m_Active.AddHP(-dmg);
                    m_Active.DamageLv = m_Active.GetStateParamA(StateLabel.BAD_POISON);

                    while (m_Active.IsDamageView()) { yield return null; }
                }
            }
        }

        //アーラダメージ
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                //空気の爆弾爆発
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_552_ELEMENTAL_AURAFIRE))
                {
                    // Each equipped aura skill hits adjacent enemies, using its parameter A as
                    // base damage and the given resistance parameter. A character with both the
                    // first and second version of a skill hits twice.
                    SetAuraDamageSet(eCharaParam.REGI_FIRE, m_Active.GetSkillParamA(SkillLabel.SKILL_552_ELEMENTAL_AURAFIRE));
                }

                //空気の爆弾爆発2
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_669_ELEMENTAL_AURAFIRE2))
                {
                    SetAuraDamageSet(eCharaParam.REGI_FIRE, m_Active.GetSkillParamA(SkillLabel.SKILL_669_ELEMENTAL_AURAFIRE2));
                }

                //空気の波爆発
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_553_ELEMENTAL_AURAWATER))
                {
                    SetAuraDamageSet(eCharaParam.REGI_WATER, m_Active.GetSkillParamA(SkillLabel.SKILL_553_ELEMENTAL_AURAWATER));
                }

                //空気の波爆発
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_670_ELEMENTAL_AURAWATER2))
                {
                    SetAuraDamageSet(eCharaParam.REGI_WATER, m_Active.GetSkillParamA(SkillLabel.SKILL_670_ELEMENTAL_AURAWATER2));
                }

                //空気の風爆発
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_554_ELEMENTAL_AURAAIR))
                {
                    SetAuraDamageSet(eCharaParam.REGI_WIND, m_Active.GetSkillParamA(SkillLabel.SKILL_554_ELEMENTAL_AURAAIR));
                }

                //空気の風爆発
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_671_ELEMENTAL_AURAAIR2))
                {
                    SetAuraDamageSet(eCharaParam.REGI_WIND, m_Active.GetSkillParamA(SkillLabel.SKILL_671_ELEMENTAL_AURAAIR2));
                }

                //美しい星
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2))
                {
                    SetAuraDamageSet(eCharaParam.REGI_NOT, m_Active.GetSkillParamA(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2));
                }

                //女神の篝火の継続ターン
                if (m_Active.IsState(StateLabel.DEB_TURN_HP_GAIN))
                {
                    // This state deals its parameter A as direct damage to the active character
                    // and sets DamageLv from its parameter B.
                    int dmg = m_Active.GetStateParamA(StateLabel.DEB_TURN_HP_GAIN);
                    m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, dmg, false, SystemTextLabel.NONE);
                    m_Active.AddHP(-dmg);
                    m_Active.DamageLv = m_Active.GetStateParamB(StateLabel.DEB_TURN_HP_GAIN);

                    while (m_Active.IsDamageView()) { yield return null; }
                }
            }
        }

        //アーラ補助
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                //鈍足の霧
                if (m_Active.IsState(StateLabel.BUF_AROUND_SLOW))
                {
                    // Aura states try to apply a bad state to adjacent enemies using the given
                    // resistance. SKILL_653 uses parameter B for slow and poison, and parameter C
                    // for silence and paralyze.
                    SetAuraStateSet(StateLabel.BAD_SLOW, eCharaParam.BAD_SLOW, m_Active.GetStateParamA(StateLabel.BUF_AROUND_SLOW));
                }

                //毒霧
                if (m_Active.IsState(StateLabel.BUF_AROUND_POISON))
                {
                    SetAuraStateSet(StateLabel.BAD_POISON, eCharaParam.BAD_POISON, m_Active.GetStateParamA(StateLabel.BUF_AROUND_POISON));
                }

                //美しい星
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2))
                {
                    SetAuraStateSet(StateLabel.BAD_SLOW, eCharaParam.BAD_SLOW, m_Active.GetSkillParamB(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2));
                    SetAuraStateSet(StateLabel.BAD_POISON, eCharaParam.BAD_POISON, m_Active.GetSkillParamB(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2));
                }

                //危険な星
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2))
                {
                    SetAuraStateSet(StateLabel.BAD_SILENCE, eCharaParam.BAD_SILENCE, m_Active.GetSkillParamC(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2));
                    SetAuraStateSet(StateLabel.BAD_PARALYZE, eCharaParam.BAD_PARALYZE, m_Active.GetSkillParamC(SkillLabel.SKILL_653_GREATSAGE_PASSIVE2));
                }

                //ファイアーパンチ2
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_669_ELEMENTAL_AURAFIRE2))
                {
                    // The second-version aura skills also try a two-turn debuff. Parameter B is
                    // the power used in the resistance check, and parameter C is passed as the
                    // state value.
                    int pow = m_Active.GetSkillParamB(SkillLabel.SKILL_669_ELEMENTAL_AURAFIRE2);
                    int per = m_Active.GetSkillParamC(SkillLabel.SKILL_669_ELEMENTAL_AURAFIRE2); ;

                    SetAuraDeBuffSet(StateLabel.DEB_RES_FIRE_DW, pow, per, 2);
                }

                //アイスパンチ2
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_670_ELEMENTAL_AURAWATER2))
                {
                    int pow = m_Active.GetSkillParamB(SkillLabel.SKILL_670_ELEMENTAL_AURAWATER2);
                    int per = m_Active.GetSkillParamC(SkillLabel.SKILL_670_ELEMENTAL_AURAWATER2); ;

                    SetAuraDeBuffSet(StateLabel.DEB_RES_WATER_DW, pow, per, 2);
                }

                //ウィンドパンチ2
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_671_ELEMENTAL_AURAAIR2))
                {
                    int pow = m_Active.GetSkillParamB(SkillLabel.SKILL_671_ELEMENTAL_AURAAIR2);
                    int per = m_Active.GetSkillParamC(SkillLabel.SKILL_671_ELEMENTAL_AURAAIR2); ;

                    SetAuraDeBuffSet(StateLabel.DEB_RES_WIND_DW, pow, per, 2);
                }
            }
        }

        //ターン回復
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                // Sums every applicable source into one value, so a single popup shows the total.
                // Enemies add MBattle's alive parameter for SKILL_660. SKILL_680 adds a percentage
                // of hp_max only while isDying is true, for example 400 * 25 / 100 = 100.
                int turn_recovery = 0;

                //トライオブザワーリア
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_455_NISRIIN_WORRIER))
                {
                    turn_recovery += m_Active.GetSkillParamA(SkillLabel.SKILL_455_NISRIIN_WORRIER);
                }

                //ボトル
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_603_ENEMY_PASSIVEBOTTA))
                {
                    turn_recovery += m_Active.GetSkillParamA(SkillLabel.SKILL_603_ENEMY_PASSIVEBOTTA);
                }

                //仲間が多い時
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_580_ENEMY_SUPERRECOVERY))
                {
                    turn_recovery += m_Active.GetEnemyCharaNum() * m_Active.GetSkillParamA(SkillLabel.SKILL_580_ENEMY_SUPERRECOVERY);
                }

                //待機時回復
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_187_POPE_WAITRECOVERY) && m_Active.s.WaitBonusFlag)
                {
                    turn_recovery += m_Active.GetSkillParamA(SkillLabel.SKILL_187_POPE_WAITRECOVERY);
                }

                //大地の息吹
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_407_SIEGRID_EARTHBREATH))
                {
                    turn_recovery += m_Active.GetSkillParamA(SkillLabel.SKILL_407_SIEGRID_EARTHBREATH);
                }

                //封印の首飾り、ターン毎HP回復UP
                turn_recovery += m_Active.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_TURN_HP_HEAL);

                //HP回復UP
                if (SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(m_Active) == OperationLabel.OPERATION_014)
                {
                    turn_recovery += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_014, 1);
                }

                //ターンHP回復
                if (SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(m_Active) == OperationLabel.OPERATION_019)
                {
                    turn_recovery += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_019, 0);
                }

                //リジェネ状態
                if (m_Active.IsState(StateLabel.BUF_TURN_HP_HEAL))
                {
                    turn_recovery += m_Active.GetStateParamA(StateLabel.BUF_TURN_HP_HEAL);
                }

                //自動回復
                if (m_Active.s.UType == eUType.ENEMY)
                {
                    turn_recovery += MBattle.GetPassiveSkillToEquipAliveParamA(SkillLabel.SKILL_660_STONE_PASSIVE1);
                }

                //戦士の防衛
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_680_GOLEM_PASSIVE3))
                {
                    if (m_Active.isDying())
                    {
                        turn_recovery += hp_max * m_Active.GetSkillParamA(SkillLabel.SKILL_680_GOLEM_PASSIVE3) / 100;
                    }
                }

                if (m_Active.s.HpNow <= 0 || m_Active.s.BattleFlag != eBattleChara.MAP)
                {
                    turn_recovery = 0;
                }

                // DEB_HP_HEAL_NG cancels all turn recovery. It is detected by the presence of its
                // state info rather than by IsState.
                if (m_Active.GetStateInfo(StateLabel.DEB_HP_HEAL_NG) != null)
                {
                    turn_recovery = 0;
                }

                if (turn_recovery != 0)
                {
                    m_Active.SetDamageView(StateLabel.VIEW_HP_HEAL, turn_recovery, false, SystemTextLabel.NONE);
                    // Heal amounts are negative, as in the heal skills and items, so AddHP gets
                    // the amount negated and the popup shows it as "+". Keep the view label and
                    // this call in step if either changes.
                    m_Active.AddHP(-turn_recovery);

                    while (m_Active.IsDamageView()) { yield return null; }
                }
            }
        }

        //ターンMP回復
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                // MP recovery is a percentage of mp_max. With MPR 10 and the meditation bonus it
                // becomes 10 + 5 = 15; mp_max 200 then gives 30, and a SubMpReco of 50 removes 15,
                // leaving 15. Results below 1 become 0.
                int mpreco = m_Active.GetParam(eCharaParam.MPR);

                //魔法の瞑想
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_431_SASCHA_SUPERMEDITATION) && m_Active.s.WaitBonusFlag)
                {
                    mpreco += mpreco * 50 / 100;
                }

                mpreco = mp_max * mpreco / 100;

                //MP回復抑制
                mpreco -= mpreco * m_Active.s.SubMpReco / 100;

                if (mpreco < 1) mpreco = 0;
                m_Active.AddMP(mpreco);
            }
        }

        //ターンMPダメージ
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                int dmg = 0;
                //死体操作
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_366_NECROMANCER_DYINGMPRECOVERY) && m_Active.isDying())
                {
                    // These amounts are summed into one popup. SKILL_366 uses a percentage of
                    // mp_max, for example 150 * 20 / 100 = 30, while SKILL_187 uses its flat
                    // parameter B.
                    dmg += mp_max * m_Active.GetSkillParamA(SkillLabel.SKILL_366_NECROMANCER_DYINGMPRECOVERY) / 100;
                }

                //待機時回復
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_187_POPE_WAITRECOVERY) && m_Active.s.WaitBonusFlag)
                {
                    dmg += m_Active.GetSkillParamB(SkillLabel.SKILL_187_POPE_WAITRECOVERY);
                }

                if (dmg != 0)
                {
                    m_Active.SetDamageView(StateLabel.VIEW_MP_HEAL, dmg, false, SystemTextLabel.NONE);
                    // The MP heal is negative like the HP heal above, so AddMP(-dmg) raises MP
                    // and the MP heal view shows "+". The label and the sign here go together, so
                    // changing one alone makes the popup disagree with the change in MP.
                    m_Active.AddMP(-dmg);

                    while (m_Active.IsDamageView()) { yield return null; }
                }

                //魔力回復
                if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_550_CRYSTAL_MPHEAL))
                {
                    // SKILL_550 applies its parameter A to allies in the surrounding cells through
                    // SetAuraMpHealSet.
                    SetAuraMpHealSet(m_Active.GetSkillParamA(SkillLabel.SKILL_550_CRYSTAL_MPHEAL));
                }
            }
        }

        //ヘイトは自動で下がる
        {
            if (m_Active.s.HpNow > 0 && m_Active.s.BattleFlag == eBattleChara.MAP)
            {
                // Hate falls by 20 percent plus the enchant percentage. Hate 50 with no enchant
                // drops by 10, and Hate 3 computes 0, which is raised to 1. Only
                // OTH_HATE_NO_RECOVERY turns the drop into 0.
                int per = 0;

                //背徳の首飾り、ヘイト回復UP/DOWN
                per += m_Active.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_HATE_RECOVERY_UP);

                int hate = m_Active.s.Hate * (20 + per) / 100;

                if (hate < 1) hate = 1;


                //ヘイト無効の板
                if (m_Active.IsState(StateLabel.OTH_HATE_NO_RECOVERY))
                {
                    hate = 0;
                }

                m_Active.AddHate(-hate);
            }
        }

        //チェンジ状態等の強制チェンジ系
        if (m_Active.s.FuncNum == 0)
        {
            // The TURN update is yielded, so this coroutine waits on what it returns before
            // continuing.
            yield return m_Active.UpdateStateTuenSub(eTurnType.TURN);
        }

        //ターン終了時スキル
        if (m_Active.s.FuncNum == 0)
        {
            //強襲
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_590_ENEMY_PASSIVEDURAID))
            {
                // Each of these passive counters rises by one per turn start and is capped at 10,
                // so a counter already at 10 stays at 10.
                m_Active.s.PassiveDuraid++;

                if (m_Active.s.PassiveDuraid > 10) m_Active.s.PassiveDuraid = 10;
            }

            //身体強化１
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_635_KING_PASSIVE1))
            {
                m_Active.s.PassiveKing1++;

                if (m_Active.s.PassiveKing1 > 10) m_Active.s.PassiveKing1 = 10;
            }

            //力の収束
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_652_GREATSAGE_PASSIVE1))
            {
                m_Active.s.PassiveGreatSage1++;

                if (m_Active.s.PassiveGreatSage1 > 10) m_Active.s.PassiveGreatSage1 = 10;
            }

            //炎燼
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_672_ELEMENTAL_PASSIVEFIRE))
            {
                m_Active.s.PassiveElementalFire++;

                if (m_Active.s.PassiveElementalFire > 10) m_Active.s.PassiveElementalFire = 10;
            }

            //凍結
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_673_ELEMENTAL_PASSIVEWATER))
            {
                m_Active.s.PassiveElementalWater++;

                if (m_Active.s.PassiveElementalWater > 10) m_Active.s.PassiveElementalWater = 10;
            }

            //暴風
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_674_ELEMENTAL_PASSIVEAIR))
            {
                m_Active.s.PassiveElementalAir++;

                if (m_Active.s.PassiveElementalAir > 10) m_Active.s.PassiveElementalAir = 10;
            }

            //守りの姿勢
            if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_678_GOLEM_PASSIVE1))
            {
                m_Active.s.PassiveGolem1++;

                if (m_Active.s.PassiveGolem1 > 10) m_Active.s.PassiveGolem1 = 10;
            }
        }

        //強制チェンジ系
        yield return m_Active.UpdateStateTuenSub(eTurnType.FUNC);

        //死亡しているキャラリスト作成
        _SetDeadList();

        //死亡キャラを消す
        for (int cnt = 0; cnt < m_DeadList.Count; cnt++)
        {
            //演出用ウェイト
            {
                // Each dead character gets one second of frame-timed delay, an optional death
                // script, then the vanish animation. All of these are awaited one character at a
                // time.
                float wait_time = 1.0f;
                while (wait_time > 0.0f)
                {
                    wait_time -= Time.deltaTime;

                    yield return null;
                }
            }

            //死亡演出再生
            {
                CharaInfo pChara = m_DeadList[cnt];
                RurleDeadPlayInfo deadplay = pChara.GetDeadPlayScpInfo();

                //演出情報があった場合は演出再生
                if (deadplay != null)
                {
                    // ScpEndFunc is reset before the script is loaded, and the loop then waits
                    // until ScpManager reports it is no longer enabled.
                    SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.NONE;
                    SingletonMonoBehaviour<ScpManager>.I.SetData(deadplay.scpLabel);

                    while (SingletonMonoBehaviour<ScpManager>.I.isEnable()) { yield return null; }
                }
            }

            //キャラ消失演出
            {
                CharaInfo pChara = m_DeadList[cnt];

                // Whether the character is an enemy is passed to SetBattleDead, and DeadBusy is
                // polled until the animation ends.
                pChara.SetBattleDead(pChara.s.UType == eUType.ENEMY);
                while (pChara.DeadBusy) { yield return null; }
            }
        }

        //状態異常の切り替わりを反映する
        m_Active.SetStatusIcon();

        //エレメンタルやMPダメージ入るぽよ
        if (m_Active.s.FuncNum == 0 && m_Active.IsState(StateLabel.OTH_ELEMENTAL))
        {
            // The elemental cost is parameter B of OTH_ELEMENTAL and applies only when FuncNum is
            // zero. With enough MP it is subtracted and shown as MP damage.
            int elementalmp = m_Active.GetStateParamB(StateLabel.OTH_ELEMENTAL);

            if (m_Active.s.MpNow < elementalmp)
            {
                // Too little MP kills every BattlePlayerList character holding
                // OTH_ELEMENTAL_CHARA, with no check of side. All deaths are started first and
                // then awaited in turn, so their animations can overlap.
                List<CharaInfo> deadList = new List<CharaInfo>();

                //現在MPが足りないので死ぬ時
                for (int cnt = 0; cnt < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; cnt++)
                {
                    CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[cnt];
                    if (chara == null) continue;

                    if (chara.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
                    {
                        chara.GatsuCheck();
                        chara.SetBattleDead(chara.s.UType == eUType.ENEMY);
                        RLib.AddEx(deadList, chara);
                    }
                }

                for (int cnt = 0; cnt < deadList.Count; cnt++)
                {
                    while (deadList[cnt].DeadBusy) { yield return null; }
                }

            }
            else
            {
                m_Active.SetDamageView(StateLabel.VIEW_MP_DAMAGE, elementalmp, false, SystemTextLabel.NONE);
                m_Active.AddMP(-elementalmp);

                while (m_Active.IsDamageView()) { yield return null; }
            }
        }

        //MP補助系補正リセット
        m_Active.s.SubMpReco = 0;

        // SubMpReco was reset just after the MP step used it, so it affects one turn start only.
        // WaitBonusFlag is set true here for the next turn.
        m_Active.s.WaitBonusFlag = true;

        m_Active.BlockGatsu = false;

        // Clearing this flag releases WAIT, so any work added after this line could still be
        // running while END proceeds.
        m_isBusy = false;
    }

    /// <summary>
    /// Chooses target cells from the active character's CHARA_SIZE and facing, and calls
    /// SetAuraDamage for each. Other sizes, or an S3x1 character facing none of the four
    /// directions, hit nothing.
    /// </summary>
    void SetAuraDamageSet(eCharaParam regi_type, int param)
    {
        eCharaSize size = (eCharaSize)m_Active.GetParam(eCharaParam.CHARA_SIZE);

        // S1x1 hits the four orthogonal neighbours.
        if (size == eCharaSize.S1x1)
        {
            SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);
            SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);
            SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
            SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
        }
        else if (size == eCharaSize.S3x1)
        {

            // S3x1 facing U or D hits the eight cells around the row from x-1 to x+1: three above,
            // three below, and one at each end at x-2 and x+2.
            if (m_Active.s.Direct == eDirect.U || m_Active.s.Direct == eDirect.D)
            {
                SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);

                SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);

                SetAuraDamage(m_Active.s.PosX - 2, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX + 2, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
            }
            else if (m_Active.s.Direct == eDirect.L || m_Active.s.Direct == eDirect.R)
            {
                // Facing L or R, the same ring is turned to surround the column from y-1 to y+1.
                SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);

                SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, regi_type, param);

                SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY - 2, m_Active.s.UType, regi_type, param);
                SetAuraDamage(m_Active.s.PosX, m_Active.s.PosY + 2, m_Active.s.UType, regi_type, param);
            }
        }
    }

    /// <summary>
    /// Damages one cell's occupant only if it is on the other side, alive and on the map. A null
    /// cell or an empty cell is skipped.
    /// </summary>
    void SetAuraDamage(int x, int y, eUType utype, eCharaParam regi_type, int param)
    {
        MapInfo target = m_Battle.GetMapData(x, y);
        if (target == null) return;

        CharaInfo pChara = target.GetCharaInfo(true);
        if (pChara == null) return;

        if (pChara.s.UType == utype) return;

        if (pChara.s.HpNow <= 0 || pChara.s.BattleFlag != eBattleChara.MAP) return;

        // Damage scales with 200 minus the target's resistance: param 100 gives 50 at resistance
        // 150, 200 at resistance 0, and 0 at resistance 200.
        int dmg = param * (200 - pChara.GetParam(regi_type)) / 100;

        SystemTextLabel reaction = pChara.GetAddRegiLabel(regi_type);
        
        pChara.SetDamageView(StateLabel.VIEW_HP_DAMAGE, dmg, false, reaction);
        pChara.AddHP(-dmg);
        // DamageLv is set from the active character's level, not the target's.
        pChara.DamageLv = m_Active.s.Lv;
    }


    //死んでるキャラ消し
    void _SetDeadList()
    {
        // Rebuilds the list from BattlePlayerList and then EnemyList. It takes characters with
        // non-negative position that are on the map with HP at or below zero; Contains skips one
        // already listed.
        m_DeadList.Clear();

        for (int cnt = 0; cnt < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; cnt++)
        {
            CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[cnt];
            if (chara == null) continue;

            //マップ？
            if (chara.s.PosX >= 0 && chara.s.PosY >= 0)
            {
                //人が出ているキャラでHPが0
                if (chara.s.BattleFlag == eBattleChara.MAP && chara.s.HpNow <= 0)
                {
                    if (!m_DeadList.Contains(chara)) RLib.AddEx(m_DeadList, chara);
                }
            }
        }

        for (int cnt = 0; cnt < SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; cnt++)
        {
            CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.EnemyList[cnt];
            if (chara == null) continue;

            //マップ？
            if (chara.s.PosX >= 0 && chara.s.PosY >= 0)
            {
                //人が出ているキャラでHPが0
                if (chara.s.BattleFlag == eBattleChara.MAP && chara.s.HpNow <= 0)
                {
                    if (!m_DeadList.Contains(chara)) RLib.AddEx(m_DeadList, chara);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same cell selection as SetAuraDamageSet, calling SetAuraState for each cell.
    /// </summary>
    void SetAuraStateSet(StateLabel state_label, eCharaParam regi_type, int param)
    {
        eCharaSize size = (eCharaSize)m_Active.GetParam(eCharaParam.CHARA_SIZE);

        if (size == eCharaSize.S1x1)
        {
            SetAuraState(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);
            SetAuraState(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);
            SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
            SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
        }
        else if (size == eCharaSize.S3x1)
        {

            if (m_Active.s.Direct == eDirect.U || m_Active.s.Direct == eDirect.D)
            {
                SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);

                SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);

                SetAuraState(m_Active.s.PosX - 2, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX + 2, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
            }
            else if (m_Active.s.Direct == eDirect.L || m_Active.s.Direct == eDirect.R)
            {
                SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);

                SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, regi_type, param);

                SetAuraState(m_Active.s.PosX, m_Active.s.PosY - 2, m_Active.s.UType, state_label, regi_type, param);
                SetAuraState(m_Active.s.PosX, m_Active.s.PosY + 2, m_Active.s.UType, state_label, regi_type, param);
            }
        }
    }

    /// <summary>
    /// Applies a bad state to one enemy occupant. DF.GetBadStateRegist turns param into a rate,
    /// DF.CheckStatePer rolls it, and on success the state is set with the active character's
    /// level.
    /// </summary>
    void SetAuraState(int x, int y, eUType utype, StateLabel state_label, eCharaParam regi_type, int param)
    {
        MapInfo target = m_Battle.GetMapData(x, y);
        if (target == null) return;

        CharaInfo pChara = target.GetCharaInfo(true);
        if (pChara == null) return;

        if (pChara.s.UType == utype) return;

        if (pChara.s.HpNow <= 0 || pChara.s.BattleFlag != eBattleChara.MAP) return;

        int rate = DF.GetBadStateRegist(m_Active, pChara, param, regi_type);

        if (!DF.CheckStatePer(pChara, state_label, rate)) return;

        pChara.SetStateParam(state_label, m_Active.s.Lv);
    }

    /// <summary>
    /// Uses the same cell selection again, calling SetAuraDeBuff with m_Active as the source.
    /// </summary>
    void SetAuraDeBuffSet(StateLabel state_label, int param_1, int param_2, int turn)
    {
        eCharaSize size = (eCharaSize)m_Active.GetParam(eCharaParam.CHARA_SIZE);

        if (size == eCharaSize.S1x1)
        {
            SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
            SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
            SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
            SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
        }
        else if (size == eCharaSize.S3x1)
        {

            if (m_Active.s.Direct == eDirect.U || m_Active.s.Direct == eDirect.D)
            {
                SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);

                SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);

                SetAuraDeBuff(m_Active.s.PosX - 2, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX + 2, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
            }
            else if (m_Active.s.Direct == eDirect.L || m_Active.s.Direct == eDirect.R)
            {
                SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);

                SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);

                SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY - 2, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
                SetAuraDeBuff(m_Active.s.PosX, m_Active.s.PosY + 2, m_Active.s.UType, state_label, param_1, param_2, turn, m_Active);
            }
        }
    }

    /// <summary>
    /// param_1 feeds DF.GetDeBuffRegist, and the roll uses StateLabel.NONE as its label. On success
    /// DF.DEB_EFFECT_REGI plays, and state_label is set with param_2 for turn turns, with pUse as
    /// the user.
    /// </summary>
    void SetAuraDeBuff(int x, int y, eUType utype, StateLabel state_label, int param_1, int param_2, int turn, CharaInfo pUse)
    {
        MapInfo target = m_Battle.GetMapData(x, y);
        if (target == null) return;

        CharaInfo pChara = target.GetCharaInfo(true);
        if (pChara == null) return;

        if (pChara.s.UType == utype) return;

        if (pChara.s.HpNow <= 0 || pChara.s.BattleFlag != eBattleChara.MAP) return;

        //引数１の数値を元にデバフ抵抗
        int rate = DF.GetDeBuffRegist(m_Active, pChara, param_1);

        //デバフ抵抗確認
        if (!DF.CheckStatePer(pChara, StateLabel.NONE, rate)) return;

        //デバフを受けた時の演出
        pChara.EffectPlay(DF.DEB_EFFECT_REGI);

        //デバフ演出
        pChara.SetStateParam(state_label, param_2, eTurnType.TURN, turn, pUse);
    }

    /// <summary>
    /// Unlike the other aura helpers, this compares CHARA_SIZE to 1 and covers all eight
    /// surrounding cells, diagonals included. Any other size does nothing.
    /// </summary>
    public void SetAuraMpHealSet(int param)
    {
        if (m_Active.GetParam(eCharaParam.CHARA_SIZE) == 1)
        {
            SetAuraMpHeal(m_Active.s.PosX - 1, m_Active.s.PosY - 1, m_Active.s.UType, param);
            SetAuraMpHeal(m_Active.s.PosX - 1, m_Active.s.PosY, m_Active.s.UType, param);
            SetAuraMpHeal(m_Active.s.PosX - 1, m_Active.s.PosY + 1, m_Active.s.UType, param);

            SetAuraMpHeal(m_Active.s.PosX, m_Active.s.PosY - 1, m_Active.s.UType, param);
            SetAuraMpHeal(m_Active.s.PosX, m_Active.s.PosY + 1, m_Active.s.UType, param);

            SetAuraMpHeal(m_Active.s.PosX + 1, m_Active.s.PosY - 1, m_Active.s.UType, param);
            SetAuraMpHeal(m_Active.s.PosX + 1, m_Active.s.PosY, m_Active.s.UType, param);
            SetAuraMpHeal(m_Active.s.PosX + 1, m_Active.s.PosY + 1, m_Active.s.UType, param);
        }
    }

    /// <summary>
    /// Selects the opposite side from the aura damage helpers: only occupants with the same UType
    /// that are alive and on the map. The active character's own cell is not among the targets.
    /// </summary>
    public void SetAuraMpHeal(int x, int y, eUType utype, int param)
    {
        MapInfo target = m_Battle.GetMapData(x, y);
        if (target == null) return;

        CharaInfo pChara = target.GetCharaInfo(true);
        if (pChara == null) return;

        if (pChara.s.UType != utype) return;

        if (pChara.s.HpNow <= 0 || pChara.s.BattleFlag != eBattleChara.MAP) return;

        pChara.SetDamageView(StateLabel.VIEW_MP_HEAL, param, false, SystemTextLabel.NONE);
        // The MP heal is negative and is passed to AddMP negated, matching the call in the turn MP
        // step. The view label and the sign must be changed together.
        pChara.AddMP(-param);
    }
}
