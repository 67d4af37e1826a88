/*
 * Runs the world map's free-battle menu as a sequence. Scene awake registers a start coroutine, a
 * key-announce updater and an input updater with the base class; the start coroutine fills a
 * scrolling list from GlobalParam's FreeStageList and enters the TOP phase. In TOP the player
 * moves the cursor or page, presses A to open a confirm dialog, or presses B to return to the menu
 * sequence; in DIALOG "yes" launches the battle coroutine and "no" returns to TOP. The battle
 * coroutine hides the UI, plays blur and fade, stores the selected stage in GlobalParam and
 * changes to the Battle scene. m_Top and m_FreeBattle are bound in Seq_IStart and nulled in
 * Seq_IEnd, so the other methods must run between those calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Seq_WorldMap_MenuFreeBattle : lorriMex.SeqBase
{
    /// <summary>
    /// Top-level menu widgets (scene name, command menu, money window, operation info); null
    /// outside Seq_IStart..Seq_IEnd.
    /// </summary>
    private WorldMap_Menu_Top m_Top;
    private WorldMap_Menu_FreeBattle m_FreeBattle;

    /** リスト初期化 */
    private void InitializeList()
    {
        //リスト初期化
        m_FreeBattle.battleList.Setup(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count, OnListUpdate, true);
        // Setup above sizes the list to the stage count and registers OnListUpdate as the per-row
        // callback; the list slides in and out on the left side.
        m_FreeBattle.battleList.SetAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
        m_FreeBattle.battleList.SetWindowText(SystemTextLabel.TXT_LIST_NAME_MISSION);
        m_FreeBattle.battleList.SetLabelText(SystemTextLabel.TXT_LIST_LABEL_NEEDLV, SystemTextLabel.NONE, SystemTextLabel.NONE);

        //ステージがない場合は非表示
        if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count <= 0)
        {
            // With no stages OnListUpdate returns before touching the info panel, so the panel is
            // closed here instead.
            m_FreeBattle.stageInfo.EndAnimation();
        }

        m_FreeBattle.battleList.StartAnimation(false);
    }

    /* リストで選択しているステージラベルを返す(エラー時:NONE) */
    private StageLabel GetListSelect()
    {
        // An out-of-range position gives NONE rather than throwing, e.g. position 5 in a 5-stage
        // list; IStartBattle stores this result as the current stage.
        int pos = m_FreeBattle.battleList.GetSelectPosition();
        if (pos < 0 || pos >= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count) return StageLabel.NONE;

        return lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList[pos];
    }
    /** リスト更新(コールバック) */
    private void OnListUpdate(int _index, int _selectPos, Component _item)
    {
        UIScrollList_ChildBase item = _item as UIScrollList_ChildBase;
        // Rows are cleared before the early returns, so rows beyond the stage list end up fully
        // blank.
        item.AllDisable();

        if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count <= 0) return;
        if (_index < 0 || _index >= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count) return;

        //本体取得
        StageLabel label = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList[_index];
        Stage data = ExcelDBController.GetData(label);

        //選択中
        item.selectImage.SetActive(_selectPos == _index);

        //ステージ選択
        if(_selectPos == _index)
        {
            // The selected row also drives the stage info panel, so each refresh of that row
            // reinitializes the panel with its label.
            m_FreeBattle.stageInfo.StartAnimation(false);
            m_FreeBattle.stageInfo.Initialize(label);
        }

        //各値設定
        WrappingText.SetLanguageText(item.txtName, data.StageName, SetColorLabel.COLOR_TXT_BASE, true);
        WrappingImage.SetIcon(item.iconImage, data.IconName, true);
        WrappingText.SetNum(item.object01TxtNum, data.Lv, SetColorLabel.COLOR_TXT_BASE);
        // The NEW mark depends only on whether the label is missing from FreeStageListOld.
        item.newImage.enabled = IsFreeBattleNew(label);
    }

    /** ステージにNEWアイコンいるか調べる */
    public bool IsFreeBattleNew(StageLabel stage_label)
    {
        // An empty old list marks nothing as NEW, even stages that exist only in the current list.
        if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Count <= 0) return false;

        // Linear search: a match returns false at once; only a full pass with no match returns
        // true. With old {A, B}, label C gives true and label A gives false.
        for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Count; i++)
        {
            if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld[i] == stage_label) return false;
        }
        return true;
    }

    /** Awake(シーン) */
    private void SceneAwake_Top()
    {
        // Hooks this sequence's start, key-announce and per-frame handlers into the base class's
        // phase system.
        RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top);
    }
    /** 戦闘選択:初期化 */
    private IEnumerator SeqStart_Top()
    {
        m_Top.sceneName.Initialize(SystemTextLabel.TXT_SCENE_FREE_BATTLE);

        //カーソル移動
        m_Top.commandMenu.EndMainAnimation((int)eWorldMapMenu.FREE_BATTLE);

        //ステージ情報を初期化
        m_FreeBattle.stageInfo.SetDisable();

        //リスト初期化
        InitializeList();

        // The phase is set before KeyAnnounceUpdate so the announcer picks the TOP key set.
        SetPhase((int)ePhase.TOP);

        KeyAnnounceUpdate();
        yield break;
    }
    /** 戦闘選択フェイズ終了 */
    private void PhaseEnd_Top()
    {
        //リスト終了
        m_FreeBattle.battleList.EndAnimation();
        m_FreeBattle.stageInfo.EndAnimation();

        //メニューに戻る
        m_Top.UpdateMainMenu(true);
        m_Top.commandMenu.StartMainAnimation((int)eWorldMapMenu.FREE_BATTLE);

        // Control passes back to the world map's menu sequence after the menu has been restored
        // above.
        Scene_WorldMap_Behaviour.SEQ.ChangeSeq((int)eWorldMapSeq.Menu);
    }
    /** キー表示更新 */
    private void PhaseKeyAnnounceUpdate_Top()
    {
        //戦闘選択
        if(GetPhase() == (int)ePhase.TOP)
        {
            // The third argument is whether any stage exists, so the confirm key is tied to a
            // non-empty list.
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count > 0);
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_FREE_BATTLE_SELECT01);
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
        //戦闘開始ダイアログ
        if (GetPhase() == (int)ePhase.DIALOG)
        {
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
            lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
        }
    }
    /** 戦闘選択  */
    private bool PhaseUpdate_Top()
    {
        // Each handled input returns true; false is returned only when the phase is neither TOP
        // nor DIALOG, e.g. INIT or END.
        if(GetPhase() == (int)ePhase.TOP)
        {
            //リスト演出終了中
            if (!m_FreeBattle.battleList.GetUpdateEnable()) return true;

            //言語切り替え(１つ→３つということがあるので先に)
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) return true;

            //上下カーソル移動
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
            {
                // Press opens the branch, but Repeat decides the step; if both keys repeat, Down
                // wins because it is checked second. A frame without a repeat pulse leaves move at
                // 0 yet still consumes the input.
                int move = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U)) move = -1;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D)) move = 1;

                // AddSelectPos reports whether the cursor moved, so the sound and key refresh
                // happen only on a real move, not when it is already at an end.
                if (move != 0 && m_FreeBattle.battleList.AddSelectPos(move))
                {
                    lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
                    KeyAnnounceUpdate();
                }

                return true;
            }
            //ページ移動
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
            {
                int move = 0;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L)) move = -1;
                if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R)) move = 1;

                // Pages step by 6 rows.
                if (move != 0 && m_FreeBattle.battleList.AddPagePos(move, 6))
                {
                    lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE);
                    KeyAnnounceUpdate();
                }

                return true;
            }

            //A:このステージに決定
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
            {
                //１つもなかったらキャンセル
                if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count <= 0) return true;

                //ダイアログ設定
                SetPhase((int)ePhase.DIALOG);
                // The phase switched to DIALOG just before, so the KeyAnnounceUpdate below shows
                // the dialog's key set.
                lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true);
                lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_FREE_BATTLE);
                lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
                lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

                KeyAnnounceUpdate();

                return true;
            }
            //B:メニューに戻る
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
            {
                lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL);

                PhaseEnd_Top();

                return true;
            }
        }
        //戦闘開始ダイアログ
        if (GetPhase() == (int)ePhase.DIALOG)
        {
            //言語切り替え(１つ→３つということがあるので先に)
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()) return true;

            //ダイアログ終了まで待つ
            if (lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive()) return true;

            // 0 is "yes" and 1 is "no"; any other value leaves the phase at DIALOG and returns
            // true.
            int select = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
            //はい
            if (select == 0)
            {
                // The battle coroutine runs on the scene behaviour, and the END phase matches no
                // branch above, so input is no longer handled.
                Scene_WorldMap_Behaviour.R.StartCoroutine(IStartBattle());
                SetPhase((int)ePhase.END);
            }
            //いいえ
            else if(select == 1)
            {
                SetPhase((int)ePhase.TOP);
                KeyAnnounceUpdate();
            }

            return true;
        }

        return false;
    }

    private IEnumerator IStartBattle()
    {
        //UIを消す
        m_Top.sceneName.EndAnimation();
        // All free-battle and top UI is closed before the blur is removed and the map camera takes
        // over.
        m_Top.moneyWindow.EndAnimation();
        m_Top.operationInfo.EndAnimation();
        m_FreeBattle.battleList.EndAnimation();
        m_FreeBattle.stageInfo.EndAnimation();
        lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();
        yield return Scene_System_Behaviour.R.EndUIBlur();

        //マップ用カメラを有効化
        Scene_WorldMap_Behaviour.R.MAP.camera3D.enabled = true;

        //戦闘開始音
        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(5);
        // The battle sound plays while the BGM fades over DF.FADE_TIME.
        lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.FadeOutBGM(DF.FADE_TIME);

        //戦闘開始ブラー初期化
        Scene_System_Behaviour.R.SetBattleStartBlur(0);

        // One frame passes after resetting the blur to 0 before it starts rising.
        yield return null;

        //ブラー
        while (Scene_System_Behaviour.R.GetBattleStartBlur() < 1)
        {
            // The blur rises one step per frame until it reaches 1.
            Scene_System_Behaviour.R.AddBattleStartBlur();
            yield return null;
        }

        //フェードアウト
        Scene_System_Behaviour.R.StartFadeOut();
        // Waits until the fade-out started above has finished.
        while (Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }

        //ロード画面更新
        Scene_System_Behaviour.R.SetLoadingMode(true, true);

        //データ初期化
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.StageNow = GetListSelect();
        // StageNow is read after the fade from the list's current position, so an invalid position
        // stores StageLabel.NONE; Turn, slot data and battle state are then set for the Battle
        // scene.
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Turn = -1;
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SlotData2.SetData();
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.battleInitState = eBattleState.Init;

        //シーン切り替え
        lorriMex.SingletonMonoBehaviour<lorriMex.SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Battle, false, true);

        //完了後初期化開始
        yield return null;
    }


    /** フェイズ名表示 */
    protected override string GetPhaseName(int no)
    {
        // Converts a phase number to its enum name for display, e.g. 2 becomes "DIALOG".
        return ((ePhase)no).ToString();
    }
    /* シーンが呼ばれた直後処理(current_sceneと説明は同じ) */
    public override IEnumerator Senece_IAwake()
    {
        SceneAwake_Top();

        yield break;
    }
    /** シーケンス開始処理 */
    public override IEnumerator Seq_IStart()
    {
        // References are bound before StartFunc and before the base start routine, so later
        // handlers can use them.
        m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
        m_FreeBattle = Scene_WorldMap_Behaviour.R.MENU.free_battle;
        m_FreeBattle.StartFunc();

        yield return Seq_Start_IEnd();
    }
    /** シーケンス終了処理 */
    public override IEnumerator Seq_IEnd()
    {
        yield return Seq_End_IEnd();

        // References are dropped only after the base end routine has finished.
        m_Top = null;
        m_FreeBattle = null;
    }

    /* アップデート */
    public override void Seq_Update()
    {
        //シーン遷移中処理しない
        if (Scene_System_Behaviour.R.isFade()) return;

        // Nothing runs during a fade, which includes the fade-out in IStartBattle.
        Seq_ListUpdate();
    }

    /// <summary>
    /// INIT is the default value 0 until SeqStart_Top sets TOP; END has no input branch.
    /// </summary>
    private enum ePhase
    {
        INIT,
        TOP,
        DIALOG,
        END,
    };
}
