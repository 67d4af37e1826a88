/*
 * Runs an AI-controlled character's battle turn as a phase sequence. INIT takes the active
 * character, disables the map cursor, puts cursor and camera on that character and starts the
 * shared AI thinker as a coroutine. AI then polls the thinker each update until it is no longer
 * busy. It then stores the thinker's result in GlobalParam, resets the result position to zero and
 * changes sequence.
 */
using System.Collections;
using UnityEngine;

using lorriMex;

public class Seq_Battle_CharaAI : SeqBase
{
	#region EnumDelegate
	enum ePhase
	{
		INIT,
		AI,

		END,
		MAX,
	}

	protected override string GetPhaseName(int no) { return ((ePhase)no).ToString(); }
	private CharaInfo m_pChara;

	#endregion
	#region Interface
	private AIThinking m_AIThinking = new AIThinking();
	#endregion

	#region Sequencer
	/// <summary>
	/// 最初のシーンの初期化処理とか。
	/// </summary>
	public override IEnumerator Senece_IAwake()
	{
		RegistPhase(	SeqStart,
						null,
						PhaseUpdate,
						SeqEnd );

		//--------------------
		// 最終的な初期化。
		//--------------------
		yield return null;
	}

	/// <summary>
	/// 開始。
	/// </summary>
	private IEnumerator SeqStart()
	{
		SetPhase((int)ePhase.INIT);
		yield break;
	}

	/// <summary>
	/// 終了。
	/// </summary>
	private IEnumerator SeqEnd()
	{
		yield break;
	}
	#endregion

	#region Phase
	/// <summary>
	/// 更新。
	/// </summary>
	private bool PhaseUpdate()
	{
		// Only INIT and AI are handled, so this returns false once the phase reaches END.
		if (GetPhase() == (int)ePhase.INIT)
		{
			m_pChara = GlobalParam.I.ActiveChara;

			Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
			Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

			// The cursor is moved onto the acting character before SetCslPos reads these stored
			// values.
			GlobalParam.I.s.CslX = m_pChara.s.PosX;
			GlobalParam.I.s.CslY = m_pChara.s.PosY;

			Seq.SetCslPos(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
			Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_pChara.s.PosX, m_pChara.s.PosY);

			GameSystem.I.StartCoroutine(GlobalParam.I.aiThinking.StartAI(m_pChara));
			Scene_Battle_Behaviour.R.uiMain.aiButton.StartAnimation();
			KeyAnnounceUpdate();

			SetPhase((int)ePhase.AI);
			return true;
		}

		if (GetPhase() == (int)ePhase.AI)
		{
			// The thinker is polled every update, so the phase stays at AI until the thinker
			// reports it is no longer busy.
			if( GlobalParam.I.aiThinking.IsBusy() == false ) {
				GlobalParam.I.aiFunc_ResultInfo		= GlobalParam.I.aiThinking.GetResult();
				GlobalParam.I.aiFunc_ResultPos		= 0;

				SetPhase((int)ePhase.END);
				Scene_Battle_Behaviour.SEQ.ChangeSeq( 13, false );
			}
			return true;
		}

		return false;
	}
	#endregion
}
