/*
 * Runs the world map's idle sequence: SeqStart picks the current story stage, restores map UI and
 * optionally opens the new-world dialog, then PhaseUpdate is polled as a phase machine. The MAIN
 * phase moves the cursor, snaps it to the first enabled point in range, and opens the menu, a
 * confirm dialog or a zoom; the dialog phases wait for UIDialogCommon to close. m_NearPoint and
 * m_SelectStage carry the focused point and the selectable stage between frames, and
 * PhaseKeyAnnounceUpdate reads them. Confirming a stage leads through BATTLE_START to
 * IStartBattle, which blurs, fades out and switches to the battle scene.
 */
using UnityEngine;
using lorriMex;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ワールドマップシーンアイドル
/// </summary>
public class Seq_WorldMap_Idle : SeqBase
{
	/// <summary>
	/// Inclusive radius used by _GetNearPoint: a point exactly 64 units from the cursor still
	/// counts as near.
	/// </summary>
	private float m_NearDistance = 64;			// ポイントとカーソルの距離
	/// <summary>
	/// Passed to SetCursolMove when the idle cursor snaps onto the nearby point.
	/// </summary>
	private float m_CursolMoveTime_Near = 8.0f;	// ポイントゾーン
	/// <summary>
	/// Passed to SetCursolMove when B jumps the cursor to the current chapter's point.
	/// </summary>
	private float m_CursolMoveTime_Next = 3.0f;	// ゾーン間

	/// <summary>
	/// Compared with _GetNearPoint each MAIN frame; a change triggers the zone-change refresh of
	/// m_SelectStage and the stage panel.
	/// </summary>
	WorldMap_Point m_NearPoint;	// 接近ポイント
	/// <summary>
	/// Stays NONE unless the focused point belongs to the current story stage's world map; A only
	/// confirms when it is set.
	/// </summary>
	StageLabel m_SelectStage;	// 選択中ステージ

	/// <summary>
	/// Right-stick threshold for zoom; the comparison is inclusive, so 0.4 zooms and 0.39 does not.
	/// </summary>
	private float m_InputCheckParam = 0.4f;

	/// <summary>
	/// フェーズ
	/// </summary>
	enum ePhase
	{
		INIT,				// 初期化
		NEW_DIALOG1,		// 新規コンテンツダイアログ
		NEW_DIALOG2,
		TRIAL_DIALOG,
		MAIN,				// メイン
		DIALOG,				// ダイアログ画面
		STAGE_CLEAR,		// ステージクリア
		BATTLE_START,		// バトル開始
		END,
	}

	// 使用言語
	rLanguageType m_InitializeLanguage = rLanguageType.NONE;

	/// <summary>
	/// フェーズナンバーから名前取得
	/// </summary>
	/// <param name="no">フェーズNO</param>
	/// <returns>フェーズ名</returns>
	protected override string GetPhaseName( int no )
	{
		// Plain enum cast, so an int outside ePhase comes back as its digits rather than a name.
		return ((ePhase)no).ToString();
	}

