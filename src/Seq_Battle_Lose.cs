/*
 * Runs the sequence for a lost battle as a per-frame phase machine: RegistPhase hooks SeqStart,
 * PhaseUpdate and SeqEnd, and PhaseUpdate branches on the current phase. Once the function window
 * is idle, it freezes game time, blurs the scene, fades the BGM and shows the lose effect with two
 * buttons. It then waits, lets the player pick a button, and confirms the choice through a yes/no
 * dialog opened by the OnRetry or OnTitle button callbacks. A confirmed choice fades out, restores
 * time scale, camera and blur, and loads either the Load scene or the Title scene.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//=============================================================
// Seq_Battle_Lose
//=============================================================
public class Seq_Battle_Lose : SeqBase
{
	private enum ePhase
	{
		INIT = 0,
		WAIT,
		ANIMATION,
		MAIN,
		DIALOG,
		WORLD_MAP,
		TITLE,
		END,
		MAX,
	}
	protected override string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	////////////////////////////////////////////////////////////////

	public override IEnumerator Senece_IAwake()
	{
		// The second slot, which Seq_Battle_Result fills with its key-prompt handler, is left null
		// here.
		RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);
		yield return null;
	}
	private IEnumerator SeqStart()
	{
		// References are cached here and cleared in SeqEnd, so PhaseUpdate relies on SeqStart
		// having run first.
		m_Battle = Scene_Battle_Behaviour.R.battle;
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;

		SetPhase((int)ePhase.INIT);

		yield break;
	}
	private IEnumerator SeqEnd()
	{
		// Waits one frame before stopping the battle UI animations and dropping the cached
		// references.
		yield return null;

		// バトル用UIテキストの更新を止める
		m_UIMain.charaInfoL.EndAnimation();
		m_UIMain.charaInfoR.EndAnimation();
		m_UIMain.charaInfoSub.EndAnimation();
		m_UIMain.orderList.EndAnimation();
		m_UIMain.battleInfo.EndAnimation();
		m_UIMain.beastPower.EndAnimation();
		m_UIMain.aiButton.EndAnimation();

		// 参照をnull
		m_Battle = null;
		m_UIMain = null;
	}
	private bool PhaseUpdate()
	{
		// INIT stops the key prompts, every battle UI text animation and the selection blink, then
		// hands over to WAIT for the next frame.
		if (GetPhase() == (int)ePhase.INIT)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

			// バトル用UIテキストの更新を止める
			m_UIMain.charaInfoL.EndAnimation();
			m_UIMain.charaInfoR.EndAnimation();
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.orderList.EndAnimation();
			m_UIMain.battleInfo.EndAnimation();
			m_UIMain.beastPower.EndAnimation();
			m_UIMain.aiButton.EndAnimation();

			m_Battle.SelectBlinkStop();

			SetPhase((int)ePhase.WAIT);
			return true;
		}
		if (GetPhase() == (int)ePhase.WAIT)
		{
			// ファンクションウィンドウが閉じるまで待つ
			if (m_UIMain.funcWindow.IsBusy())
			{
				return true;
			}

			// Time scale zero freezes the battle, so every later timer here uses
			// Time.unscaledDeltaTime; a scaled delta would stay zero and the waits would never
			// end.
			Time.timeScale = 0.0f;

			Scene_Battle_Behaviour.R.Set3DCameraEnabled(false);
			Scene_System_Behaviour.R.SetBlur(0.0f);
			Scene_System_Behaviour.R.StartBlur(1.0f);

			float fadeTime = 0.5f;
			SingletonMonoBehaviour<SoundManager>.I.FadeOutBGM(fadeTime, 0.0f, false);
			SingletonMonoBehaviour<SoundManager>.I.PlaySE(2, false, 0.0f, 1.0f);

			m_UIMain.battleEffect_Lose.Initialize();
			// Button 0 calls OnRetry and button 1 calls OnTitle; m_SelectPos holds this index, and
			// DIALOG uses it to choose the scene.
			m_UIMain.battleEffect_Lose.SetButtonParam(0, SystemTextLabel.TXT_GAMEOVER_RETIRE, OnRetry);
			m_UIMain.battleEffect_Lose.SetButtonParam(1, SystemTextLabel.TXT_GAMEOVER_TITLE, OnTitle);

			m_RetryEnable = false;
			// Retry is enabled only for story type DS outside STAGE_DOG01 or story type CS outside
			// STAGE_CAT01; any other story type leaves it disabled.
			if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.DS)
			{
				if (SingletonMonoBehaviour<GlobalParam>.I.s.StageNow != StageLabel.STAGE_DOG01)
				{
					m_RetryEnable = true;
				}
			}
			if (SingletonMonoBehaviour<GlobalParam>.I.GetStoryType() == eStoryType.CS)
			{
				if (SingletonMonoBehaviour<GlobalParam>.I.s.StageNow != StageLabel.STAGE_CAT01)
				{
					m_RetryEnable = true;
				}
			}

			m_UIMain.battleEffect_Lose.SetButtonEnable(0, m_RetryEnable);
			m_UIMain.battleEffect_Lose.SetButtonEnable(1, true);
			// With retry disabled the cursor starts on button 1 and stays there, because MAIN
			// reads up/down only when retry is enabled.
			m_SelectPos = m_RetryEnable ? 0 : 1;

			// Three seconds of unscaled time pass in ANIMATION before the buttons can be selected.
			m_WaitTime = 3.0f;
			SetPhase((int)ePhase.ANIMATION);
			return true;
		}
		if (GetPhase() == (int)ePhase.ANIMATION)
		{
			if (m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.unscaledDeltaTime;
				return true;
			}

			// ボタンのアニメーション開始
			m_UIMain.battleEffect_Lose.ButtonUpdate(m_SelectPos);
			SetPhase((int)ePhase.MAIN);
			return true;
		}
		if (GetPhase() == (int)ePhase.MAIN)
		{
			// While the language change takes the frame, no selection input is read.
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			if (m_RetryEnable)
			{
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.U) ||
					SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.D))
				{
					SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false, 0.0f, 1.0f);

					// Toggles between the two buttons: 0 becomes 1 and 1 becomes 0.
					m_SelectPos = 1 - m_SelectPos;

					// ボタンのアニメーション開始
					m_UIMain.battleEffect_Lose.ButtonUpdate(m_SelectPos);
					return true;
				}
			}

			if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0.0f, 1.0f);
				// Invokes the callback of the selected button, which sets phase MAX and opens the
				// dialog after a short delay.
				m_UIMain.battleEffect_Lose.OnButton(m_SelectPos);
				return true;
			}
			return true;
		}
		if (GetPhase() == (int)ePhase.DIALOG)
		{
			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			// ダイアログ表示
			if (SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())
			{
				// Waits until the dialog has closed before reading its answer.
				return true;
			}

			int answer = SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();

			// Answer 0 is the first dialog button (YES): selection 0 leads to WORLD_MAP, selection
			// 1 to TITLE, and the fade-out starts. Answer 1 re-highlights the button and returns
			// to MAIN. Any other answer leaves the phase at DIALOG.
			if (answer == 0)
			{
				if (m_SelectPos == 0)
				{
					SetPhase((int)ePhase.WORLD_MAP);
				}
				if (m_SelectPos == 1)
				{
					SetPhase((int)ePhase.TITLE);
				}
				Scene_System_Behaviour.R.StartFadeOut();			// フェードアウトを始める
			}
			if (answer == 1)
			{
				m_UIMain.battleEffect_Lose.ButtonUpdate(m_SelectPos);
				SetPhase((int)ePhase.MAIN);
			}
			// Dialog key prompts are ended every frame once the dialog is closed, whatever the
			// answer.
			SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();
			return true;
		}
		if (GetPhase() == (int)ePhase.WORLD_MAP)
		{
			if (Scene_System_Behaviour.R.isFade())
			{
				return true;		// フェードアウト待ち
			}

			// Undoes the WAIT setup (time scale, 3D camera, blur) before the scene changes.
			Time.timeScale = StaticParam.GetBaseTimeScale();
			Scene_Battle_Behaviour.R.Set3DCameraEnabled(true);
			Scene_System_Behaviour.R.SetBlur(1.0f);
			Scene_System_Behaviour.R.StartBlur(0.0f);

			// エフェクトの破棄
			m_UIMain.battleEffect_Lose.SetDisable();

			// BeastPower and backWorldMap are set before ChangeScene is called.
			SingletonMonoBehaviour<GlobalParam>.I.s.BeastPower = 0;
			SingletonMonoBehaviour<GlobalParam>.I.backWorldMap = true;
			SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Load, false, true);

			SetPhase((int)ePhase.END);
			return true;
		}
		if (GetPhase() == (int)ePhase.TITLE)
		{
			if (Scene_System_Behaviour.R.isFade())
			{
				return true;		// フェードアウト待ち
			}

			Time.timeScale = StaticParam.GetBaseTimeScale();
			Scene_Battle_Behaviour.R.Set3DCameraEnabled(true);
			Scene_System_Behaviour.R.SetBlur(1.0f);
			Scene_System_Behaviour.R.StartBlur(0.0f);

			// エフェクトの破棄
			m_UIMain.battleEffect_Lose.SetDisable();

			SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Title, false, true);

			SetPhase((int)ePhase.END);
			return true;
		}
		return false;
	}

	////////////////////////////////////////////////////////////////

	public void OnRetry()
	{
		// MAX has no branch in PhaseUpdate, so PhaseUpdate returns false and reads no input during
		// the delay until Retry sets DIALOG.
		SetPhase((int)ePhase.MAX);
		m_UIMain.StartCoroutine(Retry(0.2f));
	}
	/// <summary>
	/// Counts wait_time down in unscaled time (0.2 gives about 0.2 seconds), then opens a yes/no
	/// dialog with the retry message and confirm/back key prompts.
	/// </summary>
	private IEnumerator Retry(float wait_time)
	{
		while (wait_time > 0.0f)
		{
			wait_time -= Time.unscaledDeltaTime;
			yield return null;
		}

		SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK);
		SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_RETRY);
		SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
		SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

		SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(true, false);
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
		SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		SingletonMonoBehaviour<UIKeyAnnounce>.I.StartAnimation();

		SetPhase((int)ePhase.DIALOG);
	}

	/// <summary>
	/// Same flow as OnRetry, except that the dialog asks about returning to the title.
	/// </summary>
	public void OnTitle()
	{
		SetPhase((int)ePhase.MAX);
		m_UIMain.StartCoroutine(Title(0.2f));
	}
	private IEnumerator Title(float wait_time)
	{
		while (wait_time > 0.0f)
		{
			wait_time -= Time.unscaledDeltaTime;
			yield return null;
		}

		SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK);
		SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_TITLE);
		SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
		SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();

		SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(true, false);
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
		SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
		SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		SingletonMonoBehaviour<UIKeyAnnounce>.I.StartAnimation();

		SetPhase((int)ePhase.DIALOG);
	}

	///////////////////////////////////////////////////////////////

	private float m_WaitTime;
	/// <summary>
	/// Selected button index, 0 or 1.
	/// </summary>
	private int m_SelectPos;
	/// <summary>
	/// Whether button 0 can be chosen; set once in WAIT.
	/// </summary>
	private bool m_RetryEnable;

	Battle_Controller m_Battle;
	Battle_UIMain m_UIMain;
}
