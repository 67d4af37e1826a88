/*
 * Drives target selection for a normal attack in the battle character-select sequence, plus the
 * buff-list viewer it opens and the key hints for the item phases. Phase ATK runs for one frame:
 * it builds the attack range, places the cursor on a target and moves to ATK_LEN. In ATK_LEN each
 * frame's input is dispatched, and every cursor change goes through CslSet_Atk, which rebuilds map
 * highlights, m_Target and the damage and counterattack preview. The cursor coordinates in
 * GlobalParam, m_Target, m_BuffListLeft and m_BonusWindowView are the state these methods share.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public partial class Seq_Battle_CharaSelect : SeqBase {
    /// <summary>
    /// Returns true when a branch handled this frame. In ATK_LEN a frame with no matching input
    /// falls through to the final return false.
    /// </summary>
    private bool PhaseUpdate_Atk() {
        if (GetPhase() == (int)ePhase.ATK) {//攻撃する相手の決定
            m_Active.SetLenAtk(false, 0);
            // The order matters: the first call puts the cursor on the nearest enemy, and the
            // second moves it only to a target with strictly higher previewed damage, so ties stay
            // on the nearest enemy.
            SetCslRangeNearAtk();
            SetCslRangeBestAtk();

            m_Battle.SetCharaCanvasFont(m_Active);
            m_UIMain.SetOrderListLRActive(false);//ターン順番
            SetPhase((int)ePhase.ATK_LEN);
            // Called after the phase switch so the cursor, target and preview match the position
            // chosen above.
            CslSet_Atk();
            KeyAnnounceUpdate();
            return true;
        }

        if (GetPhase() == (int)ePhase.ATK_LEN) {//攻撃する相手の決定
            // While the camera is moving, the preview is rebuilt every frame so the target follows
            // the cursor. The cursor sound plays only when the cursor square maps to a position
            // other than Vector3.zero.
            if (m_Battle.CameraMove()) {//camera が移動中
                if (m_Battle.GetMapPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY) != Vector3.zero) {
                    SoundManager.I.PlaySE((int)DF.SE_MAP_CSL);
                }
                CslSet_Atk();
                KeyAnnounceUpdate();
                return true;
            }

            // Camera input uses up the frame, so no other input is read until it stops.
            if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet() == true) {
                KeyAnnounceUpdate();
                return true;
            }

            // When this returns true, the buff list opens for the character under the cursor, on
            // the left if no target is set and on the right for the target.
            if (m_Battle.Update_LeftStick() == true) {//ターゲットCharaの再確認　カーソルの移動
                SoundManager.I.PlaySE((int)DF.SE_OK);
                Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);//ターン順番
                Scene_Battle_Behaviour.R.battle.SelectBlinkStop();

                // With no target, the left list shows whatever character stands on the cursor
                // square, and the flag argument is true. The right list receives the target and
                // false.
                if (m_Target == null) {
                    CharaInfo _chr = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                    m_BuffListLeft = true;

                    //バフリストを表示
                    m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
                    m_UIMain.buffListL.StartAnimation();
                    m_UIMain.buffListL.Initialize(_chr, m_UIMain.charaInfoSub, (m_Target == null), KeyAnnounceUpdate, EndBuffList_Atk);
                }
                else {
                    m_BuffListLeft = false;

                    //バフリストを表示
                    m_UIMain.buffListR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
                    m_UIMain.buffListR.StartAnimation();
                    m_UIMain.buffListR.Initialize(m_Target, m_UIMain.charaInfoSub, (m_Target == null), KeyAnnounceUpdate, EndBuffList_Atk);
                }

                // Phase BUFF_LIST hands input to PhaseUpdate_BuffList until EndBuffList_Atk returns to
                // phase ATK_LEN.
                SetPhase((int)ePhase.BUFF_LIST);
                KeyAnnounceUpdate();
                return true;
            }

            if (m_Battle.Update_RightStick() == true) {
                KeyAnnounceUpdate();
                return true;
            }

            // B cancels target selection and tears down the arrow, outlines and preview before
            // going back to command selection.
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
                m_Battle.ResetCanvasFont();
                Scene_Battle_Behaviour.R.arrowLine.HidePoint();
                m_Battle.ResetOutlineColor();
                HidePreviewWindow();
                // Clears the target and puts the cursor back on the attacker before returning to
                // phase COMMAND (command selection).
                m_Target = null;
                GlobalParam.I.s.CslX = m_Active.s.PosX;
                GlobalParam.I.s.CslY = m_Active.s.PosY;

                Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                SetCommand(eCharaCommand.MAX);
                SetPhase((int)ePhase.COMMAND);

                m_Battle.InitializeDamageTest(m_Active);
                CslSet_CharaSelect(true, true);
                KeyAnnounceUpdate();

                return true;
            }

            //プレビューウィンドウに表示する相手と味方のパラメータを切り替え
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.Y)) {
                //敵・味方情報ウィンドウのページ変更
                if (m_UIMain.damageTestL.IsView() == false) {
                    // The info page changes only when a character is under the cursor. Otherwise
                    // the press is used up silently.
                    CharaInfo _chr = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
                    if (_chr == null) {
                        return true;
                    }

                    // The page cycles through four values: -1, 0, 1, 2. For example, page 2
                    // becomes 3, which wraps to -1.
                    GlobalParam.I.CharaInfoPage++;
                    if (GlobalParam.I.CharaInfoPage >= 3) {
                        GlobalParam.I.CharaInfoPage = -1;
                    }
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage, _chr);
                }

                //補正効果ウィンドウの表示を切り替える
                if (m_UIMain.damageTestL.IsView() && m_BonusWindowView) {
                    // Subtracting from 1 flips a 0/1 flag, so 0 becomes 1 and 1 becomes 0.
                    GlobalParam.I.s.DamageBonusView = 1 - GlobalParam.I.s.DamageBonusView;
                    SoundManager.I.PlaySE((int)DF.SE_OK);
                    m_UIMain.bonusWindow.SetParam(m_Active, m_Target, SkillLabel.NONE, ItemLabel.NONE);
                }

                return true;
            }

            //プレビューウィンドウのステータス増減状態の追加
            if (GameSystem.I.GetPad_Trigger(eKeyConfig.X)) {
                if (m_UIMain.damageTestL.IsView()) {

                    //ウィンドウの表示状態を変更
                    if (m_UIMain.damageTestL.GetDefIconNum() > 0 || m_UIMain.damageTestR.GetDefIconNum() > 0) {
                        // The shared flag flips only if at least one side has defensive icons, and
                        // each side is redrawn only if it has some.
                        GlobalParam.I.s.DefListView = 1 - GlobalParam.I.s.DefListView;
                        SoundManager.I.PlaySE((int)DF.SE_OK);

                        //防御者側の付加ステータス情報
                        if (m_UIMain.damageTestL.GetDefIconNum() > 0) {
                            m_UIMain.damageTestL.SetDefChangeParam(GlobalParam.I.s.DefListView);
                        }
                        if (m_UIMain.damageTestR.GetDefIconNum() > 0) {
                            m_UIMain.damageTestR.SetDefChangeParam(GlobalParam.I.s.DefListView);
                        }
                    }
                }

                return true;
            }

            if (GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
                // Confirming needs the same checks that set the cursor's select flag in
                // CslSet_Atk. Otherwise the press is ignored without a sound.
                if (CheckCursolOK_Atk() == false) {
                    return true;
                }

                SoundManager.I.PlaySE((int)DF.SE_OK);
                Scene_Battle_Behaviour.R.arrowLine.HidePoint();
                m_Battle.ResetCanvasFont();
                m_Battle.ResetOutlineColor();
                HidePreviewWindow();

                m_UIMain.charaInfoL.EndAnimation();
                m_UIMain.charaInfoSub.EndAnimation();
                UIKeyAnnounce.I.EndAnimation();

                // The attack is handed to battle execution through GlobalParam: the attacker, and
                // a target list cleared and then refilled with the single target.
                GlobalParam.I.BattleFunc = eBattleFunc.ATK;
                GlobalParam.I.BattleActiveChara = m_Active;//攻撃者
                GlobalParam.I.BattleTargetCharaList.Clear();//対象者
                GlobalParam.I.BattleTargetCharaList.AddEx(m_Target);

                m_Battle.InitializeDamageTest(m_Active);
                m_Battle.SelectBlinkStop();

                //移動していた場合は、攻撃時にHP_Barの描画が更新されてしまうので移動フラグをなくす。
                if (m_Active.s.PosX != m_Active.s.BackX || m_Active.s.PosY != m_Active.s.BackY) {
                    m_Active.s.FuncMove = false;
                }

                Scene_Battle_Behaviour.SEQ.ChangeSeq(14, false);
                // Setting phase MAX after the sequence change makes this handler stop matching ATK
                // and ATK_LEN.
                SetPhase((int)ePhase.MAX);
                return true;
            }
        }

        // Reached when the phase is neither ATK nor ATK_LEN, or when no ATK_LEN input matched.
        return false;
    }

    /// <summary>
    /// Puts the cursor on the in-range hostile MAP character with the smallest Manhattan distance.
    /// Example: attacker at (3,3) and enemies at (5,4) (distance 3) and (3,1) (distance 2) puts the
    /// cursor on (3,1). On a tie the earlier entry in the range list wins. With no such enemy the
    /// cursor is left where it was.
    /// </summary>
    private void SetCslRangeNearAtk() {
        int _minLen = 999999;

        List<Vector2Int> _range = m_Active.GetLenAtkList();//アクティブキャラ＠の攻撃射程を取得
        for (int i = 0; i < _range.Count; i++) {
            MapInfo _map = m_Battle.GetMapData(_range[i].x, _range[i].y);//射程のマス情報
            if (_map != null) {
                CharaInfo _chara = _map.GetCharaInfo();
                //攻撃射程内の相手マップキャラ（プレイヤーから見たら敵）
                if (_chara != null && _chara.s.BattleFlag == eBattleChara.MAP && _chara.s.UType != m_Active.s.UType) {
                    //自分から見たリーチ内のマス
                    int _lenL = _map.x - m_Active.s.PosX;
                    // Absolute value of the horizontal offset, done by hand. The vertical offset
                    // below works the same way.
                    if (_lenL < 0) { _lenL *= -1; }

                    int _lenH = _map.y - m_Active.s.PosY;
                    if (_lenH < 0) { _lenH *= -1; }

                    //カーソル初期位置を最も近い敵の座標に設定
                    if (_minLen > (_lenL + _lenH)) {
                        _minLen = (_lenL + _lenH);
                        GlobalParam.I.s.CslX = _map.x;
                        GlobalParam.I.s.CslY = _map.y;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The damage at the cursor square is the baseline, so another square must beat it strictly to
    /// move the cursor. Example: 12 damage at the cursor and 15 elsewhere moves it, while another
    /// 12 does not. If the cursor square is not a valid target, the baseline stays -999. Results
    /// that count as no damage are skipped.
    /// </summary>
    private void SetCslRangeBestAtk() {
        int _dmgMax = -999;

        MapInfo _nowMap = m_Battle.GetMapData(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        //現在カーソルがある相手と、他の攻撃対象のダメージを比較
        DamageInfo _dmgNowMap = GetRangeDamageAtk(_nowMap);
        if (_dmgNowMap != null && _dmgNowMap.IsDamageNone() == false && _dmgNowMap.damage > _dmgMax) {
            _dmgMax = _dmgNowMap.damage;
        }

        List<Vector2Int> _range = m_Active.GetLenAtkList();
        for (int i = 0; i < _range.Count; i++) {
            MapInfo _map = m_Battle.GetMapData(_range[i].x, _range[i].y);
            DamageInfo _dmg = GetRangeDamageAtk(_map);
            if (_dmg != null && _dmg.IsDamageNone() == false && _dmg.damage > _dmgMax) {
                _dmgMax = _dmg.damage;
                GlobalParam.I.s.CslX = _map.x;
                GlobalParam.I.s.CslY = _map.y;
            }
        }
    }
    //指定したマスにいるキャラの攻撃ダメージ
    private DamageInfo GetRangeDamageAtk(MapInfo pMap) {
        // Returns null for a missing square, a square outside the attacker's reach, or an occupant
        // that is absent, not a MAP character, or on the attacker's own side.
        if (pMap == null) { return null; }
        if (m_Active.IsLenAtk(pMap.x, pMap.y) == false) { return null; }

        CharaInfo _map_chara = pMap.GetCharaInfo();
        if (_map_chara == null) {
            return null;
        }
        if (_map_chara.s.BattleFlag != eBattleChara.MAP) {
            return null;
        }
        if (_map_chara.s.UType == m_Active.s.UType) {
            return null;
        }

        // Attack power starts at 100 and adds the passive skill parameter and the attack enchant.
        // For example, 20 and 10 give 130. CslSet_Atk repeats the same formula for the preview, so
        // the two must stay in step.
        int _power = 100;
        if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_394_WENDEL_NORMALATTACK)) {
            _power += m_Active.GetSkillParamA(SkillLabel.SKILL_394_WENDEL_NORMALATTACK);
        }
        _power += m_Active.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATTACK_POW_UP);

        return MBattle.GetDamageAtk(m_Active, _map_chara, _power, m_Active.GetAttackRegiType(), eDamageTarget.HP);
    }

    /// <summary>
    /// Closes both damage panels, the right info panel and the bonus window. The left info panel is
    /// left open here.
    /// </summary>
    public void HidePreviewWindow() {
        m_UIMain.damageTestL.EndAnimation();
        m_UIMain.damageTestR.EndAnimation();
        m_UIMain.charaInfoR.EndAnimation();
        m_UIMain.bonusWindow.EndAnimation();
    }

    /// <summary>
    /// Rebuilds everything for the cursor square. m_Target is cleared first and set again only when
    /// the cursor is on an in-range hostile MAP character, so every cursor move re-decides the
    /// target.
    /// </summary>
    private void CslSet_Atk() {
        Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
        Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        m_UIMain.battleInfo.StartAnimation();
        m_UIMain.battleInfo.SetParam(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY,
            GlobalParam.I.s.Turn, GlobalParam.I.turnLimit, GlobalParam.I.s.operation);

        m_Target = null;
        m_Battle.InitializeDamageTest(m_Active);
        m_Battle.SelectBlinkStop();
        m_BonusWindowView = false;

        CharaInfo _chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        Scene_Battle_Behaviour.R.mapChip.InitializeParam();
        // ZOC squares are registered first, then the attack and range chips, and UpdateParam at
        // the end of this method applies them all.
        Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Battle.GetZocList(), MapChipColorLabel.ZOC);
        m_Battle.SelectBlinkStop();

        if (_chara != null) {
            _chara.Model.SelectBlinkStart();
        }

        //自分の攻撃できるマスにカーソルが当たっていない場合
        if (m_Active.IsLenAtk(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY) == false && _chara != null && _chara != m_Active) {
            //カーソルを当てた対象の攻撃範囲を表示
            //敵に向けてカーソルを当てた場合は、敵の攻撃範囲を項目毎に表示
            _chara.SetLenAtk(false, 0);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(_chara.GetLenAtkList(), MapChipColorLabel.ATTACK);
        }
        //自分の攻撃できるマスにカーソルが当たっている場合
        //プレビューウィンドウには、自分の攻撃の情報が表示される
        else {
            m_Active.SetLenAtk(false, 0);
            m_Active.SetRangeAtk(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetLenAtkList(), MapChipColorLabel.ATTACK);
            Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetRangeAtkList(), MapChipColorLabel.RANGE);

            //ダメージ計算用に、キャラクターの向くべき先を一時的に変更する。
            m_Active.TmpDirect = m_Active.s.Direct;
            m_Active.s.Direct = m_Active.GetLookDirect(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

            //攻撃範囲リストにカーソルが被っている場合
            List<Vector2Int> _range = m_Active.GetLenAtkList();
            for (int i = 0; i < _range.Count; i++) {
                //選択マスの座標が攻撃範囲内であるか？
                if (_range[i].x == GlobalParam.I.s.CslX && _range[i].y == GlobalParam.I.s.CslY) {
                    //マスから、その上にいるキャラを抽出
                    MapInfo _map = m_Battle.GetMapData(_range[i].x, _range[i].y);
                    CharaInfo _target = (_map != null) ? _map.GetCharaInfo() : null;

                    //対象が自分と敵対している場合
                    if (_target != null && _target.s.UType != m_Active.s.UType && _target.s.BattleFlag == eBattleChara.MAP) {
                        //攻撃対象に設定
                        m_Target = _target;

                        // Both damage records are reset before filling: DamageDef holds the attack
                        // on the target and DamageAtk holds the target's counter.
                        m_Target.DamageAtk.Initialize();
                        m_Target.DamageDef.Initialize();

                        int _power = 100;
                        if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_394_WENDEL_NORMALATTACK)) {
                            _power += m_Active.GetSkillParamA(SkillLabel.SKILL_394_WENDEL_NORMALATTACK);
                        }
                        _power += m_Active.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATTACK_POW_UP);
                        m_Target.DamageDef.SetParamAtk(m_Active, m_Target, _power);

                        //相手が受けたダメージ計算
                        m_Target.DamageTestHp += -(m_Target.DamageDef.GetDamageHP());
                        m_Target.DamageTestMp += -(m_Target.DamageDef.GetDamageMP());

                        m_Target.HpBarDrawMap(-1);

                        //カーソルを当てた敵が反撃可能な状態にある場合
                        if (m_Target.IsRefAtk(m_Active)) {
                            //反撃可能な場合は、反撃後ダメージを表示する
                            m_Target.InitLenAtk();
                            m_Target.SetLenAtk(false, 0);

                            if (m_Target.IsLenAtk(m_Active.s.PosX, m_Active.s.PosY) || m_Target.IsCounterLong())
                            {
                                //相手の反撃が届くかどうかを調べる。
                                if (m_Target.ArrowHitCheckSimple(m_Active.s.PosX, m_Active.s.PosY)) {
                                    //攻撃した方向きに一時変更
                                    m_Target.TmpDirect = m_Target.s.Direct;
                                    m_Target.s.Direct = m_Target.GetLookDirect(m_Active);

                                    //反撃ダメージ計算
                                    m_Target.DamageAtk.SetParamAtk(m_Target, m_Active, m_Target.GetRefAtkParam());

                                    //自分が受けたダメージ計算
                                    m_Active.DamageTestHp += -(m_Target.DamageAtk.GetDamageHP());
                                    m_Active.DamageTestMp += -(m_Target.DamageAtk.GetDamageMP());

                                    //キャラクターの一時変更を戻す
                                    m_Target.s.Direct = m_Target.TmpDirect;
                                }
                            }
                        }
                    }
                }
            }

            // Drawn after the counter step so the attacker's bar includes any counter damage.
            m_Active.HpBarDrawMap(-1);

            //一時変更を戻す
            m_Active.s.Direct = m_Active.TmpDirect;
        }

        Scene_Battle_Behaviour.R.mapChip.UpdateParam();
        // The order list highlights the hovered character, or the attacker when the square is
        // empty.
        m_UIMain.SelectOrderList((_chara != null) ? _chara : m_Active);
        Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(CheckCursolOK_Atk());

        //カーソルと＠の矢印リンク
        if (m_Active.IsLenAtk(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY)) {
            m_Active.SetArrowTarget(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            m_Active.ViewArrowLine();
        }
        else {
            Scene_Battle_Behaviour.R.arrowLine.HidePoint();
        }

        m_Battle.ResetOutlineColor();

        // The preview and the selection outline appear only when a target was set above. Otherwise
        // plain cursor character info is shown.
        if (m_Target != null) {
            DrawPreviewWindow();
            _chara.Model.SetOutLineColor(DF.OUTLINE_SELECT);
            _chara.Model.SetOutLineWidth(DF.OUTLINE_SELECT_WIDTH);
        } else {
            HidePreviewWindow();
            MBattle.SetCursorCharaInfo(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
        }
    }

    //攻撃のプレビューウィンドウを表示
    public void DrawPreviewWindow() {
        m_UIMain.bonusWindow.SetParam(m_Active, m_Target, SkillLabel.NONE, ItemLabel.NONE);
        m_BonusWindowView = true;

        //同一者、もしくは、敵がいない場合は表示はしない
        if (m_Active == m_Target || m_Target == null) {
            m_BonusWindowView = false;
        }

        //プレビューウィンドウの左右
        m_UIMain.damageTestL.SetParam(m_Target.DamageDef, m_Target.DamageAtk);
        // The added-state section of a panel is closed when it has no entries.
        if (m_UIMain.damageTestL.GetAddStateNum() <= 0) {
            m_UIMain.damageTestL.EndAnimataionAddState();
        }
        // The left panel's defensive entries come from the counter, with the attacker as defender.
        // The right panel's come from the main attack, with the target as defender.
        SetDamageTestRefAtk(ref m_UIMain.damageTestL, m_Target.DamageAtk, m_Target, m_Active);
        m_UIMain.charaInfoSub.EndAnimation();

        m_UIMain.damageTestR.SetParam(m_Target.DamageAtk, m_Target.DamageDef);
        if (m_UIMain.damageTestR.GetAddStateNum() <= 0) {
            m_UIMain.damageTestR.EndAnimataionAddState();
        }
        SetDamageTestRefAtk(ref m_UIMain.damageTestR, m_Target.DamageDef, m_Active, m_Target);

        m_UIMain.charaInfoL.SetParam(m_Active, m_Active.DamageTestHp, m_Active.DamageTestMp);
        m_UIMain.charaInfoR.SetParam(m_Target, m_Target.DamageTestHp, m_Target.DamageTestMp);
    }

    //反撃に関する項目を追記
    private void SetDamageTestRefAtk(ref UIDamageTest damage_test, CharaDamageTest pTestInfo, CharaInfo pAtk, CharaInfo pDef, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE) {
        // Clears earlier entries first, so a record that is not set leaves the panel with no
        // defensive entries.
        damage_test.InitializeDefParam();
        if (pTestInfo.setParam == false) {
            return;
        }

        // The value passed on is the side opposing the attacker: PLAYE when the attacker is ENEMY,
        // otherwise ENEMY.
        eUType _atk_t = eUType.ENEMY;
        if (pAtk.s.UType == eUType.ENEMY) {
            _atk_t = eUType.PLAYE;
        }

        int _phy = pTestInfo.GetDamageHP();
        int _mag = pTestInfo.GetDamageMP();

        //反射ダメージを計算
        int _dmg_ref_phy = pDef.DmgTest_RefPhysice(_phy, _atk_t, skill_label, item_label);
        if (_dmg_ref_phy >= 0) {
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_REF_PYH, _dmg_ref_phy);
        }

        // Magic reflection is computed on the sum of HP and MP damage. For example, 40 plus 10
        // gives 50.
        int _dmg_ref_mag = pDef.DmgTest_RefMagic(_phy + _mag, _atk_t, skill_label, item_label);
        if (_dmg_ref_mag >= 0) {
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_REF_MAG, _dmg_ref_mag);
        }

        //パリイ・ガード計算
        int _parry = pDef.DmgTest_Parry(_atk_t, skill_label, item_label);
        if (_parry >= 0) {
            //麻痺は弾く
            if (pDef.IsState(StateLabel.BAD_PARALYZE)) {
                // Paralysis keeps the entry but forces its value to 0. The shield entry below
                // follows the same rule.
                _parry = 0;
            }
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_PARRY, _parry);
        }

        //盾によるガード
        int _shield = pDef.DmgTest_ShieldGrd(pAtk, _atk_t, skill_label, item_label);
        if (_shield >= 0) {
            //麻痺は弾く
            if (pDef.IsState(StateLabel.BAD_PARALYZE)) {
                _shield = 0;
            }
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_SHIELD, _shield);
        }

        //マナバリア
        int _mana = pDef.DmgTest_ManaBarrier(_atk_t, skill_label, item_label);
        if (_mana >= 0) {
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_MANA_BARRIER, _mana);
        }

        //根性
        int _gats = pDef.DmgTest_Gats(_atk_t, skill_label, item_label);
        if (_gats >= 0) {
            damage_test.SetDefParam(GlobalParam.I.s.DefListView, StateLabel.VIEW_GUTS, _gats);
        }

        // With no defensive entries, the section's animation is ended.
        if (damage_test.GetDefIconNum() <= 0) {
            damage_test.EndAnimataionDefParam();
        }
    }

    //自分の攻撃できるマスにカーソルがあたっている場合、攻撃可能とみなす
    private bool CheckCursolOK_Atk() {
        //範囲攻撃かどうか？
        if (m_Active.IsRangeAtk(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY) == false) {
            return false;
        }
        //ターゲットがいるかどうか
        if (m_Target == null) {
            return false;
        }
        //矢印のラインが届くかどうか
        if (m_Active.ArrowHitCheck() == false) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Passed to the buff list as its end callback. It returns to ATK_LEN and rebuilds the preview,
    /// since CslSet_Atk resets the target for the cursor.
    /// </summary>
    private void EndBuffList_Atk() {
        SetPhase((int)ePhase.ATK_LEN);
        CslSet_Atk();
        KeyAnnounceUpdate();
    }

    private void SceneAwake_BuffList() {
        // Registers this phase's key-announce and update handlers, with null for the first slot.
        RegistPhase(null, PhaseKeyAnnounceUpdate_BuffList, PhaseUpdate_BuffList);//アップデート全体
    }

    private void PhaseKeyAnnounceUpdate_BuffList() {
        if (GetPhase() == (int)ePhase.BUFF_LIST) {
            // Only one of the two lists is driven, chosen by the side that was opened in phase ATK_LEN.
            if (m_BuffListLeft) { 
                m_UIMain.buffListL.SetKeyAnnounce();
            }
            if (!m_BuffListLeft) { 
                m_UIMain.buffListR.SetKeyAnnounce();
            }
        }
    }
    /// <summary>
    /// In BUFF_LIST one of the two branches always runs, so every frame is handled by the open list
    /// until its callback changes the phase.
    /// </summary>
    private bool PhaseUpdate_BuffList() {
        if (GetPhase() == (int)ePhase.BUFF_LIST) {
            if (m_BuffListLeft) {
                m_UIMain.buffListL.UpdateFunc();
                return true;
            }
            if (!m_BuffListLeft) {
                m_UIMain.buffListR.UpdateFunc();
                return true;
            }
        }

        return false;
    }

    private void SceneAwake_Item() {
        RegistPhase(null, PhaseKeyAnnounceUpdate_Item, PhaseUpdate_Item);//アップデート全体
    }

    private void PhaseKeyAnnounceUpdate_Item() {
        if (GetPhase() == (int)ePhase.ITEM_LIST) {//選択
            // Confirm is shown disabled when the attacker cannot use the selected item.
            bool _key = true;

            ItemLabel _item = GetItemListSelect();
            if (m_Active.UseItemCheck(_item) == false) {
                _key = false;
            }

            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, _key);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_SORT, true);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }

        if (GetPhase() == (int)ePhase.ITEM_LEN) {
            CharaInfo _chara = m_Battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, CheckCursolOK_Item());

            // Y switches info pages when no preview is shown and a character is under the cursor.
            // While the preview is shown, it toggles the correction-effects window, enabled only
            // if that window is allowed.
            if (m_UIMain.damageTestL.IsView() == false && _chara != null) {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true);
            }

            if (m_UIMain.damageTestL.IsView()) {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_CORRECTION_EFFECTS, m_BonusWindowView);
            }
            // X is offered only when the preview is shown, either side has defensive icons and the
            // bonus window flag is set.
            bool _key = true;
            if (m_UIMain.damageTestL.IsView() == false)
                _key = false;
            if (m_UIMain.damageTestL.GetDefIconNum() <= 0 && m_UIMain.damageTestR.GetDefIconNum() <= 0)
                _key = false;
            if (m_BonusWindowView == false)
                _key = false;

            if (_key) {
                UIKeyAnnounce.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_INFO_CHANGE, true);
            }

            // Target switching is enabled with more than one target, or with one or more targets
            // while the index is -1. For example, one target at index 0 leaves it disabled.
            bool _key_target = false;
            if (m_ItemTargetNo == -1 && m_ItemTargetList.Count > 0)
                _key_target = true;
            if (m_ItemTargetList.Count > 1)
                _key_target = true;

            UIKeyAnnounce.I.AddInfo(eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_TARGET, _key_target);

            //マップ上左右移動、マップ上上下移動
            m_Battle.PhaseKeyAnnounceUpdate_Map();
            m_Battle.PhaseKeyAnnounceUpdate_Stick(true, false);
        }

        if (GetPhase() == (int)ePhase.ITEM_SORT) {//アイテムソート
            UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            UIKeyAnnounce.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            UIKeyAnnounce.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_COMMON_SORT);

            GameSystem.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }
}