	/// <summary>
	/// Awake
	/// </summary>
	/// <returns>コルーチン</returns>
	public override IEnumerator Senece_IAwake()
	{
		// Hands the start, key-announce, update and end handlers to the base sequence in this
		// order.
		RegistPhase( new Delegate_Action( this.SeqStart )
				, new Action( this.PhaseKeyAnnounceUpdate )
				, new Delegate_Update( this.PhaseUpdate )
				, new Delegate_Action( this.SeqEnd ) );

		yield return null;
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator SeqStart()
	{
		// ロードからの復帰なら乱数テーブルを復元する
		if (GlobalParam.I.worldMapLoad)
		{
			// Only done when returning from a load, so the random table resumes from the saved
			// seed and position instead of a fresh one.
			SingletonMonoBehaviour<RandomTableManager>.I.Initialize(GlobalParam.I.s.RndNum);
			SingletonMonoBehaviour<RandomTableManager>.I.SetNowPos(GlobalParam.I.s.RndParam);
		}

		// 待機情報を消す
		GlobalParam.I.worldMapLoad = false;

		// メニューの階層を消す
		Scene_WorldMap_Behaviour.R.MENU.top.EndFunc();

		// ストーリーステージ情報初期化
		GlobalParam.I.s.StageStory = StageLabel.NONE;

		// ストーリーステージ取得
		for (int i = 0; i < 151; i++)
		{
			// Labels 0 through 150 are scanned in order; the break below makes the earliest
			// passing story or event stage win, and StageStory stays NONE when none passes.
			Stage Temp_Param = ExcelDBController.GetData((StageLabel)i);

			if (Temp_Param.Stype == eStageType.STORY_BATTLE || Temp_Param.Stype == eStageType.EVENT)
			{
				// ストーリーフラグに進行することができている
				if (GlobalParam.I.CheckFlag(Temp_Param.FlagLabel, Temp_Param.Operation, Temp_Param.OperationParam))
				{
					GlobalParam.I.s.StageStory = (StageLabel)i;
					break;
				}
			}
		}

		// シーン名 現在のチャプターを表示
		Scene_WorldMap_Behaviour.R.UI.sceneName.StartAnimation(false);
		// Reset just above so the label is always recomputed from flags on every start, not
		// carried over.
		Scene_WorldMap_Behaviour.R.UI.sceneName.Initialize(GlobalParam.I.s.StageStory);

		// ステージ情報を表示
		if (m_NearPoint != null && GlobalParam.I.s.StageStory != StageLabel.NONE)
		{
			// The panel is shown only when the previously focused point lies on the story stage's
			// world map.
			if (m_NearPoint.GetWorldMapDB().WorldMapLabel == ExcelDBController.GetData(GlobalParam.I.s.StageStory).WorldMap)
			{
				Scene_WorldMap_Behaviour.R.UI.stageInfo.StartAnimation(false);
				Scene_WorldMap_Behaviour.R.UI.stageInfo.Initialize(GlobalParam.I.s.StageStory);
			}
		}

		// 初回アップデート
		m_NearPoint = null;

		// 言語がかわっていたら名前のウィンドウをクリアする
		if (m_InitializeLanguage != rLanguageSettings.language)
		{
			// m_InitializeLanguage starts as NONE, so unless the current language is NONE the
			// first start always rebuilds every point's name window.
			for (int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++)
			{
				Scene_WorldMap_Behaviour.R.MAP.pointList[i].NameWindowUpdate();
			}
			m_InitializeLanguage = rLanguageSettings.language;
		}

		// フェード処理中なら抜ける
		while( Scene_System_Behaviour.R.isFade() )
		{
			yield return null;
		}

		// カーソルの表示を行う
		Scene_WorldMap_Behaviour.R.MAP.SetCursolEnable(true);

		// The new-world dialog appears only when the flag is set and exactly one clear has been
		// recorded; with ClearNum 2 it is skipped even if the flag is set.
		if (GlobalParam.I.nextDialogView && GlobalParam.I.s.ClearNum == 1)     // 次の世界が表示されていいなら
		{
			SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true );
			SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_NEW_WORLDMAP);
			SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES);
			SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

