/*
 * Runs the ending as a phase machine. SeqStart fills the credit text and closing line from the
 * ending-text table, starts the timeline and BGM, fades in and enters MAIN once the director plays
 * and the fade ends. PhaseUpdate waits for IsPlaying to drop, shows the last text for five
 * seconds, then opens a clear dialog. A save-slot list follows, where saving raises the clear
 * count and sets ClearNow, which Seq_Load_Load treats as a new game, before the scene returns to
 * the title. PhaseKeyAnnounceUpdate sets key hints per phase, and SeqEnd disables the list after
 * any fade.
 */
using System.Collections;
using System.Text;
using lorriMex;
using UnityEngine;
using UnityEngine.Playables;

public class Seq_Ending_Main : SeqBase
{
	// ==================================================
	// 各シーケンス番号
	private enum ePhase
	{
		INIT ,			// 0 : 初期化処理
		MAIN ,			// 1 : メインループ
		WAIT ,			// 2 : Wait
		DIALOG ,		// 3 : セーブ確認
		SAVE_START ,	// 4 : セーブボタンから開始時にフェードスタート
		SAVE ,			// 5 : セーブ選択からセーブする
		SAVE_DIALOG ,	// 6 : 選択先にセーブ確認
		SAVE_BACK_DIALOG ,	// 7 : 戻るにセーブ確認
		TITLE ,			// 8 : タイトルに戻る
		END ,			// 9 : 終了
    }
	
    // セーブ周り
	private	StringBuilder	m_SB			= new StringBuilder( 100 );
	/// <summary>
	/// Seconds left in WAIT. It is set to 5 when MAIN ends and reduced by deltaTime each frame.
	/// </summary>
	private	float			m_WaitTime;
    /// <summary>
    /// True once a save has been started. In SAVE it decides whether B asks to confirm leaving or
    /// goes straight to TITLE.
    /// </summary>
    private bool            m_SaveFunc;
    public  UISaveLoad      m_SaveLoad;

