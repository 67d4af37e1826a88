/*
 * Shows the stage's win and lose conditions, then moves on to character placement. SeqStart waits
 * one frame and caches the UI. It then sets the camera and cursor from the stage's Dsp, Pos and
 * CamDirect data, clears the turn limit and starts a fade-in. PhaseUpdate then steps INIT → RULE1
 * → RULE2 → RULE3. It waits for the fade, the slide-in animation, an A/B press and the slide-out
 * before changing to CharaSet. SKIP changes to CharaSet at once. SeqEnd resets map parameters with
 * CLEN and releases the UI reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

/// <summary>
/// Seq_Battle_Rule の Class.
/// </summary>
public class Seq_Battle_Rule : SeqBase
{
	/// <summary>
	/// Cached in SeqStart and cleared in SeqEnd; every PhaseUpdate step reads its winLose window.
	/// </summary>
	private Battle_UIMain m_UIMain;
	private bool[] m_Chancel = new bool[2];

	/// <summary>
	/// フェーズ.
	/// </summary>
	private enum ePhase
	{
		/// <summary>
		/// INIT through RULE3 run in order; SKIP bypasses the display, and END is a resting phase.
		/// </summary>
		INIT = 0,
		RULE1,
		RULE2,
		RULE3,
		SKIP,
		END,
		MAX,
	}

	/// <summary>
	/// フェーズの名称を返す
	/// </summary>
	protected override string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	/// <summary>
	/// IEnumerator が設定された時に呼ばれるハンドラ
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Senece_IAwake()
	{
		// Unlike the map rotation sequence, this one also registers SeqEnd for cleanup.
		RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);

		yield return null;
	}

	/// <summary>
	/// シーケンス開始.
	/// </summary>
	private IEnumerator SeqStart()
	{
		// uiMain is read only after this one-frame wait.
		yield return null;
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;

		SetPhase((int)ePhase.INIT);

		//----------------------------------------------------------
		// 最初だけ.
		m_Chancel[0] = false;
		m_Chancel[1] = false;

		//----------------------------------------------------------
		// カメラ初期座標を出力.
		Stage stageDB = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
		// Dsp gives the starting camera cell, while Pos sets the cursor position in GlobalParam.
		int cstx = stageDB.Dsp[0];
		int csty = stageDB.Dsp[1];
		SingletonMonoBehaviour<GlobalParam>.I.s.CslX = stageDB.Pos[0];
		SingletonMonoBehaviour<GlobalParam>.I.s.CslY = stageDB.Pos[1];
		Scene_Battle_Behaviour.R.mapCamera.SetPos(cstx, csty);

		//マップのズームをセットする.
		if (SingletonMonoBehaviour<GlobalParam>.I.s.MapC != MapDataLabel.NONE)
		{
			MapData mapDB = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);
			Scene_Battle_Behaviour.R.mapCamera.SetZoom(mapDB.ZoomSize[1]);
		}

		//カメラ方向をセット.ステージの状態を取得
		float camdir = Scene_Battle_Behaviour.R.mapCamera.GetRotate();
		// CamDirect maps to a Y rotation: U → 315, R → 45, D → 135, L → 225. Any other value keeps
		// the camera's current rotation.
		if (stageDB.CamDirect == eDirect.U) camdir = 315;
		if (stageDB.CamDirect == eDirect.R) camdir = 45;
		if (stageDB.CamDirect == eDirect.D) camdir = 135;
		if (stageDB.CamDirect == eDirect.L) camdir = 225;
		Scene_Battle_Behaviour.R.mapCamera.SetRotateY(camdir);

		//カーソル非表示.
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

		//----------------------------------------------------------
		// ターン制限を解除する.
		SingletonMonoBehaviour<GlobalParam>.I.turnLimit = -1;

		//----------------------------------------------------------
		// WINLOSE非表示.
		m_UIMain.winLose.SetDisable();
		//----------------------------------------------------------
		// フェードイン.
		Scene_System_Behaviour pSys = Scene_System_Behaviour.R;
		// When no system behaviour exists, no fade starts and SKIP goes straight to CharaSet
		// without showing the win/lose windows.
		if (pSys != null)
		{
			pSys.StartFadeIn();
			SetPhase((int)ePhase.INIT);
		}
		else
		{
			//最初は飛ばす
			SetPhase((int)ePhase.SKIP);
		}
	}

	/// <summary>
	/// EnXを抜ける時に呼ばれる.
	/// </summary>
	/// <returns></returns>
	private IEnumerator SeqEnd()
	{
		yield return null;

		//初期化.
		Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN);
		m_UIMain = null;
	}

	/// <summary>
	/// フレーム更新
	/// </summary>
	/// <returns></returns>
	private bool PhaseUpdate()
	{
		if (GetPhase() == (int)ePhase.INIT)
		{
			// The win/lose windows do not open until the fade-in has finished.
			if (Scene_System_Behaviour.R.isFade())
			{
				return true;
			}

			//WIN_LOSE情報.
			SingletonMonoBehaviour<GlobalParam>.I.SetWinLoseMessage(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
			// Window 0 shows the win text sliding in from the right; window 1 shows the lose text
			// sliding in from the left.
			m_UIMain.winLose.SetWindowParam(0, eUIAnimation.MOVE_RIGHT_IN, SystemTextLabel.TXT_DIALOG_NAME_WIN, SingletonMonoBehaviour<GlobalParam>.I.winMessage);
			m_UIMain.winLose.SetWindowParam(1, eUIAnimation.MOVE_LEFT_IN, SystemTextLabel.TXT_DIALOG_NAME_LOSE, SingletonMonoBehaviour<GlobalParam>.I.loseMessage);
			m_UIMain.winLose.StartAnimation(true);

			SetPhase((int)ePhase.RULE1);

			return true;
		}
		else if (GetPhase() == (int)ePhase.RULE1)
		{
			// WINLOSE表示アニメーション待機
			if (m_UIMain.winLose.IsAnimation())
			{
				return true;
			}

			// WINLOSEボタンのバインド
			m_UIMain.winLose.StartKeyWait();

			// Key waiting is bound only after the slide-in ends, so early presses do not close the
			// windows.
			SetPhase((int)ePhase.RULE2);

			return true;
		}
		else if (GetPhase() == (int)ePhase.RULE2)
		{
			// 言語切替中はスルー.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			//決定ボタンでWIN_LOSE情報を閉じる.
			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) ||
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				// SE再生.
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK, false);

				//ウィンドウ移動.
				m_UIMain.winLose.EndAnimation(eUIAnimation.MOVE_RIGHT_OUT, eUIAnimation.MOVE_LEFT_OUT);
				// Without an A/B press the phase stays in RULE2, checked again each frame.
				SetPhase((int)ePhase.RULE3);
			}
			return true;
		}
		else if (GetPhase() == (int)ePhase.RULE3)
		{
			// WIN_LOSE移動アニメーションが終わるまで待つ.
			if (m_UIMain.winLose.IsAnimation())
			{
				return true;
			}
			// CharaSet starts only after the windows have slid out.
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSet);
			SetPhase((int)ePhase.SKIP);

			return true;
		}
		else if (GetPhase() == (int)ePhase.SKIP)
		{
			// コマンドシーケンスへ移行.
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSet);
			// END has no branch, so later updates fall through to false.
			SetPhase((int)ePhase.END);

			return true;
		}

		// Reached for END, MAX or any unknown phase.
		return false;
	}
}
