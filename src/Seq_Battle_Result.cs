/*
 * Runs the sequence for a won battle as a per-frame phase machine, registered through RegistPhase
 * with start, key-prompt, update and end handlers. After it freezes time and plays the victory
 * jingle and clear effect, it works out the stage rewards and shares stage experience and JP among
 * the eligible party members. It then shows a stage summary page and, if any member earned
 * something, an animated character list that can be scrolled and skipped. After the fade-out it
 * grants the items and money, destroys the map model, and either starts the stage's end script or
 * loads the world map. Fields filled in ANIMATION are read in STAGE, CHARA and FADE, so INIT, WAIT
 * and ANIMATION must run before them.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//=============================================================
// Seq_Battle_Result
//=============================================================
public class Seq_Battle_Result : SeqBase
{
	private enum ePhase
	{
		INIT = 0,
		WAIT,
		ANIMATION,
		STAGE,
		CHARA,
		FADE,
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
		// PhaseKeyAnnounceUpdate fills the key-prompt slot, so the prompts can follow the phase
		// and m_ListSkip.
		RegistPhase(SeqStart, PhaseKeyAnnounceUpdate, PhaseUpdate, SeqEnd);
		yield return null;
	}
	private IEnumerator SeqStart()
	{
		m_Battle = Scene_Battle_Behaviour.R.battle;
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;

		SetPhase((int)ePhase.INIT);

		yield break;
	}
	private IEnumerator SeqEnd()
	{
		yield return null;

		// 参照をnull
		m_Battle = null;
		m_UIMain = null;
	}
	private void PhaseKeyAnnounceUpdate()
	{
		// STAGE always offers A or B as next; CHARA offers skip until m_ListSkip is set, then
		// next.
		if (GetPhase() == (int)ePhase.STAGE)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_NEXT);
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if (GetPhase() == (int)ePhase.CHARA)
		{
			if (!m_ListSkip)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_SKIP);
			}
			if (m_ListSkip)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, eKeyConfig.B, KeyTextLabel.KEY_NEXT);
			}
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}
	private bool PhaseUpdate()
	{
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

			// Time scale zero freezes the battle, which is why every timer below subtracts
			// Time.unscaledDeltaTime.
			Time.timeScale = 0.0f;

			Scene_Battle_Behaviour.R.Set3DCameraEnabled(false);
			Scene_System_Behaviour.R.SetBlur(0.0f);
			Scene_System_Behaviour.R.StartBlur(1.0f);

			// 勝利ジングル
			float jingleTime = DF.RESULT_JINGLE_TIME;
			// The last argument is 0 for story type DS and 1 for any other story type.
			SingletonMonoBehaviour<SoundManager>.I.PlayJingle(1, jingleTime, 14, SingletonMonoBehaviour<GlobalParam>.I.s.StoryType == eStoryType.DS ? 0 : 1);
			RLib.SetSelfActive(m_UIMain.battleEffect_Clear, true);

			m_WaitTime = 2.5f;
			// Records stage-clear trophy progress; free-battle stages also add one free-battle
			// clear.
			SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetStageClear(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);

			if (ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow).Stype == eStageType.FREE_BATTLE)
			{
				SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddFreeBattleClear(1);
			}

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
			RLib.SetSelfActive(m_UIMain.battleEffect_Clear, false);

			// ステージ分の経験値と石
			Stage stage = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);

			// The reward arrays are indexed by minus: 0 when the stage's reward flag check passes
			// and 1 when it fails, so for example RewardMoney[1] is paid when CheckFlag returns
			// false.
			int minus = 0;
			if (!SingletonMonoBehaviour<GlobalParam>.I.CheckFlag(stage.RewardFlag, stage.RewardFlagOperation, stage.RewardFlagOperationParam))
			{
				minus = 1;
			}
			m_AddMoney = stage.RewardMoney[minus];
			int stageExp = stage.RewardExp[minus];
			int stageJp = stage.RewardJp[minus];

			// Only reward slots that are not NONE become entries, so m_ItemList holds zero to
			// three items.
			m_ItemList.Clear();
			if (stage.RewardItem[minus] != ItemLabel.NONE)
			{
				m_ItemList.AddEx(new ItemInfo(stage.RewardItem[minus], stage.RewardItemNum[minus]));
			}
			if (stage.RewardEquip[minus] != EquipLabel.NONE)
			{
				m_ItemList.AddEx(new ItemInfo(stage.RewardEquip[minus], stage.RewardEquipNum[minus]));
			}
			if (stage.RewardRune[minus] != RuneLabel.NONE)
			{
				m_ItemList.AddEx(new ItemInfo(stage.RewardRune[minus], stage.RewardRuneNum[minus]));
			}


			////////////////////////////////////

			m_CharaList.Clear();
			m_ExpGetNum = 0;
			m_JpGetNum = 0;

			{
				// サモンキャラを取り出す
				for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
				{
					CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];
					if (chara.IsState(StateLabel.OTH_SUMMON_CHARA) || chara.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
					{
						SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Remove(chara);
						// Stepping i back after Remove keeps the element that shifted into slot i
						// from being skipped.
						i--;
					}
				}
			}


			for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
			{
				CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];

				// Every party member's result fields are reset, so members that fail the checks
				// below keep zero gains and false flags.
				chara.ResultExpOne = 0;
				chara.ResultExpGet = 0;
				chara.ResultJp1One = 0;
				chara.ResultJp2One = 0;
				chara.ResultJp1Get = 0;
				chara.ResultJp2Get = 0;
				chara.ResultExp = false;
				chara.ResultJp = false;
				chara.ResultExpLvup = false;
				chara.ResultJp1Lvup = false;
				chara.ResultJp2Lvup = false;

				// ユニット化（召喚ユニットでない) 戦闘に参加しつつ 参加フラグが有る キャラを対象にする
				if (
					!chara.s.NpcFlag &&
					!chara.s.NpcFlag &&
					!chara.IsState(StateLabel.OTH_SUMMON_CHARA) &&
					!chara.IsState(StateLabel.OTH_ELEMENTAL_CHARA) &&

					(
						chara.s.PosX != -2 ||
						chara.s.PosY != -2 ||
						(chara.s.BattleFlag != eBattleChara.OFF && chara.s.BattleFlag != 0) ||
						chara.s.HpNow != 0
					)
				)
				{
					// Experience goes only to members below DF.MAX_LV, and only when stage bonus
					// plus stage exp is positive; each such member counts toward m_ExpGetNum.
					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusExp + stageExp > 0 && chara.s.Lv < DF.MAX_LV)
					{
						chara.ResultExp = true;
						m_ExpGetNum++;
					}

					if (SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusJp + stageJp > 0)
					{
						CharaJobInfo mainJob = chara.GetJobInfo(chara.GetMainJob());
						CharaJobInfo subJob = chara.GetJobInfo(chara.GetSubJob());
						// JP counts when the main or the sub job exists and is below
						// DF.JOB_RANK_MAX.
						if ((mainJob != null && mainJob.Rank4 < DF.JOB_RANK_MAX) ||
							(subJob != null && subJob.Rank4 < DF.JOB_RANK_MAX))
						{
							chara.ResultJp = true;
							m_JpGetNum++;
						}
					}

					// Only members that earn experience or JP enter m_CharaList, which decides
					// whether the CHARA page appears.
					if (chara.ResultExp || chara.ResultJp)
					{
						m_CharaList.AddEx(chara);
					}
				}
			}

			// The pool is the stage bonus plus stage exp per eligible member. Each share is pool /
			// count, scaled by the member's bonus percent. Example: bonus 30, stageExp 100 and
			// three members give pool 330 and share 110; with GetExpAddPer 10 the gain is 110 *
			// 110 / 100 = 121.
			m_ExpGetTmp = SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusExp + stageExp * m_ExpGetNum;
			m_JpGetTmp = SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusJp + stageJp * m_JpGetNum;
			m_ExpGetAll = 0;
			m_JpGetAll = 0;
			for (int i = 0; i < m_CharaList.Count; i++)
			{
				CharaInfo chara = m_CharaList[i];

				if (chara.ResultExp)
				{
					// m_ExpGetNum is at least 1 here, because a true ResultExp incremented it, so
					// the integer division is never by zero; the same holds for m_JpGetNum below.
					chara.ResultExpGet = ((m_ExpGetTmp / m_ExpGetNum) * (chara.GetExpAddPer() + 100)) / 100;
					if (chara.ResultExpGet < 1)
					{
						chara.ResultExpGet = 1;
					}

					// The per-step amount is the gain divided by m_ListAddFrame (180), clamped to
					// at least 1: a gain of 121 gives 0 and becomes 1, and 900 gives 5.
					chara.ResultExpOne = chara.ResultExpGet / m_ListAddFrame;
					if (chara.ResultExpOne < 1)
					{
						chara.ResultExpOne = 1;
					}

					m_ExpGetAll += chara.ResultExpGet;
				}

				if (chara.ResultJp)
				{
					int nowJp = ((m_JpGetTmp / m_JpGetNum) * (chara.GetJpAddPer() + 100)) / 100;

					CharaJobInfo mainJob = chara.GetJobInfo(chara.GetMainJob());
					if (mainJob != null && mainJob.JobLabel != JobLabel.NONE && mainJob.Rank4 < DF.JOB_RANK_MAX)
					{
						chara.ResultJp1Get = nowJp;
						if (chara.ResultJp1Get < 1)
						{
							chara.ResultJp1Get = 1;
						}

						chara.ResultJp1One = chara.ResultJp1Get / m_ListAddFrame;
						if (chara.ResultJp1One < 1)
						{
							chara.ResultJp1One = 1;
						}
					}

					CharaJobInfo subJob = chara.GetJobInfo(chara.GetSubJob());
					if (subJob != null && subJob.JobLabel != JobLabel.NONE && subJob.Rank4 < DF.JOB_RANK_MAX)
					{
						// The sub job gets half the main share (integer division, at least 1),
						// while m_JpGetAll below adds only nowJp.
						chara.ResultJp2Get = nowJp / 2;
						if (chara.ResultJp2Get < 1)
						{
							chara.ResultJp2Get = 1;
						}

						chara.ResultJp2One = chara.ResultJp2Get / m_ListAddFrame;
						if (chara.ResultJp2One < 1)
						{
							chara.ResultJp2One = 1;
						}
					}

					m_JpGetAll += nowJp;
				}
			}

			// Page 0 shows the money, total experience, total JP and the item list.
			m_UIMain.resultStage.SetPage1(m_AddMoney, m_ExpGetAll, m_JpGetAll, m_ItemList);
			m_UIMain.resultStage.SetPage(0);
			m_UIMain.resultStage.StartAnimation();

			m_WaitTime = 0.3f;
			SetPhase((int)ePhase.STAGE);
			KeyAnnounceUpdate();
			return true;
		}
		if (GetPhase() == (int)ePhase.STAGE)
		{
			if (m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.unscaledDeltaTime;
				return true;
			}

			if (SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())
			{
				return true;
			}

			if (
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) ||
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)
			)
			{
				// With an empty m_CharaList the character page is skipped and the sequence goes
				// straight to the fade-out.
				if (m_CharaList.Count > 0)
				{
					m_UIMain.resultStage.SetPage(1);
					m_UIMain.resultStage.InitializeList(m_CharaList);
					// A value of zero or less turns off the scroll handling in CHARA.
					m_ScrollMax = m_UIMain.resultStage.GetListScrollMax();

					m_WaitTime = 0.3f;
					m_ListSkip = false;
					SetPhase((int)ePhase.CHARA);
					KeyAnnounceUpdate();
				}
				else
				{
					m_UIMain.resultStage.EndAnimation();
					Scene_System_Behaviour.R.StartFadeOut();    // フェードアウトを始める
					SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

					SetPhase((int)ePhase.FADE);
				}
			}
			return true;
		}
		if (GetPhase() == (int)ePhase.CHARA)
		{
			if (m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.unscaledDeltaTime;
				return true;
			}

			// Unlike STAGE, the result is ignored here, so the list keeps updating during a
			// language change.
			SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange();

			// UpdateList is called every frame before any input is read, so the list keeps
			// advancing even while the player scrolls.
			bool listEnd = m_UIMain.resultStage.UpdateList();
			if (m_ScrollMax > 0.0f)
			{
				if (
					SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) ||
					SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D)
				)
				{
					// Holding up or down moves the scroll 10 units per frame, clamped to
					// 0..m_ScrollMax; if the position changes the frame ends here, so A/B is not
					// read on it.
					float nowScrollX = m_UIMain.resultStage.GetScrollPosition();
					float setScrollX = nowScrollX;
					if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U))
					{
						setScrollX -= 10.0f;
					}
					if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
					{
						setScrollX += 10.0f;
					}

					if (setScrollX < 0.0f)
					{
						setScrollX = 0.0f;
					}
					if (setScrollX > m_ScrollMax)
					{
						setScrollX = m_ScrollMax;
					}

					if (setScrollX != nowScrollX)
					{
						m_UIMain.resultStage.SetListScroll(setScrollX);
						return true;
					}
				}

				if (
					SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) ||
					SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R)
				)
				{
					// Left/right must be held, but a full viewport is moved only on repeat frames,
					// with the same clamp and early return.
					float nowScrollX = m_UIMain.resultStage.GetScrollPosition();
					float setScrollX = nowScrollX;
					if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
					{
						setScrollX -= m_UIMain.resultStage.GetViewportSize();
					}
					if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
					{
						setScrollX += m_UIMain.resultStage.GetViewportSize();
					}

					if (setScrollX < 0.0f)
					{
						setScrollX = 0.0f;
					}
					if (setScrollX > m_ScrollMax)
					{
						setScrollX = m_ScrollMax;
					}

					if (setScrollX != nowScrollX)
					{
						m_UIMain.resultStage.SetListScroll(setScrollX);
						return true;
					}
				}
			}

			// The first frame UpdateList returns false sets m_ListSkip and switches the prompt
			// from skip to next, without reading input.
			if (!listEnd && !m_ListSkip)
			{
				m_ListSkip = true;
				KeyAnnounceUpdate();
				return true;
			}

			if (
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) ||
				SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B)
			)
			{
				// When UpdateList returned true, A/B calls SetSkip and sets m_ListSkip; when it
				// returned false, A/B ends the page and starts the fade-out.
				if (listEnd)
				{
					m_UIMain.resultStage.SetSkip();

					m_ListSkip = true;
					KeyAnnounceUpdate();
				}
				else if (!listEnd)
				{
					m_UIMain.resultStage.EndAnimation();
					Scene_System_Behaviour.R.StartFadeOut();    // フェードアウトを始める
					SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

					SetPhase((int)ePhase.FADE);
				}
			}

			return true;
		}
		if (GetPhase() == (int)ePhase.FADE)
		{
			if (Scene_System_Behaviour.R.isFade())
			{
				return true;		// フェードアウト待ち
			}

			////////////////////////////////////////////////

			// ジングルを止める
			SingletonMonoBehaviour<SoundManager>.I.StopJingle();

			m_UIMain.resultStage.SetDisable();

			// Restores the time scale, camera and blur set in WAIT.
			Time.timeScale = StaticParam.GetBaseTimeScale();
			Scene_Battle_Behaviour.R.Set3DCameraEnabled(true);
			Scene_System_Behaviour.R.SetBlur(1.0f);
			Scene_System_Behaviour.R.StartBlur(0.0f);

			// Rewards are granted only after the fade-out is complete: each entry adds its item,
			// equip or rune by num6, then the money is added and both holders are cleared.
			for (int i = 0; i < m_ItemList.Count; i++)
			{
				if (m_ItemList[i].item != ItemLabel.NONE)
				{
					SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_ItemList[i].item, m_ItemList[i].num6);
				}
				if (m_ItemList[i].equip != EquipLabel.NONE)
				{
					SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_ItemList[i].equip, m_ItemList[i].num6);
				}
				if (m_ItemList[i].rune != RuneLabel.NONE)
				{
					SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_ItemList[i].rune, m_ItemList[i].num6);
				}
			}
			m_ItemList.Clear();
			SingletonMonoBehaviour<GlobalParam>.I.AddMony(m_AddMoney);
			m_AddMoney = 0;


			{
				// サモンキャラを戦場から削除する
				for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
				{
					CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];
					if (chara.IsState(StateLabel.OTH_SUMMON_CHARA) && chara.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
					{
						chara.DestroyMapCharaController();

						SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Remove(chara);
						// Same backward step after Remove as in ANIMATION.
						i--;
					}
				}
			}

			SingletonMonoBehaviour<GlobalParam>.I.MapModelDestroy();            // 3Dマップ削除

			Stage stage = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
			// A stage with an end script switches this battle to the Scp sequence, with the world
			// map as where the script ends; otherwise the stage's script play is cleared, the
			// world map load flag and zoom are reset, and the WorldMap scene is loaded.
			if (stage.End != ScpLabel.NONE)
			{
				SingletonMonoBehaviour<ScpManager>.I.SetData(stage.End, true);
				SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.WORLD_MAP;
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Scp, false);
			}
			else
			{
				SingletonMonoBehaviour<ScpManager>.I.ClearScpPlay(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
				SingletonMonoBehaviour<GlobalParam>.I.worldMapLoad = false;
				SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom = 0.0f;

				// バトル入るときはワールドマップがあることが前提なので 反映させた距離で開始する
				SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.WorldMap, false, true);
			}

			SetPhase((int)ePhase.END);
			return true;
		}
		return false;
	}

	///////////////////////////////////////////////////////////////

	int m_ExpGetNum;
	int m_JpGetNum;
	int m_ExpGetTmp;
	int m_JpGetTmp;
	int m_ExpGetAll;
	int m_JpGetAll;
	List<CharaInfo> m_CharaList = new List<CharaInfo>(32);
	/// <summary>
	/// Divisor for the per-step result amounts: 60 * 3 = 180.
	/// </summary>
	int m_ListAddFrame = 60 * 3;

	float m_WaitTime;
	float m_ScrollMax;
	List<ItemInfo> m_ItemList = new List<ItemInfo>(8);

	/// <summary>
	/// Set once the list is skipped or UpdateList returns false; it switches the CHARA prompt from
	/// skip to next.
	/// </summary>
	bool m_ListSkip;

	Battle_Controller m_Battle;
	Battle_UIMain m_UIMain;
	int m_AddMoney;
}