	// ==================================================
	protected override	string	GetPhaseName( int no )	{
		// Casts the number back to the enum for its name: 3 gives DIALOG, 7 gives
		// SAVE_BACK_DIALOG.
		return( ( (ePhase)no ).ToString() );
	}
	// ==================================================
	public override IEnumerator	Senece_IAwake()	{
		RegistPhase( SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd );

		yield return null;
	}
    // --------------------------------------------------
    private	void	PhaseKeyAnnounceUpdate()	{
		// Only DIALOG, SAVE, SAVE_DIALOG and SAVE_BACK_DIALOG add hints here. The two confirm
		// dialogs share one set.
		if ( GetPhase() == (int)ePhase.DIALOG )	{
			UIKeyAnnounce.I.AddInfo( eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_CONFIRM );
		}
		if ( GetPhase() == (int)ePhase.SAVE )	{
			UIKeyAnnounce.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			UIKeyAnnounce.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			UIKeyAnnounce.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_SAVE );
		}
		if ( GetPhase() == (int)ePhase.SAVE_DIALOG || GetPhase() == (int)ePhase.SAVE_BACK_DIALOG )	{
			UIKeyAnnounce.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM );
			UIKeyAnnounce.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
		}
	}

	// ==================================================
	private	IEnumerator	SeqStart()	{
        // Cached so later phases and SeqEnd use it directly. It stays disabled until the clear
        // dialog closes.
        m_SaveLoad  = Scene_Ending_Behaviour.R.saveLoad;
        m_SaveLoad.SetDisable();
        m_SaveFunc  = false;
        
        m_SB.Clear();
        // Joins the entries from NONE up to value 22 in enum order, skipping NONE and TXT_LAST,
        // which fills its own field below.
        for(EndingTextLabel labelNo = EndingTextLabel.NONE; (int)labelNo < 23; labelNo++)
        {
            if(labelNo == EndingTextLabel.NONE || labelNo == EndingTextLabel.TXT_LAST)
            {
                continue;
            }
            EndingText  data           = ExcelDBController.GetData(labelNo);
            m_SB.Append(data.text.Get());
        }
        Scene_Ending_Behaviour.R.messageText.SetText(m_SB);

		{
            EndingText  data           = ExcelDBController.GetData(EndingTextLabel.TXT_LAST);
			WrappingText.SetTextEx( Scene_Ending_Behaviour.R.lastText, data.text.Get() );
		}

		// The alpha-in is started and immediately skipped rather than played over time.
		Scene_Ending_Behaviour.R.uiAnimation_Fine.StartAnimation( eUIAnimation.ALPHA_IN, 1f, 1f, 1f ).Skip();

		// ロード
		lorriMex.RLib.SetSelfActive( Scene_Ending_Behaviour.R.playableDirector.gameObject, true );
		Scene_Ending_Behaviour.R.playableDirector.playableAsset = Scene_Ending_Behaviour.R.playableAsset;
        // The graph is not valid right after DeferredEvaluate, so the loop yields frames until it
        // can be played.
        Scene_Ending_Behaviour.R.playableDirector.DeferredEvaluate();
        while( Scene_Ending_Behaviour.R.playableDirector.playableGraph.IsValid() == false ) {
            yield return null;
        }

		// Forced to 1 for the timeline. MAIN restores the base time scale once IsPlaying drops.
		Time.timeScale	= 1f;
		Scene_System_Behaviour.R.SetLoadingMode( false );
		Scene_Ending_Behaviour.R.playableDirector.playableGraph.Play();

        // The second argument is 0 for the DS story type and 1 for any other.
        SoundManager.I.PlayBGM( (int)BGMFileLabel.BGM_ENDING, ( GlobalParam.I.s.StoryType == eStoryType.DS ) ? 0 : 1, 0.5f, 1.0f );

		Scene_System_Behaviour.R.StartFadeIn();
		yield return null;
		// Raised only after the fade-in starts. MAIN keeps waiting while it stays true.
		Scene_Ending_Behaviour.R.IsPlaying   = true;
		
		// MAIN begins only when the director reports Playing and the fade-in has also finished.
		while( Scene_Ending_Behaviour.R.playableDirector.state != PlayState.Playing)
		{
			yield return null;
		}
		while( Scene_System_Behaviour.R.isFade() == true)	{
			yield return null;
		}

        SetPhase( (int)ePhase.MAIN );
	}

    // --------------------------------------------------
	private	IEnumerator	SeqEnd()	{
		// The save list is disabled and released only after any running fade ends.
		while( Scene_System_Behaviour.R.isFade() == true)	{
			yield return null;
		}
        m_SaveLoad.SetDisable();
        m_SaveLoad  = null;
	}

    // --------------------------------------------------
    // シーケンス実行
    // --------------------------------------------------
    private	bool	PhaseUpdate()	{
        // Every branch returns, so one phase is handled per call even when a branch changes the
        // phase.
        if ( GetPhase() == (int)ePhase.MAIN )	{
			if(Scene_Ending_Behaviour.R.IsPlaying)
			{
				return true;
			}

			// 倍速解除
			Time.timeScale	= StaticParam.GetBaseTimeScale();

			m_WaitTime		= 5f;	// 見せる時間
			SetPhase( (int)ePhase.WAIT );
			return ( true );
		}

		// 最後のテキスト
		if(GetPhase() == (int)ePhase.WAIT )
		{
			// At 60 frames per second (deltaTime about 0.0167), the 5 seconds run out after
			// roughly 300 frames.
			if(m_WaitTime > 0f)
			{
				m_WaitTime	-= Time.deltaTime;
				return ( true );
			}

			// Fades the closing text out as the clear dialog opens.
			Scene_Ending_Behaviour.R.uiAnimation_Fine.StartAnimation( eUIAnimation.ALPHA_OUT, 1f, 1f, 1f );
		
			// ダイアログ開始
			SetPhase( (int)ePhase.DIALOG );
			UIDialogCommon.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM );
			// ゲームクリア時は、最初だけ表示する
			if ( GlobalParam.I.s.ClearNum == 0 )	{
				UIDialogCommon.I.AddText( SystemTextLabel.TXT_DIALOG_MES_CLEAR_1ST );
			} else {
				UIDialogCommon.I.AddText( SystemTextLabel.TXT_DIALOG_MES_CLEAR );
			}
            UIDialogCommon.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES );
			UIDialogCommon.I.StartDialog();
            
            KeyAnnounceUpdate();

            return ( false );
		}

		if(GetPhase() == (int)ePhase.DIALOG)
		{
			// The dialog has only a Yes button, so closing it in any way opens the save list.
			if(UIDialogCommon.I.GetActive())
			{
				return true;
			}

			m_SaveLoad.StartAnimation();
			m_SaveLoad.Initialize( SystemTextLabel.TXT_SCENE_SAVE, false, false );
			SetPhase( (int)ePhase.SAVE );
            KeyAnnounceUpdate();
			return true;
		}
		if(GetPhase() == (int)ePhase.SAVE_START)
		{
			// Waits for the fade, opens the list as DIALOG does, then also starts a fade-in.
			if(Scene_System_Behaviour.R.isFade())
			{
				return true;
			}

			m_SaveLoad.StartAnimation();
			m_SaveLoad.Initialize( SystemTextLabel.TXT_SCENE_SAVE, false, false );
			SetPhase( (int)ePhase.SAVE );

			Scene_System_Behaviour.R.StartFadeIn();
            KeyAnnounceUpdate();
			return true;
		}
		if(GetPhase() == (int)ePhase.SAVE )
		{
			// Input is ignored while a fade runs, the list is not accepting updates, or a save is
			// busy.
			if(Scene_System_Behaviour.R.isFade())
			{
				return true;
			}

            if(m_SaveLoad.GetUpdateEnable() == false)
            {
                return true;
            }

			if(UISave.I.IsBusy())
			{
				return true;
			}

			// Press gates the branch and Repeat picks the step, so a held key uses the frame even
			// when no repeat moves the cursor. D wins if both repeat.
			if(GameSystem.I.GetPad_Press( rPad.U ) || GameSystem.I.GetPad_Press( rPad.D ) )
			{
				int	move	= 0;
				if ( GameSystem.I.GetPad_Repeat( rPad.U ) )	{ move = -1; }
				if ( GameSystem.I.GetPad_Repeat( rPad.D ) )	{ move = +1; }
				if( move != 0 )
				{
					// The sound and hint refresh happen only when AddSelectPos reports a move.
					if(m_SaveLoad.AddSelectPos( move ))
					{
                        SoundManager.I.PlaySE( (int)DF.SE_UI_CSL );
                        KeyAnnounceUpdate();
                    }
				}
				return true;
			}

			if(GameSystem.I.GetPad_Press( rPad.L ) || GameSystem.I.GetPad_Press( rPad.R ) )
			{
				int	move	= 0;
				if ( GameSystem.I.GetPad_Repeat( rPad.L ) )	{ move = -1; }
				if ( GameSystem.I.GetPad_Repeat( rPad.R ) )	{ move = +1; }
				if( move != 0 )
				{
					// Same as the cursor case, but pages the list and plays the page sound.
					if(m_SaveLoad.AddPagePos( move ))
					{
                        SoundManager.I.PlaySE( (int)DF.SE_UI_PAGE );
                        KeyAnnounceUpdate();
                    }
				}
				return true;
			}

			// 決定
			if ( GameSystem.I.GetPad_Trigger( eKeyConfig.A ) )	{
				int	savePos	= m_SaveLoad.GetListSelect();
                // An empty slot is saved at once. An occupied slot first asks for overwrite
                // confirmation in SAVE_DIALOG.
                if(StaticParam.system.Data.slotHeader[ savePos ].isSave == false)
                {
                    m_SaveFunc	= true;

                    // Snapshots the state into SlotData1 and resets SlotData2 before the clear
                    // fields change.
                    GlobalParam.I.SlotData1.SetData();	
                    GlobalParam.I.SlotData2.Initialize();

                    // Capped at 9: a slot at 3 becomes 4, and one at 9 stays at 9.
                    GlobalParam.I.SlotData1.SaveData.ClearNum++;
                    if ( GlobalParam.I.SlotData1.SaveData.ClearNum > 9 )	{
                        GlobalParam.I.SlotData1.SaveData.ClearNum	= 9;
                    }
                    // WorldMapLoad in Seq_Load_Load checks this to start a new game when the slot
                    // is loaded.
                    GlobalParam.I.SlotData1.SaveData.ClearNow	= 1;

                    StaticParam.system.Data.hardClear		= true;
                    // The continue slot and the list position are remembered together with the
                    // save.
                    StaticParam.system.Data.continueSlot		= savePos;
                    StaticParam.system.Data.lastSaveLoadSlot		= savePos;
                    StaticParam.system.Data.lastSaveLoadScroll	= m_SaveLoad.GetScrollPos();

                    MSaveLoad.StartSave( savePos , true , m_SaveLoad.ListRedraw );
                }	else	{
                    // ダイアログ開始
                    SetPhase( (int)ePhase.SAVE_DIALOG );
                    UIDialogCommon.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM );
                    UIDialogCommon.I.AddText( SystemTextLabel.TXT_DIALOG_MES_SAVE );
                    UIDialogCommon.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
                    UIDialogCommon.I.StartDialog();
                }

				// Plays for both the direct save and the opening of the overwrite dialog.
				SoundManager.I.PlaySE( (int)DF.SE_OK );

				return true;
			}
			
			// 戻る
			if ( GameSystem.I.GetPad_Trigger( eKeyConfig.B ) )	{
				SoundManager.I.PlaySE( (int)DF.SE_CANCEL );

				// セーブを行っていない状態の場合はセーブ
				// 行なっている場合は、終了
				if(!m_SaveFunc)
				{
					// ダイアログ開始
					SetPhase( (int)ePhase.SAVE_BACK_DIALOG );
					UIDialogCommon.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM );
					UIDialogCommon.I.AddText( SystemTextLabel.TXT_DIALOG_MES_CLEAR2 );
					UIDialogCommon.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
					UIDialogCommon.I.StartDialog();
                    KeyAnnounceUpdate();
				}	else	{
					SetPhase( (int)ePhase.TITLE );
				}
				return true;
			}

			return true;
		}

		if(GetPhase() == (int)ePhase.SAVE_DIALOG )
		{
			if(UIDialogCommon.I.GetActive())
			{
				return true;
			}

			int		select = UIDialogCommon.I.GetSelectPos();
			// YES repeats the empty-slot save steps on the selected slot. NO returns to the list.
			// Any other result keeps this phase for the next frame.
			if(select == (int)UIDialogCommon.eSelect.YES)
			{
				// セーブを行う
				GlobalParam.I.SlotData1.SetData();
				GlobalParam.I.SlotData2.Initialize();

				GlobalParam.I.SlotData1.SaveData.ClearNum++;
				if ( GlobalParam.I.SlotData1.SaveData.ClearNum > 9 )	{
					GlobalParam.I.SlotData1.SaveData.ClearNum	= 9;
				}
				GlobalParam.I.SlotData1.SaveData.ClearNow	= 1;

				StaticParam.system.Data.hardClear		= true;
				int		savePos	= m_SaveLoad.GetListSelect();
				StaticParam.system.Data.continueSlot		= savePos;
				StaticParam.system.Data.lastSaveLoadSlot		= savePos;
				StaticParam.system.Data.lastSaveLoadScroll	= m_SaveLoad.GetScrollPos();

				MSaveLoad.StartSave( savePos , true , m_SaveLoad.ListRedraw );
				m_SaveFunc	= true;

				SetPhase( (int)ePhase.SAVE );
			}	else	if(select == (int)UIDialogCommon.eSelect.NO)	{
				SetPhase( (int)ePhase.SAVE );
			}
            KeyAnnounceUpdate();

			return true;
		}
		
		if(GetPhase() == (int)ePhase.SAVE_BACK_DIALOG )
		{
			if(UIDialogCommon.I.GetActive())
			{
				return true;
			}

			int		select = UIDialogCommon.I.GetSelectPos();
			// YES leaves for the title without saving, and NO returns to the list.
			if(select == (int)UIDialogCommon.eSelect.YES)
			{
				SetPhase( (int)ePhase.TITLE );
			}	else	if(select == (int)UIDialogCommon.eSelect.NO)	{
				SetPhase( (int)ePhase.SAVE );
			}
            KeyAnnounceUpdate();
			return true;
		}

		if(GetPhase() == (int)ePhase.TITLE)
		{
			// Closes the list and hints, fades out, requests Title, then parks in END, which no
			// branch handles, so later calls return false.
			m_SaveLoad.EndAnimation();
			UIKeyAnnounce.I.EndAnimation();
			Scene_System_Behaviour.R.StartFadeOut();
			SceneBehaviourManager.I.ChangeScene( eSceneLabel.Title );
			SetPhase( (int)ePhase.END );
			return true;
		}

        return ( false );
    }
}
