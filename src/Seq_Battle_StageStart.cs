/*
 * Plays the stage-start banner between two fades and then moves the battle on. SeqStart hides the
 * cursor and battle UI, clears AI state, fades in and enables the banner for the current stage, or
 * jumps to SKIP when the system scene is absent. PhaseUpdate then advances through INIT,
 * ANIMATION, FADE and END, one frame at a time. FADE either starts the stage's init script and
 * switches to the script sequence, or goes straight to map rotation.
 */
using System.Collections;
using lorriMex;
using UnityEngine;

public class Seq_Battle_StageStart		: SeqBase
{
	#region SeqPhase

	enum ePhase	
	{
		INIT = 0,
		ANIMATION,
		FADE,
		SKIP,
		END,

		//---------

		MAX,
	};

	protected override string GetPhaseName(int no) { return ((ePhase)no).ToString(); }
	#endregion

	/// <summary>
	/// Seconds used for both the fade-in and the fade-out.
	/// </summary>
	float m_FadeTime = 1.0f;

	/// <summary>
	/// Banner timers: the first delays the key prompt, and the second limits how long the prompt
	/// waits for input.
	/// </summary>
	float m_WaitTime1;
	float m_WaitTime2;

	Battle_UIMain m_UIMain;

	//---------------------------------------

	#region SeqPhase

	public override IEnumerator Senece_IAwake()
	{
		RegistPhase
		(
			SeqStart,
			null,
			PhaseUpdate,
			SeqEnd
		);

		yield return null;
	}

	IEnumerator SeqStart()
	{
		yield return null;

		m_UIMain = Scene_Battle_Behaviour.R.uiMain;
                
		//------------------------
		//	カーソルの設定
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

		//------------------------
		//	新UI適用
		m_UIMain.unitLimit.SetDisable();
		m_UIMain.unitLimitButton.SetDisable();
		m_UIMain.operationInfo_LeftTop.SetDisable();
		m_UIMain.operationInfoButton.SetDisable();
		m_UIMain.battleInfo.SetDisable();
		m_UIMain.charaInfoL.SetDisable();
		m_UIMain.charaInfoSub.SetDisable();
		SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

		GlobalParam.I.aiFunc = false;
		GlobalParam.I.aiFuncParam = -1.0f;

		if (null != Scene_System_Behaviour.R)
		{
			Scene_System_Behaviour.R.SetLoadingMode(false);
			Scene_System_Behaviour.R.StartFadeIn(m_FadeTime);
			m_UIMain.battleEffect_StageStart.SetEnable(GlobalParam.I.s.StageNow);
			SetPhase((int)ePhase.INIT);
		}
		else
		{
			SetPhase((int)ePhase.SKIP);
		}
	}

	IEnumerator SeqEnd()
	{
		m_UIMain = null;
		yield break;
	}

	bool PhaseUpdate()
	{
		//------------------------
		//	フェイド待ち
		if (GetPhase() == (int)ePhase.INIT)
		{
			// The banner animation starts only once the fade-in has finished.
			if (Scene_System_Behaviour.R.isFade() == true)
			{
				return true;
			}

			m_UIMain.battleEffect_StageStart.StartAnimation();
			m_WaitTime1 = 1.5f;
			m_WaitTime2 = 3.0f;
			SetPhase((int)ePhase.ANIMATION);
			return true;
		}
		//------------------------
		//	キー待ち
		else if(GetPhase() == (int)ePhase.ANIMATION)
		{
			SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange();

			if (m_WaitTime1 > 0.0f)
			{
				// Counts down 1.5 s, about 90 frames at 60 fps. The frame it crosses zero starts
				// the key prompt, and the 3 s window begins on the next frame.
				m_WaitTime1 -= Time.deltaTime;
				if(m_WaitTime1 <= 0.0f)
				{
					m_UIMain.battleEffect_StageStart.StartKeyWait();
				}
				return true;
			}
			else if (m_WaitTime2 > 0.0f)
			{
				m_WaitTime2 -= Time.deltaTime;
				// Pressing A or B ends the window early with a confirm sound; otherwise it closes
				// after 3 s.
				if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
				{
					SoundManager.I.PlaySE((int)DF.SE_OK);
					m_WaitTime2 = 0.0f;
				}
				return true;
			}
			m_UIMain.battleEffect_StageStart.EndKeyWait();
			
			Scene_System_Behaviour.R.StartFadeOut(m_FadeTime);
			SetPhase((int)ePhase.FADE);
			return true;
		}
		//------------------------
		//	フェード待ち
		else if (GetPhase() == (int)ePhase.FADE)
		{
			if (Scene_System_Behaviour.R.isFade() == true)
			{
				return true;
			}

			m_UIMain.battleEffect_StageStart.SetDisable();

			//------------------------
			//	初期化スクリプトの読込
			ScpLabel pSScpDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow).Init;
			// No init script runs when StaticParam.system is null or when the script record has an
			// empty file name.
			if(StaticParam.system == null)
			{
				pSScpDB = ScpLabel.NONE;
			}
			if (pSScpDB != ScpLabel.NONE && string.IsNullOrEmpty(ExcelDBController.GetData(pSScpDB).FileName) == true)
			{
				pSScpDB = ScpLabel.NONE;				
			}

			if (pSScpDB != ScpLabel.NONE)
			{
				// BATTLE_START is recorded as the script's end function, and the backlog is
				// cleared, before the script is queued and the Scp sequence takes over.
				GlobalParam.I.ScpEndFunc = eScpEnd.BATTLE_START;
				GlobalParam.I.battleBackLogList.Clear();
				SingletonMonoBehaviour<ScpManager>.I.SetData(pSScpDB, true);
				pSScpDB = ScpLabel.NONE;

				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Scp);
			}
			else
			{
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.MapRotation);
			}
			SetPhase((int)ePhase.END);
			return true;
		}
		//------------------------
		//	スキップ
		else if (GetPhase() == (int)ePhase.SKIP)
		{
			// Without the system scene there are no fades or banner, so the stage goes straight to
			// map rotation.
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.MapRotation);
			SetPhase((int)ePhase.END);
			return true;
		}
		return false;
	}
	#endregion

}
