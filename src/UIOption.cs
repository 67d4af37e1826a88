/*
 * Runs the options screen. Initialize builds a sorted list of the visible options and copies the
 * caller's values into a working array, and the scroll list draws each row through OnListUpdate.
 * UpdateFunc is polled to move the cursor, step values, reset to defaults or confirm. Each change
 * is passed straight to FuncOptionParam, but the stored options and a save are only updated on
 * confirm. EndAnimation fades the screen out and registers SetDisable to run when the fade
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using UnityEngine.UI;

public class UIOption : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;

	[SerializeField] private Image m_ImageBG = null;
	[SerializeField] private UISceneName_Short m_UISceneName = null;
	[SerializeField] private UIScrollOptionList m_UIScrollList = null;

	// ListParam
	private List<OptionLabel> m_ParamIndex = new List<OptionLabel>( 64 );
    /// <summary>
    /// A working copy of every option value, one slot per OptionLabel value, so it is indexed by
    /// the enum and not by the row.
    /// </summary>
    private int[] m_SetParam = null;

	// Animation
	private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

	private void Awake()
    {
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
		m_UISceneName.SetDisable();
		m_UIScrollList.SetDisable();
		m_ImageBG.enabled = false;
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			// 開始
			m_UIAnimation.SetCallback( null );
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void EndAnimation()
	{
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			// 終了
			m_UIAnimation.StartAnimation( m_EndAnimation );
			// When the fade-out completes, SetDisable switches off the screen, its title, its list
			// and the background.
			m_UIAnimation.SetCallback( SetDisable );

			// Scene終了
			m_UISceneName.EndAnimation();
		}
	}

	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize( int[] set_param, bool use_bg )
	{
		// データ設定
		m_ParamIndex.Clear();
		for( OptionLabel i = OptionLabel.NONE + 1; i < OptionLabel.Num; i++ )
		{
			switch( i )
			{
				case OptionLabel.NONE:                  continue;
				// OPTION_AI_TURN is kept out of the list before its table row is even read,
				// whatever its view index.
				case OptionLabel.OPTION_AI_TURN:        continue; // 現状使用しない
			}
			Option option = ExcelDBController.GetData( i );
			// A view index of 0 keeps an option off the screen; the remaining options are then
			// ordered by MCompare.OptionSort.
			if( option.ViewIndex != 0 )
			{
				RLib.AddEx( m_ParamIndex, i );
			}
		}
		m_ParamIndex.Sort( MCompare.OptionSort );

		// configData 設定
		m_SetParam = new int[(int)OptionLabel.Num];
		for( int i = 0; i < m_SetParam.Length; i++ )
		{
			m_SetParam[i] = set_param[i];
		}

		// 参照用情報
		m_ImageBG.enabled = use_bg;
        // The row count must match m_ParamIndex, because OnListUpdate indexes that list with the
        // row index.
        m_UIScrollList.Setup( m_ParamIndex.Count, OnListUpdate, true );
		m_UIScrollList.SetAnimation( eUIAnimation.ALPHA_IN, eUIAnimation.ALPHA_OUT );
		m_UISceneName.Initialize( SystemTextLabel.TXT_SCENE_OPTION );

		// Start
		m_UIScrollList.StartAnimation( false );
		m_UISceneName.StartAnimation();
		// Each time the screen opens, both the cursor and the scroll return to the top.
		m_UIScrollList.SetSelectPos( 0 );
		m_UIScrollList.SetScrollPosition( 0f, true );
	}

	/// <summary>
	/// ItemObject更新
	/// </summary>
	private void OnListUpdate( int _index, int _selectPos, Component _item )
    {
        UIScrollOptionList_Child item = _item as UIScrollOptionList_Child;
        bool is_select = (_selectPos == _index);

        // Value
        OptionLabel label = m_ParamIndex[_index];
        Option option = ExcelDBController.GetData( label );
        int set_param = m_SetParam[(int) label];
        // MaxParam is the highest value, so the number of choices is one more; for example,
        // MaxParam 2 gives three choices, 0 to 2.
        int max_cnt = option.MaxParam + 1;
  
		// 更新
		item.OnListUpdate( label, is_select, set_param, max_cnt );
    }

	/// <summary>
	/// KeyAnnounce設定
	/// </summary>
	public void SetKeyAnnounce( bool game_mode_enable )
	{
		// 選択ListIdx取得
		OptionLabel label = m_ParamIndex[m_UIScrollList.GetSelectPosition()];

		// ゲームモード変更可能かどうか
		bool enable_mode = true;
		// Only the game mode row depends on the caller's flag; every other row shows the modify
		// key as usable.
		if( label == OptionLabel.OPTION_GAME_MODE )
		{
			enable_mode = game_mode_enable;
		}

		// KeyAnnounce情報設定
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_SETTING_END );
		// The confirm/back, restore defaults and modify keys are always listed; a note for the
		// selected row follows if one is defined below.
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, KeyTextLabel.KEY_RESTORE_DEFAULTS );
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_MODIFY, enable_mode );

		// 注釈があるもの
		if( label == OptionLabel.OPTION_LANGUAGE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_LANGUAGE ); }
		if( label == OptionLabel.OPTION_BGM ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_BGM ); }
		if( label == OptionLabel.OPTION_SE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_SE ); }
		if( label == OptionLabel.OPTION_BUSTUP_VIEW ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_BUSTUP ); }
		if( label == OptionLabel.OPTION_CSL_DIRECT ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_DIRECTION ); }
		if( label == OptionLabel.OPTION_MAP_ROT_DIRECT ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_CAMERA_DIRECTION ); }
		if( label == OptionLabel.OPTION_GRID_VIEW ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_GRID ); }
		if( label == OptionLabel.OPTION_MAP_CSL_REP_START ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_MAPCURSOR_REPEAT_ST ); }
		if( label == OptionLabel.OPTION_MAP_CSL_REP_TIME ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_MAPCURSOR_REPEAT_WT ); }
		if( label == OptionLabel.OPTION_VIB ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_VIBRATION ); }
		if( label == OptionLabel.OPTION_SKILL_TYPE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_SKILL_EFFECT ); }
		if( label == OptionLabel.OPTION_MOVE_TYPE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_MOVE ); }
		if( label == OptionLabel.OPTION_NOT_SKILL_VIEW ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_SKILL_NG ); }
		if( label == OptionLabel.OPTION_AUTO_SAVE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_AUTO_SAVE ); }
		if( label == OptionLabel.OPTION_GAME_MODE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_DIFFICULTY ); }
		if( label == OptionLabel.OPTION_AI_CHAMGE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_AI_CHANGE ); }
		if( label == OptionLabel.OPTION_AI_TURN ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_AI_TURN ); }
		if( label == OptionLabel.OPTION_DAMAGE_BONUS ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_DAMAGE_BONUS ); }
		if( label == OptionLabel.OPTION_DOF ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_DOF ); }
		if( label == OptionLabel.OPTION_MESSAGE ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_MESSAGE ); }
        if( label == OptionLabel.OPTION_SMAA ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_SMAA ); }
		if( label == OptionLabel.OPTION_COMMAND ){ SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_OPTION_COMMAND ); }


		// 言語切り替えアナウンス
		SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
	}

	/// <summary>
	/// UpdateFunc処理
	/// </summary>
	public void UpdateFunc( System.Action OnKeyAnnounceUpdate, System.Action OnEnd )
	{
		// 操作を受け付けていないなら無視
		if( m_UIScrollList.GetUpdateEnable() == false )
		{
			return;
		}

		// 上下入力
		if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
			SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
		{
			// Press gates the branch and Repeat decides the step, so holding a direction moves at
			// the pad's repeat rate; if both directions repeat together, down wins because it is
			// checked last.
			int vec = 0;

			if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )
			{
				vec = -1;
			}
			if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
			{
				vec = 1;
			}

			if( vec != 0 )
			{
				// The sound and the key announce refresh only happen when AddSelectPos reports
				// that the cursor actually moved.
				if( m_UIScrollList.AddSelectPos( vec ) )
				{
					// カーソル音
					SoundManager.I.PlaySE( DF.SE_UI_CSL );

					OnKeyAnnounceUpdate?.Invoke();
				}
			}
		}
		// 左右入力
		else if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				 SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
		{
			int vec = 0;

			if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )
			{
				vec = -1;
			}
			if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )
			{
				vec = 1;
			}

			if( vec != 0 )
			{
				OptionLabel label = m_ParamIndex[m_UIScrollList.GetSelectPosition()];

				// 世界MAPシーン以外ならゲームモードを変更しない
				if( SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() != eSceneLabel.WorldMap )
				{
					// Outside the world map, the game mode row ignores left and right entirely
					// with no sound, which matches the disabled modify key from SetKeyAnnounce.
					if( label == OptionLabel.OPTION_GAME_MODE ) // ゲームモード
					{
						return;
					}
				}

				// 効果音
				SoundManager.I.PlaySE( DF.SE_OK );

				// paramの変更チェック
				Option option = ExcelDBController.GetData( label );
				int max_cnt = option.MaxParam + 1;
				int paramIndex = m_SetParam[(int)label] + vec;
				// Looping options wrap and the others clamp. With MaxParam 2, stepping right from
				// 2 gives 3, which wraps to 0 or clamps to 2; stepping left from 0 gives either 2
				// or 0.
				if( option.ParamLoop )
				{
					if( paramIndex < 0 )
					{
						paramIndex = max_cnt - 1;
					}
					if( paramIndex >= max_cnt )
					{
						paramIndex = 0;
					}
				}
				else
				{
					if( paramIndex < 0 )
					{
						paramIndex = 0;
					}
					if( paramIndex >= max_cnt )
					{
						paramIndex = max_cnt - 1;
					}
				}

				// The new value reaches FuncOptionParam immediately, not only on confirm.
				m_SetParam[(int)label] = paramIndex;

				// 手動セットする
				GlobalParam.I.FuncOptionParam( label, m_SetParam[(int)label], true );

				// Listの再描画
				m_UIScrollList.Redraw();
			}
		}
		//===========================================
		// 全てリセット
		//===========================================
		else if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) )
		{
			// 効果音
			SoundManager.I.PlaySE( DF.SE_OK );

			// 初期値
			for( OptionLabel i = OptionLabel.NONE; i < OptionLabel.Num; i++ )
			{
				Option option = ExcelDBController.GetData( i );
				// An InitParam of -1 marks an option with no default, so it keeps its current
				// value. This loop covers every label, including those not shown in the list.
				if( option.InitParam != -1 )
				{
					m_SetParam[(int)i] = option.InitParam;

					// 手動セットする
					GlobalParam.I.FuncOptionParam( i, m_SetParam[(int)i], false );
				}
			}


			// Listの再描画
			m_UIScrollList.Redraw();
		}
		//===========================================
		// OK
		//===========================================
		else if( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) ||
				 SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
		{
			// 効果音
			SoundManager.I.PlaySE( DF.SE_OK );

			// 選択肢をDFに書き込む
			bool diff = false;
			// Only values that differ from the stored options are written. diff records whether
			// any did, so the save below runs only after a real change.
			for( int i = 0; i < m_SetParam.Length; i++ )
			{
                if( StaticParam.GetOption( (OptionLabel)i ) != m_SetParam[i] )
                {
                    StaticParam.SetOption( (OptionLabel) i, m_SetParam[i] );
                    diff = true;
                }
			}

			// ゲームモード調整
			if( SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() == eSceneLabel.WorldMap )
			{
				// Game mode is only copied across on the world map, the one scene where this
				// screen lets it change.
				GlobalParam.I.s.GameMode = StaticParam.GetOption( OptionLabel.OPTION_GAME_MODE );
			}

			// AI調整
			if( SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() == eSceneLabel.Battle )
			{
				// m_SetParam[(int)OptionLabel.OPTION_AI_CHAMGE] は関係無い
				Scene_Battle_Behaviour.R.uiMain.aiButton.SetParam( GlobalParam.I.aiFunc, 0 );
			}

			// GridView調整
			GlobalParam.I.s.GridView = StaticParam.GetOption( OptionLabel.OPTION_GRID_VIEW );

            // ダメージボーナス
            GlobalParam.I.s.DamageBonusView = StaticParam.GetOption(OptionLabel.OPTION_DAMAGE_BONUS);

			// configデータ保存
			if( diff )
			{
				MSaveLoad.StartSave( -1, true );
			}

			// OnEnd runs on every confirm, whether anything changed or not.
			OnEnd?.Invoke();
		}
    }
}