			SetPhase((int)ePhase.NEW_DIALOG1);
		}
		else
		{
			SetPhase((int)ePhase.MAIN);
		}

		// Cleared on both branches so the dialog is offered at most once per time the flag is
		// raised.
		GlobalParam.I.nextDialogView = false;

		KeyAnnounceUpdate();
	}

	/// <summary>
	/// 終了
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator SeqEnd()
	{
		// フェード処理中なら抜ける
		while( Scene_System_Behaviour.R.isFade() )
		{
			yield return null;
		}
	}

	/// <summary>
	/// キーアナウンス更新
	/// </summary>
	private void PhaseKeyAnnounceUpdate()
	{
		// A is shown as disabled rather than hidden while no stage is selectable.
		if (GetPhase() == (int)ePhase.MAIN)
		{
			// AボタンでConfirm
			bool EnableFlag = false;
			if (m_SelectStage != StageLabel.NONE)
			{
				EnableFlag = true;
			}
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, EnableFlag);

			// Bボタンで現在のチャプターへ
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_NEXT_CHAPTER, true);

			// XボタンでStartFunc(メニューを開く)
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_MENU, true);

			// 右スティックの上下でZoom
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.RS_UPDOWN, KeyTextLabel.KEY_ZOOM, true);

			// 言語切り替え
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.DIALOG)
		{
			// AボタンでConfirm
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);

			// Bボタンで戻る
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);

			// 言語切り替え
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// All three notice dialogs share one prompt because either A or B closes them.
		if (GetPhase() == (int)ePhase.NEW_DIALOG1 || GetPhase() == (int)ePhase.NEW_DIALOG2 || GetPhase() == (int)ePhase.TRIAL_DIALOG)
		{
			// AボタンまたはBボタンでConfirm
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_CONFIRM, true);

			// 言語切り替え
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// アップデート
	/// </summary>
	/// <returns>処理が終わったらtrue</returns>
	private bool PhaseUpdate()
	{
		// フェードしてるなら抜ける
		if( Scene_System_Behaviour.R.isFade() )
		{
			// While fading, every phase pauses and no input is read.
			return true;
		}

		// カーソル移動中
		if( Scene_WorldMap_Behaviour.R.MAP.isMove() )
		{
			// Returning here blocks all input until the automatic cursor move finishes; zoom, by
			// contrast, does not return and lets input continue.
			Scene_WorldMap_Behaviour.R.MAP.CursolMoveUpdate();
			return true;
		}

		// ズーム動作中
		if( Scene_WorldMap_Behaviour.R.MAP.isZoom() )
		{
			Scene_WorldMap_Behaviour.R.MAP.ZoomUpdate();
		}

		if (GetPhase() == (int)ePhase.MAIN )
		{
			// A language switch consumes the frame after refreshing name windows, so no movement
			// or button is handled on it.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				for (int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++)
				{
					Scene_WorldMap_Behaviour.R.MAP.pointList[i].NameWindowUpdate();
				}

				return true;
			}

			// スティックの値取得
			float x = 0;
			float y = 0;
			// Cursor speed factor: with the d-pad right held, x is 100, and at 60 fps one frame
			// moves about 100 × 1/60 × 5 ≈ 8.3 units.
			float Move_Speed = 5;

			// Holding B freezes manual movement, so x and y stay 0 and the snap below can act.
			if (!SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(eKeyConfig.B))
			{
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R)) { x = 100; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L)) { x = -100; }
				// D-pad wins over the stick; pressing right and up gives (100, 100), a diagonal of
				// about 141.
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U)) { y = 100; }
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D)) { y = -100; }

				if (x == 0 && y == 0)
				{
					Vector2 tempVec2 = SingletonMonoBehaviour<GameSystem>.I.GetStickL();
					// Dead zone per axis: a stick reading of (0.15, 0.6) becomes (0, 0.6), so y is
					// 90 and x is 0.
					if (Mathf.Abs(tempVec2.x) < 0.2f) tempVec2.x = 0;
					if (Mathf.Abs(tempVec2.y) < 0.2f) tempVec2.y = 0;
					x = tempVec2.x * 150;
					y = tempVec2.y * 150;
				}
			}
			// カーソルの位置の更新
			if (x != 0 || y != 0)
			{
				Vector3 Pos_X = Vector3.right * x;
				Vector3 Pos_Y = Vector3.up * y;
				Vector3 Temp_Pos = Pos_X + Pos_Y;

				// Scaled by deltaTime so speed does not depend on frame rate.
				Vector3 Result = Scene_WorldMap_Behaviour.R.MAP.cursolObject.transform.position + (Temp_Pos * (Time.deltaTime * Move_Speed));

				Scene_WorldMap_Behaviour.R.MAP.SetCursolPos(Result);
			}

			// 近くのポイントの取得
			WorldMap_Point nearTemp = _GetNearPoint();

			// カーソルがターゲットと離れていたらターゲットに合わせる
			if (nearTemp != null)
			{
				// スティックが動かされていない
				if (x == 0 && y == 0)
				{
					// Snapping only starts when the cursor is more than one unit from the point's
					// parent, so it does not restart every frame once arrived.
					if (Vector3.Distance(Scene_WorldMap_Behaviour.R.MAP.cursolObject.transform.position, nearTemp.transform.parent.position) > 1)
					{
						Scene_WorldMap_Behaviour.R.MAP.SetCursolMove(nearTemp.transform.parent.position, m_CursolMoveTime_Near);
					
					}
				}
			}

			// ゾーンが変わったか
			if (m_NearPoint != nearTemp)
			{
				// The snap move started above is allowed to run; the early return below defers the
				// rest of the input to later frames.
				m_NearPoint = nearTemp;
				m_SelectStage = StageLabel.NONE;

				// パネルとストーリーステージにカーソルを合わせていなかったらクリアする
				if (GlobalParam.I.s.StageStory != StageLabel.NONE)
				{
					if (m_NearPoint != null)
					{
						Stage stTemp = ExcelDBController.GetData(GlobalParam.I.s.StageStory);
						if (stTemp.Stype == eStageType.STORY_BATTLE || stTemp.Stype == eStageType.EVENT)
						{
							// The story stage becomes selectable only if its flag still passes and
							// its world map equals the newly focused point's label.
							if (GlobalParam.I.CheckFlag(stTemp.FlagLabel, stTemp.Operation, stTemp.OperationParam) && stTemp.WorldMap == m_NearPoint.GetWorldMapDB().WorldMapLabel)
							{
								m_SelectStage = GlobalParam.I.s.StageStory;
							}
						}
					}
				}

				// ステージ情報を表示
				if (m_NearPoint != null && GlobalParam.I.s.StageStory != StageLabel.NONE)
				{
					if (m_NearPoint.GetWorldMapDB().WorldMapLabel == ExcelDBController.GetData(GlobalParam.I.s.StageStory).WorldMap)
					{
						Scene_WorldMap_Behaviour.R.UI.stageInfo.StartAnimation(false);
						Scene_WorldMap_Behaviour.R.UI.stageInfo.Initialize(GlobalParam.I.s.StageStory);
					}
					else
					{
						// Hidden both when the new point is on another world map and, below, when
						// there is no point or no story stage.
						Scene_WorldMap_Behaviour.R.UI.stageInfo.EndAnimation(false);
					}
				}
				else
				{
					Scene_WorldMap_Behaviour.R.UI.stageInfo.EndAnimation(false);
				}

				// キーアナウンスアップデート
				KeyAnnounceUpdate();

				// Ends the frame so buttons are not read on the same frame the focus changed.
				return true;
			}

			// Xが押されたらメニューを表示
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X))
			{
				// ズーム中だったら抜ける
				if (Scene_WorldMap_Behaviour.R.MAP.isZoom())
				{
					// While zooming, X is swallowed and the menu does not open.
					return true;
				}

				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
				Scene_WorldMap_Behaviour.R.MENU.top.StartFunc();

				// Leaving via sequence index 4 and END means this idle sequence stops updating
				// until re-entered.
				Scene_WorldMap_Behaviour.SEQ.ChangeSeq(4);
				SetPhase((int)ePhase.END);
				return true;
			}

			// Aが押されたらConfirm
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				// Without a selectable stage, A does nothing and falls through to the zoom and B
				// checks.
				if (m_SelectStage != StageLabel.NONE)
				{
					// ズーム中だったら抜ける
					if (Scene_WorldMap_Behaviour.R.MAP.isZoom())
					{
						return true;
					}

					// 体験版ならストーリーステージ1までしかやらせない
					if (SystemDefine.I.IsTrialVersion() && GlobalParam.I.s.StageStory >= DF.TRIAL_LAST_STAGE)
					{
						SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
						SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_TRIAL);
						SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES);
						SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

						SetPhase((int)ePhase.TRIAL_DIALOG);
						KeyAnnounceUpdate();
						return true;
					}

					// Yes/No dialog with no sound label; its result is read in the DIALOG phase
					// once it closes.
					SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true);
					SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_NEXTSTORY);
					SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
					SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

					SetPhase((int)ePhase.DIALOG);
					// キーアナウンスアップデート
					KeyAnnounceUpdate();
					return true;
				}
			}

			// ズームチェック
			Vector2 Vec = SingletonMonoBehaviour<GameSystem>.I.GetStickR();

			// 上下が一定以上の入力であればズーム中にする
			if (Vec.y >= m_InputCheckParam || Vec.y <= -m_InputCheckParam)
			{
				// Pushing down passes 0 as the first argument and up passes 1; a reading of -0.5
				// calls SetAnimationZoom(0, 1).
				if (Vec.y <= -m_InputCheckParam)
				{
					Scene_WorldMap_Behaviour.R.MAP.SetAnimationZoom(0, 1);
				}

				if (Vec.y >= m_InputCheckParam)
				{
					Scene_WorldMap_Behaviour.R.MAP.SetAnimationZoom(1, 1);
				}

				// Returning here means a B press on a zoom frame is ignored.
				return true;
			}

			// カーソルを現在のチャプターにあわせる
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				// Looks up the story stage's world map, then jumps to the first point in the list
				// whose label matches; if none matches, nothing moves and no sound plays.
				Stage test = ExcelDBController.GetData(GlobalParam.I.s.StageStory);

				for (int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++)
				{
					WorldMap wTemp = Scene_WorldMap_Behaviour.R.MAP.pointList[i].GetWorldMapDB();
					if (wTemp != null)
					{
						if (wTemp.WorldMapLabel == test.WorldMap)
						{
							SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
							Scene_WorldMap_Behaviour.R.MAP.SetCursolMove(Scene_WorldMap_Behaviour.R.MAP.pointList[i].gameObject.transform.position, m_CursolMoveTime_Next);
							break;
						}
					}
				}

				return true;
			}

			// MAIN always ends the frame with true, whether or not input was handled.
			return true;
		}

		if (GetPhase() == (int)ePhase.STAGE_CLEAR )
		{
			// Order matters: the UI is hidden and the chapter advanced before the camera and
			// scripts are reset.
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);

			// ストーリー名非表示
			Scene_WorldMap_Behaviour.R.UI.sceneName.EndAnimation(true);

			// ステージ情報の非表示をする
			Scene_WorldMap_Behaviour.R.UI.stageInfo.EndAnimation(true);

			// 次のチャプターを表示
			GlobalParam.I.s.StageStory++;

			// ズーム角度を銀河ズームに戻す
			GlobalParam.I.s.worldMapZoom = 0.0f;

			// カメラの角度がかわっていたら戻す
			Scene_WorldMap_Behaviour.R.MAP.CameraSetRotate( GlobalParam.I.s.worldMapZoom );
			// The zoom value just set to 0 is passed to rotate, zoom and tilt alike.
			Scene_WorldMap_Behaviour.R.MAP.CameraSetZoom( GlobalParam.I.s.worldMapZoom );
			Scene_WorldMap_Behaviour.R.MAP.CameraSetTilt( GlobalParam.I.s.worldMapZoom );
			Scene_WorldMap_Behaviour.R.MAP.SetCameraPos(Scene_WorldMap_Behaviour.R.MAP.cursolObject.transform.position);
			Scene_WorldMap_Behaviour.R.MAP.SetCursolEnable(false);

			// 終了処理を行う
			SingletonMonoBehaviour<ScpManager>.I.ClearScpPlay(m_SelectStage);
			// Resets the end marker so the script run below starts without a pending end action.
			GlobalParam.I.ScpEndFunc = eScpEnd.NONE;

			// スクリプト制御
			if( GlobalParam.I.GetStoryType() == eStoryType.DS )
			{
				SingletonMonoBehaviour<ScpManager>.I.SetData( ScpLabel.SCP_WORLD_MAP_INIT_DS );
			}
			if( GlobalParam.I.GetStoryType() == eStoryType.CS )
			{
				SingletonMonoBehaviour<ScpManager>.I.SetData( ScpLabel.SCP_WORLD_MAP_INIT_CS );
			}
			// The do-while runs the script at least once and drives it to completion within this
			// single frame.
			do
			{
				SingletonMonoBehaviour<ScpManager>.I.UpdateFrame();
			}
			while( SingletonMonoBehaviour<ScpManager>.I.isEnable() );

			// ステージが変わったので情報更新
			Scene_WorldMap_Behaviour.SEQ.ChangeSeq(1);
			// Sequence index 1 is entered because the stage changed and the map information must
			// be rebuilt.
			SetPhase((int)ePhase.END);
			return true;
		}

		if( GetPhase() == (int)ePhase.DIALOG )		// ダイアログ表示中
		{
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				for (int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++)
				{
					Scene_WorldMap_Behaviour.R.MAP.pointList[i].NameWindowUpdate();
				}

				return true;
			}

			// Nothing is decided until the dialog closes.
			if (SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				return true;
			}

			int select = SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();

			// 0 is the Yes button; a result other than 0 or 1 leaves the phase in DIALOG.
			if (select == 0)
			{
				// The BGM fade and key-announce hide begin here, ahead of the blur in
				// IStartBattle.
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(5);
				SingletonMonoBehaviour<SoundManager>.I.FadeOutBGM(DF.FADE_TIME);

				SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

				SetPhase((int)ePhase.BATTLE_START);
			}
			// 中止処理
			else if (select == 1)
			{
				SetPhase((int)ePhase.MAIN);
				// Refreshed because the key prompts depend on the phase.
				KeyAnnounceUpdate();
			}
			return true;
		}

		if (GetPhase() == (int)ePhase.NEW_DIALOG1 || GetPhase() == (int)ePhase.NEW_DIALOG2 || GetPhase() == (int)ePhase.TRIAL_DIALOG)		// 新規コンテンツダイアログ
		{
			// 言語切り替え
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				for (int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++)
				{
					Scene_WorldMap_Behaviour.R.MAP.pointList[i].NameWindowUpdate();
				}

				return true;
			}

			// もしすでにダイアログが表示されていたら抜ける
			if (SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				return true;
			}

			// ダイアログの表示
			if (GetPhase() == (int)ePhase.NEW_DIALOG1)
			{
				// Closing the new-world dialog chains straight into this second notice; closing
				// that one, or the trial notice, returns to MAIN.
				SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true);
				SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_EXBATTLE_START_MESSAGE);
				SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES);
				SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				SetPhase((int)ePhase.NEW_DIALOG2);
			}
			else
			{
				SetPhase((int)ePhase.MAIN);
			}

			// キーアナウンスアップデート
			KeyAnnounceUpdate();

			return true;
		}

		if (GetPhase() == (int)ePhase.BATTLE_START)
		{
			// バトル開始シーン
			Scene_WorldMap_Behaviour.R.StartCoroutine(IStartBattle());
			// Switching to END at once keeps the battle coroutine from being started twice.
			SetPhase((int)ePhase.END);
			return true;
		}

		// Reached only in INIT and END, the two phases with no branch above.
		return false;
	}

	/// <summary>
	/// バトルの開始
	/// </summary>
	private IEnumerator IStartBattle()
	{
		// Both panels are hidden first so they are gone before the blur covers the screen.
		Scene_WorldMap_Behaviour.R.UI.sceneName.EndAnimation(false);
		Scene_WorldMap_Behaviour.R.UI.stageInfo.EndAnimation(false);
		
		Scene_System_Behaviour.R.SetBattleStartBlur(0.0f);
		yield return null;
		// AddBattleStartBlur is called once per frame until the value reaches 1.0, after starting
		// from 0.
		while (Scene_System_Behaviour.R.GetBattleStartBlur() < 1.0f)
		{
			Scene_System_Behaviour.R.AddBattleStartBlur();
			yield return null;
		}

		// Fading out only after the blur is complete, then waiting until the fade ends before
		// loading.
		Scene_System_Behaviour.R.StartFadeOut();
		while( Scene_System_Behaviour.R.isFade() )
		{
			yield return null;
		}

		// ロード画面への切り替え
		Scene_System_Behaviour.R.SetLoadingMode(true, true);

		// データの保管
		GlobalParam.I.s.StageNow = m_SelectStage;
		// The turn is stored as -1 before the slot data is saved and the battle scene is loaded.
		GlobalParam.I.s.Turn = -1;
		GlobalParam.I.SlotData2.SetData();

		// バトルシーン初期化開始フライグONにしてシーン遷移
		GlobalParam.I.battleInitState = eBattleState.Init;
		SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene( eSceneLabel.Battle, false, true );
		yield return null;
	}

	/// <summary>
	/// 現在カーソル位置から一番近い拠点情報を取得
	/// </summary>
	/// <returns></returns>
	WorldMap_Point _GetNearPoint()
	{
		// Returns the first enabled point in list order within m_NearDistance; when two are in
		// range the list order decides, not distance, and null means no point is close enough.
		for( int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++ )
		{
			if( Scene_WorldMap_Behaviour.R.MAP.pointList[i].CheckPointEnable() )
			{
				if( Vector3.Distance( Scene_WorldMap_Behaviour.R.MAP.cursolObject.transform.position, Scene_WorldMap_Behaviour.R.MAP.pointList[i].transform.position ) <= m_NearDistance )
				{
					return Scene_WorldMap_Behaviour.R.MAP.pointList[i];
				}
			}
		}

		return null;
	}
}
