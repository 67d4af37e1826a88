/*
 * Runs the planned actions of one AI-controlled unit as a phase machine that advances once per
 * frame. INIT reads the plan in GlobalParam.I.aiFunc_ResultInfo at index aiFunc_ResultPos and
 * sends each Func entry to the move, attack, skill or special-move handler, which uses the
 * matching FuncMap square as its target. Each handler draws a range on the map and steps the
 * cursor from the unit to the target one square at a time. It then either moves the unit and
 * returns to INIT for the next entry, or sets the battle globals and hands control to the Func
 * battle sequence. FUNC_END applies the chain and wait-bonus rules and passes the turn on through
 * MBattle.NextChara. All phases share m_WaitTime, so a delay set in one phase is spent by
 * whichever phase next checks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

/// <summary>
/// AIの行動制御用シーケンス
/// </summary>
public class Seq_Battle_CharaAIFunc : SeqBase
{
	/// <summary>フェーズ</summary>
    enum ePhase
	{
        /// <summary>初期化</summary>
        INIT,
        /// <summary>移動行動開始前</summary>
        FUNC_MOVE_START,
        /// <summary>カーソル移動中(移動行動開始前)</summary>
        FUNC_MOVE_CSL,
        /// <summary>カーソル移動後・移動行動実処理(アクション)</summary>
        FUNC_MOVE_FONC,
        /// <summary>攻撃行動開始前</summary>
        FUNC_ATK_START,
        /// <summary>カーソル移動中(攻撃行動開始前)</summary>
        FUNC_ATK_CSL,
        /// <summary>カーソル移動後・攻撃行動実処理(アクション)</summary>
        FUNC_ATK_FUNC,
        /// <summary>特殊行動開始前</summary>
        FUNC_SKILL_START,
        /// <summary>カーソル移動中(特殊行動開始前)</summary>
        FUNC_SKILL_CSL,
        /// <summary>カーソル移動後・特殊行動実処理(アクション)</summary>
        FUNC_SKILL_FUNC,
        /// <summary>必殺技開始前</summary>
        FUNC_BOOST_START,
        /// <summary>必殺技実処理</summary>
        FUNC_BOOST_FUNC,
        /// <summary>行動終了</summary>
        FUNC_END,
        /// <summary>終了</summary>
        END,
        /// <summary>フェーズ数</summary>
        MAX,
	};

    //メンバ---

    CharaSkillInfo m_pCharaSkillInfo;
    /// <summary>
    /// 待ち時間
    /// </summary>
    float m_WaitTime;
    /// <summary>
    /// Unit being driven. INIT reassigns it from GlobalParam.I.ActiveChara each time it runs, and
    /// every later phase reads it until FUNC_END hands it to MBattle.NextChara.
    /// </summary>
    CharaInfo m_pChara;
    //--ワーク

    /// <summary>
    /// AIの攻撃行動
    /// </summary>
    private bool PhaseUpdateAtk()
    {
        //待ち時間判定
        if (m_WaitTime > 0)
        {
            //待つ
            m_WaitTime -= Time.deltaTime;
            // While a delay is pending, this frame's phase logic is skipped. The delay counts down
            // by frame time, so 0.05 lasts about three frames at 60 fps.
            return true;
        }

        // Start step: waits for the camera and the screen colour effect to settle. It ends the
        // action on a (0,0) target or on paralysis; otherwise it draws the attack range and parks
        // the cursor on the attacker.
        if (GetPhase() == (int)ePhase.FUNC_ATK_START)
        {
            //行動終了後死亡してて消えてない対策
            if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE))
            {
                // Returning true with the phase unchanged retries this check next frame, so the
                // attack cannot start while IsCameraMove reports true.
                return true;
            }

            //全白が終わるまで開始しない
            if (Scene_Battle_Behaviour.R.battle.IsColorBusy())
            {
                return true;
            }

            //0,0番地は処理なし
            if (GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos] == Vector2Int.zero)
            {
                //終了
                SetPhase((int)ePhase.FUNC_END);
                // A FuncMap entry equal to Vector2Int.zero is treated as having no target, so the
                // action ends without looking up any unit at that square.
                return true;
            }

            if (m_pChara.IsState(StateLabel.BAD_PARALYZE))
            {
                //終了
                SetPhase((int)ePhase.FUNC_END);
                // A paralysed unit skips the attack and goes straight to the end-of-action rules.
                return true;
            }

            //範囲初期化
            m_pChara.InitLenAtk();

            //条件更新
            m_pChara.SetLenAtk(false, 0);

            //攻撃可能範囲表示
            Scene_Battle_Behaviour.R.mapChip.InitializeParam();
            // InitializeParam, RegistChip and UpdateParam run as a group in that order; every
            // range display in this class is drawn with the same three steps.
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetLenAtkList(), MapChipColorLabel.ATTACK);
            Scene_Battle_Behaviour.R.mapChip.UpdateParam();

            //指定した位置まで移動する
            m_WaitTime = 0.3f;
            // The 0.3 second delay holds the cursor on the attacker before FUNC_ATK_CSL starts
            // stepping toward the target.
            SetPhase((int)ePhase.FUNC_ATK_CSL);

            //カーソルをキャラの場所に移動する
            GlobalParam.I.s.CslX = m_pChara.s.PosX;
            GlobalParam.I.s.CslY = m_pChara.s.PosY;
            // Both the global cursor fields and the on-screen cursor are set, because the CSL
            // phase computes each step from the fields.
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
            Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);

            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_ATK_CSL)
        {
            //指定座標になったら移動したら更新エリアから移動エリアと移動可能位置情報除去
            if (GlobalParam.I.s.CslX == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x &&
                GlobalParam.I.s.CslY == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y)
            {
                //攻撃処理
                SetPhase((int)ePhase.FUNC_ATK_FUNC);
                // Arrival is checked before stepping, so the attack phase begins one frame after
                // the cursor reaches the target and the cursor never passes it.
                return true;
            }

            // Signed distance from cursor to target on each axis. The cursor then moves one square
            // along the axis with the larger distance, and along X on a tie.
            int lenX = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x - GlobalParam.I.s.CslX;
            int lenY = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y - GlobalParam.I.s.CslY;
            //全白中FI200に対応
            int absX = Mathf.Abs(lenX);
            int absY = Mathf.Abs(lenY);
            // Example with the cursor at (2,4) and the target at (5,2). lenX 3 against lenY -2
            // steps X to (3,4). A 2/2 tie steps X to (4,4), then Y gives (4,3), a 1/1 tie gives
            // (5,3), and Y gives (5,2). The step count always equals the Manhattan distance.
            if (absX > absY)
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            else if (absY > absX)
            {
                if (lenY > 0) { GlobalParam.I.s.CslY += 1; }
                if (lenY < 0) { GlobalParam.I.s.CslY -= 1; }
            }
            else
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            // The camera follows every cursor step.
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            //指定した位置まで移動する
            m_WaitTime = 0.05f;

            // The 0.05 second gap between steps sets how fast the cursor visibly travels.
            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_ATK_FUNC)
        {
            //移動を開始位置の情報に戻して選択をカーソル内キャラにする
            CharaInfo tgtChara = Scene_Battle_Behaviour.R.battle.GetMapChara(GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x, GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y);
            // The target unit is looked up at the FuncMap square before ParamReset(eMapReset.CLEN)
            // runs and before the info-panel animations are stopped.
            Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN);
            Scene_Battle_Behaviour.R.uiMain.charaInfoL.EndAnimation();
            Scene_Battle_Behaviour.R.uiMain.charaInfoSub.EndAnimation();

            // Advancing aiFunc_ResultPos marks this plan entry as done, so any later run of INIT
            // reads the next entry.
            GlobalParam.I.aiFunc_ResultPos++;
            // MAX has no branch in PhaseUpdate, which therefore returns false on any later call
            // while this sequence stays active.
            SetPhase((int)ePhase.MAX);

            GlobalParam.I.BattleActiveChara = m_pChara;

            // The target list is cleared and given only the unit at the target square. BattleFunc
            // ATK tells the Func sequence to resolve a normal attack by BattleActiveChara.
            GlobalParam.I.BattleTargetCharaList.Clear();
            RLib.AddEx(GlobalParam.I.BattleTargetCharaList, tgtChara);
            GlobalParam.I.BattleFunc = eBattleFunc.ATK;
            // Every global this method writes for the attack is set before this call hands control
            // to the Func sequence.
            Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func);
            return true;
        }

        // Returns false only when called in a phase it does not handle. PhaseUpdate calls it only
        // for the three attack phases.
        return false;
    }

    /// <summary>
    /// AIの必殺技行動
    /// </summary>
    private bool PhaseUpdateBoost()
    {
        //待ち時間判定
        if (m_WaitTime > 0)
        {
            //待つ
            m_WaitTime -= Time.deltaTime;
            return true;
        }

        // The special move has no cursor walk. After the camera and colour checks it parks the
        // cursor on the unit, waits 0.3 seconds, then hands over.
        if (GetPhase() == (int)ePhase.FUNC_BOOST_START)
        {
            //行動終了後死亡してて消えてない対策
            if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE))
            {
                return true;
            }

            //全白が終わるまで開始しない
            if (Scene_Battle_Behaviour.R.battle.IsColorBusy())
            {
                return true;
            }

            //指定した位置まで移動する
            m_WaitTime = 0.3f;
            SetPhase((int)ePhase.FUNC_BOOST_FUNC);

            //カーソルをキャラの場所に移動する
            GlobalParam.I.s.CslX = m_pChara.s.PosX;
            GlobalParam.I.s.CslY = m_pChara.s.PosY;
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
            Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_BOOST_FUNC)
        {
            // No target or range is set here. BattleFunc BOOST and BattleActiveChara are the only
            // battle-action globals this handler writes.
            Scene_Battle_Behaviour.R.uiMain.charaInfoL.EndAnimation();
            Scene_Battle_Behaviour.R.uiMain.charaInfoSub.EndAnimation();

            GlobalParam.I.BattleFunc = eBattleFunc.BOOST;
            GlobalParam.I.BattleActiveChara = m_pChara;
            Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func, false);

            //整合
            GlobalParam.I.aiFunc_ResultPos++;
            // As in the attack handler, the sequence is parked in MAX after advancing to the next
            // plan entry.
            SetPhase((int)ePhase.MAX);

            return true;
        }

        return false;
    }

    /// <summary>
    ///  AIの移動制御【状態遷移】
    /// </summary>
    private bool PhaseUpdateMove()
    {
        //待ち時間判定
        if (m_WaitTime > 0)
        {
            //待つ
            m_WaitTime -= Time.deltaTime;
            return true;
        }

        // Start step: after the camera and colour checks, this entry is skipped when the target is
        // the unit's own square or lies outside its move range. Control then returns to INIT for
        // the next entry.
        if (GetPhase() == (int)ePhase.FUNC_MOVE_START)
        {
            //行動終了後死亡してて消えてない対策
            if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE))
            {
                return true;
            }

            //全白が終わるまで開始しない
            if (Scene_Battle_Behaviour.R.battle.IsColorBusy())
            {
                return true;
            }

            //開始座標と目的座標が一緒なので移動無し
            if (m_pChara.s.PosX == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x && 
                m_pChara.s.PosY == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y)
            {
                //整合
                GlobalParam.I.aiFunc_ResultPos++;

                // Going back to INIT instead of FUNC_END lets a following entry, such as an
                // attack, still run this turn.
                SetPhase((int)ePhase.INIT);
                return true;
            }

            //範囲初期化
            m_pChara.InitLenMove();

            //条件更新
            m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY, -1, false);

            //到達できない地点へは移動を実行しない
            if (m_pChara.IsLenMove(GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x, GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y) == false)
            {
                //整合
                GlobalParam.I.aiFunc_ResultPos++;

                // Reachability is judged against the move range rebuilt just above from the unit's
                // current square. An unreachable target is dropped, not moved toward.
                SetPhase((int)ePhase.INIT);
                return true;
            }

            //ZOCチップ登録
            //宝の地図のダウジングチップ効果対策
            Scene_Battle_Behaviour.R.mapChip.InitializeParam();
            // ZOC squares are registered before the move squares, and both stay drawn while the
            // cursor walks.
            Scene_Battle_Behaviour.R.mapChip.RegistChip(Scene_Battle_Behaviour.R.battle.GetZocList(), MapChipColorLabel.ZOC);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetLenMoveList(), MapChipColorLabel.MOVE);
            Scene_Battle_Behaviour.R.mapChip.UpdateParam();


            //開始位置のカーソルの移動用
            m_WaitTime = 0.3f;
            // The cursor waits 0.3 seconds on the unit's square before it starts moving.
            SetPhase((int)ePhase.FUNC_MOVE_CSL);

            //カーソルをキャラの場所に移動する
            GlobalParam.I.s.CslX = m_pChara.s.PosX;
            GlobalParam.I.s.CslY = m_pChara.s.PosY;
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
            Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_MOVE_CSL)
        {
            //指定座標になったら移動したら更新エリアから移動エリアと移動可能位置情報除去
            if (GlobalParam.I.s.CslX == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x && 
                GlobalParam.I.s.CslY == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y)
            {
                //先に削除して、チップで表示しないように制御する
                Scene_Battle_Behaviour.R.battle.RemoveMapChara(m_pChara.s.PosX, m_pChara.s.PosY);

                //開始位置のカーソルを指定した位置にする
                m_pChara.InitLenMove();
                // The range is rebuilt from the unit's square with the cursor on the target square, and
                // SetMoveTarget fills the move list used by MovePosUpdate.
                m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY, -1, false);
                m_pChara.SetMoveTarget(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY, false);
                //移動が確定
                if (m_pChara.GetMoveListCount() <= 0)
                {
                    // With no route the phase is left unchanged, so the whole arrival block,
                    // including RemoveMapChara, runs again next frame.
                    Debug.LogError("移動経路がありません");
                    return true;
                }

                // The cursor is hidden once a route exists, because from here the unit itself
                // moves along it.
                Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
                Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

                //移動位置から目的座標に向けて移動
                SetPhase((int)ePhase.FUNC_MOVE_FONC);

                return true;
            }

            // Same stepping rule as the attack cursor: one square along the axis with the larger
            // distance, X on a tie.
            int lenX = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x - GlobalParam.I.s.CslX;
            int lenY = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y - GlobalParam.I.s.CslY;
            //全白中FI200に対応
            int absX = Mathf.Abs(lenX);
            int absY = Mathf.Abs(lenY);
            if (absX > absY)
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            else if (absY > absX)
            {
                if (lenY > 0) { GlobalParam.I.s.CslY += 1; }
                if (lenY < 0) { GlobalParam.I.s.CslY -= 1; }
            }
            else
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            //指定した位置まで移動する
            m_WaitTime = 0.05f;

            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_MOVE_FONC)
        {
            //キャラが移動中か確認
            if (m_pChara.isMoveing() == true)
            {
                //移動アップデート
                if (m_pChara.MovePosUpdate(Time.deltaTime, false) == true)
                {
                    //ポイント消去
                    if (m_pChara.Model != null)
                    {
                        // On arrival, the path markers on the model are hidden if a model exists.
                        // The chip layer is then reset with nothing registered, which clears the
                        // move and ZOC display.
                        m_pChara.Model.movePointView.HidePoint();
                    }

                    Scene_Battle_Behaviour.R.mapChip.InitializeParam();
                    Scene_Battle_Behaviour.R.mapChip.UpdateParam();
                    //移動先へ確定
                    Scene_Battle_Behaviour.R.battle.SetMapChara(m_pChara, m_pChara.s.PosX, m_pChara.s.PosY, true);
                    // The unit is placed back on the map at its new square, having been removed
                    // from its old one when the route was fixed. The camera and facing are then
                    // set to the new square.
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);
                    m_pChara.SetDirect(m_pChara.s.Direct, true);
                    m_pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);

                    //戦闘チップリセット
                    Scene_Battle_Behaviour.R.battle.InitBattleChipAll(null);

                    //カーソル判定消去
                    Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
                    Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

                    //とどめの一撃判定
                    if (m_pChara.s.HpNow <= 0)
                    {
                        // A unit with no HP left after moving has both action flags cleared and
                        // goes to the end rules.
                        m_pChara.s.FuncMove = false;
                        m_pChara.s.FuncActv = false;
                        SetPhase((int)ePhase.FUNC_END);
                        return true;
                    }
                    else if (m_pChara.s.FuncMove == false && m_pChara.s.FuncActv == false)
                    {
                        // When the unit has neither a move nor an action left, the remaining plan
                        // entries are skipped.
                        m_pChara.s.FuncMove = false;
                        m_pChara.s.FuncActv = false;
                        SetPhase((int)ePhase.FUNC_END);
                        return true;
                    }

                    //移動していたら待機ボーナスと移動権を消す
                    if (m_pChara.BefMoveX != m_pChara.s.PosX || m_pChara.BefMoveY != m_pChara.s.PosY)
                    {
                        // The move right and the wait bonus are lost only when the square differs
                        // from BefMoveX/BefMoveY.
                        m_pChara.s.WaitBonusFlag = false;
                        m_pChara.s.FuncMove = false;
                    }

                    //整合
                    GlobalParam.I.aiFunc_ResultPos++;

                    // INIT does not check m_WaitTime, so the next entry is chosen on the next
                    // frame. This 0.1 second pause is spent at the start of the next handler or in
                    // FUNC_END.
                    SetPhase((int)ePhase.INIT);
                    m_WaitTime = 0.1f;
                }
            }
            // While MovePosUpdate has not returned true, or while isMoveing is false, the phase
            // stays here and is polled again next frame.
            return true;
        }

        return false;
    }

    /// <summary>
    ///  AIの特殊行動制御【状態遷移】.
    /// </summary>
    private bool PhaseUpdateSkill()
    {
        //待ち時間判定
        if (m_WaitTime > 0)
        {
            //待つ
            m_WaitTime -= Time.deltaTime;
            return true;
        }

        // Start step: ends the action on a (0,0) target or on paralysis, silence or
        // DEB_SKILL_ITEM_NG. Otherwise it picks the planned skill and draws its reach and its area
        // around the unit.
        if (GetPhase() == (int)ePhase.FUNC_SKILL_START)
        {
            //行動終了後死亡してて消えてない対策
            if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE))
            {
                return true;
            }

            //全白が終わるまで開始しない
            if (Scene_Battle_Behaviour.R.battle.IsColorBusy())
            {
                return true;
            }

            //0,0番地は処理なし
            if (GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos] == Vector2Int.zero)
            {
                //終了
                SetPhase((int)ePhase.FUNC_END);
                return true;
            }

            if (m_pChara.IsState(StateLabel.BAD_PARALYZE) || m_pChara.IsState(StateLabel.BAD_SILENCE) ||
                m_pChara.IsState(StateLabel.DEB_SKILL_ITEM_NG))
            {
                //終了
                SetPhase((int)ePhase.FUNC_END);
                return true;
            }

            //使用するスキル
            m_pCharaSkillInfo = m_pChara.GetCharaSkillInfo(GlobalParam.I.aiFunc_ResultInfo.FuncSkill);

            //攻撃距離初期化
            m_pChara.InitLenSkill();

            //条件更新
            m_pChara.SetLenSkill(m_pCharaSkillInfo, -99999, -99999);

            //射程範囲条件更新
            m_pChara.SetRangeSkill(m_pCharaSkillInfo, m_pChara.s.PosX, m_pChara.s.PosY);

            //射程範囲描画
            Scene_Battle_Behaviour.R.mapChip.InitializeParam();
            // Reach squares use the attack colour and area squares use the range colour, so both
            // layers show at once.
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetLenSkillList(), MapChipColorLabel.ATTACK);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetRangeSkillList(), MapChipColorLabel.RANGE);
            Scene_Battle_Behaviour.R.mapChip.UpdateParam();

            //カメラを指定位置まで移動する
            m_WaitTime = 0.3f;
            // The CSL and FUNC phases use the m_pCharaSkillInfo stored here and do not look the
            // skill up again.
            SetPhase((int)ePhase.FUNC_SKILL_CSL);

            //カーソルをキャラの場所に移動
            GlobalParam.I.s.CslX = m_pChara.s.PosX;
            GlobalParam.I.s.CslY = m_pChara.s.PosY;
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
            Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_SKILL_CSL)
        {
            //座標がカーソル地点と同じか判定
            if (GlobalParam.I.s.CslX == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x && GlobalParam.I.s.CslY == GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y)
            {
                //行動へ遷移
                SetPhase((int)ePhase.FUNC_SKILL_FUNC);
                return true;
            }

            int lenX = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x - GlobalParam.I.s.CslX;
            int lenY = GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y - GlobalParam.I.s.CslY;
            //全白中FI200に対応
            int absX = Mathf.Abs(lenX);
            int absY = Mathf.Abs(lenY);
            if (absX > absY)
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            else if (absY > absX)
            {
                if (lenY > 0) { GlobalParam.I.s.CslY += 1; }
                if (lenY < 0) { GlobalParam.I.s.CslY -= 1; }
            }
            else
            {
                if (lenX > 0) { GlobalParam.I.s.CslX += 1; }
                if (lenX < 0) { GlobalParam.I.s.CslX -= 1; }
            }
            Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            // Unlike the attack and move walks, each step recomputes the skill area at the new
            // cursor square and redraws both layers, so the area follows the cursor.
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            //範囲条件更新
            m_pChara.SetRangeSkill(m_pCharaSkillInfo, GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            //特殊射程範囲描画
            //射程範囲描画
            Scene_Battle_Behaviour.R.mapChip.InitializeParam();
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetLenSkillList(), MapChipColorLabel.ATTACK);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_pChara.GetRangeSkillList(), MapChipColorLabel.RANGE);
            Scene_Battle_Behaviour.R.mapChip.UpdateParam();

            //指定した位置まで移動する
            m_WaitTime = 0.05f;

            return true;
        }
        else if (GetPhase() == (int)ePhase.FUNC_SKILL_FUNC)
        {
            Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN);
            Scene_Battle_Behaviour.R.uiMain.charaInfoL.EndAnimation();
            Scene_Battle_Behaviour.R.uiMain.charaInfoSub.EndAnimation();

            //スキル用キャラ・マッププロパティ設定
            GlobalParam.I.BattleActiveChara = m_pChara;
            GlobalParam.I.BattleActiveSkill = m_pCharaSkillInfo;
            GlobalParam.I.BattleTarget2ndMap = null;

            //行動開始前
            SkillFuncBase ski = GlobalParam.I.GetSkillFunc(m_pCharaSkillInfo.SkillLabel);
            // The skill handler from GetSkillFunc receives the unit's skill level before
            // TargetCheck and its ground-target type are queried.
            ski.SetLv(m_pCharaSkillInfo.GetLv());

            //射程上のマップ取得
            m_pChara.SetRangeSkill(m_pCharaSkillInfo, GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].x, GlobalParam.I.aiFunc_ResultInfo.FuncMap[GlobalParam.I.aiFunc_ResultPos].y);
            // The area is recomputed at the planned target square. The CSL phase only ends when
            // the cursor sits on that square, so the two positions are equal here.
            List<Vector2Int> plist = m_pChara.GetRangeSkillList();

            //マップ情報設定
            GlobalParam.I.BattleTargetMapList.Clear();
            for (int i = 0; i < plist.Count; i++)
            {
                MapInfo m = Scene_Battle_Behaviour.R.battle.GetMapData(plist[i].x, plist[i].y);
                //対象は射程にいるのでチップと指定タイプチェック、対象チェック
                if (m.SkillRangeTargetEnable && ski.TargetCheck(m_pChara, m))
                {
                    // A map square becomes a target only if SkillRangeTargetEnable is set and the
                    // skill handler accepts it for this unit. An empty list still hands over to
                    // the Func sequence.
                    RLib.AddEx(GlobalParam.I.BattleTargetMapList, m);
                }
            }

            //ターゲット対象を地面に実行行動でなければスキル効果対象のキャラリスト設定
            if (ski.GetType_TargetToGround() == false)
            {
                //リストに対象登録して演出キューや行動回数などの整合性を整えてからキャラ取得を呼ぶと使われる
                GlobalParam.I.SetTargetCharaList();
            }

            // BattleActiveChara, BattleActiveSkill, the cleared BattleTarget2ndMap and the map
            // list are all set before this call hands control to the Func sequence.
            GlobalParam.I.BattleFunc = eBattleFunc.SKILL;

            //シーケン遷移
            Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func);

            //整合
            GlobalParam.I.aiFunc_ResultPos++;
            SetPhase((int)ePhase.MAX);

            return true;
        }

        return false;
    }

    /// <summary>
    /// フェイズ名の取得.
    /// </summary>
    protected override string GetPhaseName(int no)
    {
        // A value outside the enum still converts; ToString then returns the number as text.
        return ((ePhase)no).ToString();
    }
    //--------------------------------

    public override IEnumerator Senece_IAwake()
    {
        // Registers the start, update and end callbacks. SeqStart resets the phase to INIT every
        // time the sequence starts.
        RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);
        yield return null;
    }

    private IEnumerator SeqStart()
	{
        SetPhase((int)ePhase.INIT);
        yield break;
	}

    private IEnumerator SeqEnd()
    {
        yield break;
    }

    /// <summary>
    ///  AIの行動制御.
    /// </summary>
    private bool PhaseUpdate()
    {
        // INIT validates the current plan entry and dispatches on its type. The index check below
        // means at most indices 0 and 1 of a plan are ever processed.
        if (GetPhase() == (int)ePhase.INIT)
        {
            //上書きする情報のキャラ更新
            m_pChara = GlobalParam.I.ActiveChara;

            //整合チェック
            if (GlobalParam.I.aiFunc_ResultPos >= 2 || GlobalParam.I.aiFunc_ResultInfo == null)
            {
                SetPhase((int)ePhase.FUNC_END);
                return true;
            }
            // A NONE entry ends the whole plan instead of skipping to the next index.
            if (GlobalParam.I.aiFunc_ResultInfo.Func[GlobalParam.I.aiFunc_ResultPos] == eAIResultType.NONE)
            {
                SetPhase((int)ePhase.FUNC_END);
                return true;
            }

            //行動の解釈、一致か判定
            if (m_pChara.GetFuncEnable() == false)
            {
                // When GetFuncEnable returns false, the turn ends before any entry runs.
                SetPhase((int)ePhase.FUNC_END);
                return true;
            }

            switch (GlobalParam.I.aiFunc_ResultInfo.Func[GlobalParam.I.aiFunc_ResultPos])
            {
                case eAIResultType.NONE:
                    // WAIT only advances the index. INIT runs again next frame, and once the index
                    // reaches 2 it sends the unit to FUNC_END.
                    GlobalParam.I.aiFunc_ResultPos++; break;
                case eAIResultType.MOVE:
                    // Each action attaches the camera to the unit first, and the action's start
                    // step then waits while the camera is still moving.
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);
                    SetPhase((int)ePhase.FUNC_MOVE_START); break;
                case eAIResultType.ATTACK:
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);
                    SetPhase((int)ePhase.FUNC_ATK_START); break;
                case eAIResultType.SKILL:
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);
                    SetPhase((int)ePhase.FUNC_SKILL_START); break;
                case eAIResultType.BOOST:
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);
                    SetPhase((int)ePhase.FUNC_BOOST_START); break;
                case eAIResultType.WAIT:
                    GlobalParam.I.aiFunc_ResultPos++; break;
            }
            return true;
        }
        //移動
        else if (GetPhase() == (int)ePhase.FUNC_MOVE_START ||
            GetPhase() == (int)ePhase.FUNC_MOVE_CSL ||
            GetPhase() == (int)ePhase.FUNC_MOVE_FONC)
        {
            // Each handler returns true while it handles the phase, and that result is passed back
            // unchanged.
            return PhaseUpdateMove();
        }
        //攻撃
        else if (GetPhase() == (int)ePhase.FUNC_ATK_START ||
            GetPhase() == (int)ePhase.FUNC_ATK_CSL ||
            GetPhase() == (int)ePhase.FUNC_ATK_FUNC)
        {
            return PhaseUpdateAtk();
        }
        //スキル
        else if (GetPhase() == (int)ePhase.FUNC_SKILL_START ||
            GetPhase() == (int)ePhase.FUNC_SKILL_CSL ||
            GetPhase() == (int)ePhase.FUNC_SKILL_FUNC)
        {
            return PhaseUpdateSkill();
        }
        //必殺
        else if (GetPhase() == (int)ePhase.FUNC_BOOST_START ||
            GetPhase() == (int)ePhase.FUNC_BOOST_FUNC)
        {
            return PhaseUpdateBoost();
        }
        //行動終了
        else if (GetPhase() == (int)ePhase.FUNC_END)
        {
            //待ち時間判定
            if (m_WaitTime > 0)
            {
                //待つ
                m_WaitTime -= Time.deltaTime;
                // Delays left by the move handler are spent here before the end rules run.
                return true;
            }

            //投石発動時は、終了して投石オーバーライドシーケンスに入る
            if (m_pChara.s.HpNow > 0 && m_pChara.IsState(StateLabel.OTH_MORTALCHAIN) &&
                m_pChara.GetStateParamA(StateLabel.OTH_MORTALCHAIN) == 1)
            {
                // Applies when the unit is alive and OTH_MORTALCHAIN's parameter A is exactly 1.
                // One is subtracted, both action flags are restored, and the CharaAI sequence is
                // entered again instead of calling NextChara.
                SetPhase((int)ePhase.END);
                m_pChara.SubStateParam(StateLabel.OTH_MORTALCHAIN, 1);
                m_pChara.s.FuncActv = true;
                m_pChara.s.FuncMove = true;
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAI);
                return true;
            }

            //AIタイプalloutは自分の身体を見て判定するので起きる
            //プレイヤー行動では起きるが敵キャラだとAI入力を減らす対策
            if (m_pChara.s.MmeAIType == eAIType.ACTIVE || m_pChara.s.UType == eUType.PLAYE)
            {
                //行動連鎖の維持と停止方向の設定
                MBattle.SetAIDirect(m_pChara);
            }
            
            //行動連鎖 待機おんぶ設定
            m_pChara.SetWaitBonus();
            
            //終了
            SetPhase((int)ePhase.END);

            //次のキャラへ動かすかキャラを外す
            MBattle.NextChara(m_pChara);

            // SetWaitBonus and NextChara run for every unit that reaches this point. Only
            // SetAIDirect depends on MmeAIType being ACTIVE or the unit being PLAYE.
            return true;
        }

        // Reached for END and MAX, which have no branch here.
        return false;
    }
}
