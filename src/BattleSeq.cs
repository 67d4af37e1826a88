/*
 * Runs the battle's opening and per-turn flow as phase-driven sequences on SeqBase. Each sequence
 * registers its start, update and end callbacks in Senece_IAwake; the start coroutine prepares UI
 * and state and sets the first phase, and PhaseUpdate advances phases with SetPhase and returns
 * false for any phase it has no branch for. The opening sequence plays the start effect, applies
 * passive buffs, then hands off to the stage's start script or to the turn sequence. The turn
 * sequence bumps the turn counter, resets action flags, queues reinforcements, spawns them one at
 * a time, may autosave, and hands off to CharaStart. All of them read and write shared state
 * through GlobalParam.I and Scene_Battle_Behaviour.R.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class Seq_Battle_BattleStart : SeqBase
{
	private enum ePhase
	{
		INIT 		= 0,
		ANIMATION	,	
		END			,
		MAX
	}
	/// <summary>
	/// Seconds left of the start effect, set to 1.5 in INIT and counted down by Time.deltaTime in
	/// ANIMATION.
	/// </summary>
	private float	m_WaitTime;
	private Battle_UIMain m_UIMain;//UIのメインを管理

	#region 開始／終了設定
	protected override string GetPhaseName(int no){ return ((ePhase)no).ToString();}

	// シーケンス初回イニシャライズ
	public override IEnumerator Senece_IAwake()
	{
		// The second slot is left null, so only start, per-frame update and end callbacks run.
		RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);

		yield return null;
	}
	#endregion

	/// <summary> シーケンス開始 </summary>
	IEnumerator SeqStart()
	{
		// The start coroutine waits one frame before it reads the UI and cursor from
		// Scene_Battle_Behaviour.R.
		yield return null;

		m_UIMain = Scene_Battle_Behaviour.R.uiMain;
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

		//UIのセット
		m_UIMain.unitLimit.				SetDisable();
		m_UIMain.unitLimitButton.		SetDisable();
		m_UIMain.operationInfo_LeftTop.	SetDisable();
		m_UIMain.operationInfoButton.	SetDisable();
		m_UIMain.battleInfo.			SetDisable();
		m_UIMain.charaInfoL.			SetDisable();
		m_UIMain.charaInfoSub.			SetDisable();
		UIKeyAnnounce.I.EndAnimation();

		//パッシブスキル効果
		for(int ii = 0 ; ii < GlobalParam.I.BattlePlayerList.Count ; ii++)
		{
			CharaInfo pChara = GlobalParam.I.BattlePlayerList[ii];
			if(pChara == null) continue;
			// Skill 395 adds BUF_ALL_P_UP_INSTANTPOWER for 4 turns and skill 636 adds
			// BUF_ALL_P_UP_INSTANTPOWER2 for 6 turns, each using the skill's param A as strength;
			// a character with both passives gets both buffs.
			if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_395_WENDEL_INSTANTPOWER))
			{
				pChara.SetStateParam(
					StateLabel.BUF_ALL_P_UP_INSTANTPOWER,
					pChara.GetSkillParamA(SkillLabel.SKILL_395_WENDEL_INSTANTPOWER),
					eTurnType.TURN, 4, null, true);
			}

			if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_636_KING_PASSIVE2))
			{
				pChara.SetStateParam(
					StateLabel.BUF_ALL_P_UP_INSTANTPOWER2,
					pChara.GetSkillParamA(SkillLabel.SKILL_636_KING_PASSIVE2),
					eTurnType.TURN, 6, null, true);
			}
		}
		for(int ii = 0 ; ii < GlobalParam.I.EnemyList.Count ; ii++)
		{
			CharaInfo pChara = GlobalParam.I.EnemyList[ii];
			if(pChara == null) continue;
			// Enemies that are not on the map (flag NONE or OFF, or at position -1,-1) get FuncNum
			// 0 and no buff; the player loop above has no such filter.
			if(pChara.s.BattleFlag == eBattleChara.NONE)	{ pChara.s.FuncNum = 0; continue; }
			if(pChara.s.BattleFlag == eBattleChara.OFF)		{ pChara.s.FuncNum = 0; continue; }
			if(pChara.s.PosX == -1 && pChara.s.PosY == -1)	{ pChara.s.FuncNum = 0; continue; }

			if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_395_WENDEL_INSTANTPOWER))
			{
				pChara.SetStateParam(
					StateLabel.BUF_ALL_P_UP_INSTANTPOWER,
					pChara.GetSkillParamA(SkillLabel.SKILL_395_WENDEL_INSTANTPOWER),
					eTurnType.TURN, 4, null, true);
			}
			if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_636_KING_PASSIVE2))
			{
				pChara.SetStateParam(
					StateLabel.BUF_ALL_P_UP_INSTANTPOWER2,
					pChara.GetSkillParamA(SkillLabel.SKILL_636_KING_PASSIVE2),
					eTurnType.TURN, 6, null, true);
			}
		}

		SetPhase((int)ePhase.INIT);
	}

	/// <summary> シーケンス終了 </summary>
	IEnumerator SeqEnd()
	{
		m_UIMain = null;

		yield break;
	}

	/// <summary>　シーケンスアップデート</summary>
	/// <returns></returns>
	private bool PhaseUpdate()
	{
		//開始アニメーション
		if(GetPhase() == (int)ePhase.INIT)
		{
			// INIT runs once: it plays the start sound, shows the effect, arms a 1.5 s wait and
			// moves to ANIMATION in the same call.
			SingletonMonoBehaviour<SoundManager>.I.
				PlaySE((int)SEFileLabel.ME_13_START_BATTLE);
			RLib.SetSelfActive(m_UIMain.battleEffect_Start, true);
			m_WaitTime = 1.5f;

			SetPhase((int)ePhase.ANIMATION);
			return true;
		}
		//アニメーション終了
		else if(GetPhase() == (int)ePhase.ANIMATION)
		{
			// At 60 fps the 1.5 s wait lasts about 90 frames.
			if(m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.deltaTime;
				return true;
			}
			RLib.SetSelfActive(m_UIMain.battleEffect_Start, false);
			// The turn sequence's SeqStart increments Turn unless battleInitState is Turn, so
			// resetting it to 0 here makes the first turn shown 1.
			GlobalParam.I.s.Turn	= 0;

			GlobalParam.I.autoSaveSkip = false;

			// If the current stage has a start script, that script runs with ScpEndFunc set to
			// BATTLE_TURN; without one, the flow goes straight to the turn sequence.
			ScpLabel label = ExcelDBController.GetData(GlobalParam.I.s.StageNow).Start;
			if(label != ScpLabel.NONE)
			{
				SingletonMonoBehaviour<ScpManager>.I.SetData(label, true);
				GlobalParam.I.ScpEndFunc = eScpEnd.BATTLE_TURN;
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Scp);
			}
			else
			{
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Turn);
			}

			// END has no branch, so later calls return false.
			SetPhase((int)ePhase.END);
			return true;
		}

		return false;
	}
}

public class Seq_Battle_Scp : SeqBase
{
	private enum ePhase
	{
		INIT 		= 0,
		MAIN		,	
		END			,
		MAX
	}

	#region 開始／終了設定
	protected override string GetPhaseName(int no){ return ((ePhase)no).ToString();}

	// シーケンス初回イニシャライズ
	public override IEnumerator Senece_IAwake()
	{
		// Only a start callback is registered, so this sequence has no per-frame update or end
		// step.
		RegistPhase(SeqStart, null, null, null);

		yield return null;
	}
	#endregion

	/// <summary> シーケンス開始 </summary>
	IEnumerator SeqStart()
	{
		SetPhase((int)ePhase.INIT);
		yield break;
	}
}

public class Seq_Battle_Turn : SeqBase
{
	private enum ePhase
	{
		INIT 			= 0	,
		TURN_WAIT			,
		ADD_FORCE_START		,
		ADD_FORCE_WAIT1		,
		ADD_FORCE_WAIT2		,
		ADD_FORCE_NEXT		,
		NEXT				,
		SAVE				,
		END					,
		MAX
	}
	/// <summary>
	/// Seconds left of the turn-change effect: 1.5 normally, 0 when a saved battle resumes into the
	/// turn state.
	/// </summary>
	private float	m_WaitTime;
	private Battle_UIMain m_UIMain;//UIのメインを管理
	private Battle_Controller	m_Battle;

	/// <summary>
	/// These three lists run in parallel: index i in each holds the character, spawn tile and
	/// facing of the same reinforcement, and ForceNow picks the entry being spawned.
	/// </summary>
	private List<CharaInfo>		m_AForceCharaList	= new List<CharaInfo>	(16);
	private List<Vector2Int>	m_AForcePosList		= new List<Vector2Int>	(16);
	private List<eDirect>		m_AForceDirectList	= new List<eDirect>		(16);

	#region 開始／終了設定
	protected override string GetPhaseName(int no){ return ((ePhase)no).ToString();}

	// シーケンス初回イニシャライズ
	public override IEnumerator Senece_IAwake()
	{
		RegistPhase(SeqStart, null, PhaseUpdate, SeqEnd);

		yield return null;
	}
	#endregion

	/// <summary> シーケンス開始 </summary>
	IEnumerator SeqStart()
	{
		// INIT has no branch in PhaseUpdate, so PhaseUpdate returns false until this coroutine
		// sets TURN_WAIT below.
		SetPhase((int)ePhase.INIT);
		yield return null;

		m_UIMain	= Scene_Battle_Behaviour.R.uiMain;
		m_Battle	= Scene_Battle_Behaviour.R.battle;
		if(GlobalParam.I.GetBeastPowerOpen())
		{
			m_UIMain.beastPower.		StartAnimation();
			m_UIMain.beastPower.	SetParam(GlobalParam.I.s.BeastPower, false);
		}

		m_UIMain.aiButton.		StartAnimation();
		m_UIMain.aiButton.		SetParam(GlobalParam.I.aiFunc, 0.0f);

		// The reset must come before CheckAddForce, because that method appends to the lists and
		// CheckAddForceCheck rejects tiles already in m_AForcePosList.
		GlobalParam.I.s.ForceNow	= 0;
		m_AForceCharaList	.Clear();
		m_AForcePosList		.Clear();
		m_AForceDirectList	.Clear();

		Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

		int oldTurn = GlobalParam.I.s.Turn;
		// When a save resumes straight into the turn state, the turn is not counted again.
		// Otherwise it goes up by one and stops at 99, so 98 becomes 99 and 99 stays 99.
		if(GlobalParam.I.battleInitState != eBattleState.Turn)
		{
			GlobalParam.I.s.Turn++;
			if(GlobalParam.I.s.Turn > 99)	{ GlobalParam.I.s.Turn = 99; }
		}

		// ターン表記
		m_UIMain.battleInfo.		StartAnimation();
		m_UIMain.battleInfo.	SetParam(
			GlobalParam.I.s.CslX, 
			GlobalParam.I.s.CslY, 
			GlobalParam.I.s.Turn, 
			GlobalParam.I.turnLimit, 
			GlobalParam.I.s.operation, 
			false);
			
		// キャラのアクションフラグ初期化
		_InitCharaFuncFlag();

		//追加チャレンジ部隊処理
		CheckAddForce();

		// The resume path clears battleInitState so the next turn increments normally, and it
		// skips the sound and turn effect.
		if(GlobalParam.I.battleInitState == eBattleState.Turn)
		{
			GlobalParam.I.battleInitState = eBattleState.None;
			m_WaitTime	= 0.0f;

			SetPhase((int)ePhase.TURN_WAIT);
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.I.
				PlaySE((int)SEFileLabel.ME_14_START_TURN);
			// The effect gets the previous and new turn, for example 3 and 4.
			m_UIMain.battleEffect_Turn.StartAnimation(oldTurn, GlobalParam.I.s.Turn);

			m_WaitTime	= 1.5f;

			SetPhase((int)ePhase.TURN_WAIT);
		}
	}

	/// <summary> シーケンス終了 </summary>
	IEnumerator SeqEnd()
	{
		m_UIMain = null;
		m_Battle = null;

		yield break;
	}

	/// <summary>　シーケンスアップデート</summary>
	/// <returns></returns>
	private bool PhaseUpdate()
	{
		//ターン移行演出待ち
		if(GetPhase() == (int)ePhase.TURN_WAIT)
		{
			if(m_WaitTime > 0.0f)
			{
				m_WaitTime -= Time.deltaTime;
				return true;
			}
			m_UIMain.battleEffect_Turn.	SetDisable();

			// With nothing queued by CheckAddForce, the flow skips the spawn phases and goes
			// straight to NEXT.
			if(m_AForceCharaList.Count != 0)
			{
				SetPhase((int)ePhase.ADD_FORCE_START);
			}
			else
			{
				SetPhase((int)ePhase.NEXT);
			}
			return true;
		}
		//追加部隊登場準備
		else if(GetPhase() == (int)ePhase.ADD_FORCE_START)
		{
			// Spawning waits until no save or load is busy.
			if(MSaveLoad.IsBusy())	return true;

			int x  = m_AForcePosList[GlobalParam.I.s.ForceNow].x;
			int y  = m_AForcePosList[GlobalParam.I.s.ForceNow].y;
			Scene_Battle_Behaviour.R.mapCamera.SetAttach(x, y);
			SetPhase((int)ePhase.ADD_FORCE_WAIT1);
			return true;
		}
		//カメラ移動待ち
		else if(GetPhase() == (int)ePhase.ADD_FORCE_WAIT1)
		{
			// The camera is still moving while IsCameraMove returns true, so this branch keeps
			// returning true until it stops.
			if( Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE, true, true))			return true;

			SetPhase((int)ePhase.ADD_FORCE_WAIT2);
			// ADD_FORCE_WAIT2 has no branch, so PhaseUpdate returns false until AddForceWait,
			// started on GameSystem, sets ADD_FORCE_NEXT.
			SingletonMonoBehaviour<GameSystem>.I.StartCoroutine(AddForceWait());
			return true;
		}
		else if(GetPhase() == (int)ePhase.ADD_FORCE_NEXT)
		{
			//まだ他に合流キャラがいるなら次の登場へ
			if(GlobalParam.I.s.ForceNow < m_AForceCharaList.Count-1)
			{
				// With three queued entries, ForceNow goes 0, 1, 2, and at 2 the flow moves to
				// NEXT.
				SetPhase((int)ePhase.ADD_FORCE_START);
				GlobalParam.I.s.ForceNow++;
				return true;
			}

			SetPhase((int)ePhase.NEXT);
			return true;
		}
		//ターン開始処理
		else if(GetPhase() == (int)ePhase.NEXT)
		{
			// The autosave is tried only while EndCheck(false) reports that the battle goes on.
			if(!MBattle.EndCheck(false))
			{
				//オートセーブ
				int autoSaveNum = StaticParam.GetOption(OptionLabel.OPTION_AUTO_SAVE);
				if(GlobalParam.I.autoSaveSkip)	{ autoSaveNum = 0;}
				// A save happens when (Turn+1) is a multiple of the option value; with 3 that is
				// turns 2, 5 and 8. A value of 0, or autoSaveSkip being set, turns it off.
				if(autoSaveNum > 0 && ((GlobalParam.I.s.Turn + 1)%autoSaveNum) == 0)
				{
					//セーブデータ書き込み
					for(int ii = 0 ; ii < GlobalParam.I.BattlePlayerList.Count ; ii++)
					{
						if(GlobalParam.I.BattlePlayerList[ii] == null)
							continue;	

						// Each non-null player gets BattleID equal to its list index plus one.
						GlobalParam.I.BattlePlayerList[ii].s.BattleID = ii+1;
					}
					Scene_Battle_Behaviour.R.mapCamera.SaveCameraData();

					GlobalParam.I.SlotData1.SetData();

					//セーブデータ書き込み
					if(StaticParam.system.Data.autoSaveSlot < 0)
						StaticParam.system.Data.autoSaveSlot = 100;
					
					 // The current slot becomes the continue slot, then the counter moves on
					 // through 100..108 and wraps. For example, a save goes to 108, then the
					 // counter hits 109 and goes back to 100. A negative counter starts at 100.
					 StaticParam.system.Data.continueSlot = StaticParam.system.Data.autoSaveSlot;

					StaticParam.system.Data.autoSaveSlot++;
					if(StaticParam.system.Data.autoSaveSlot >= 109)
						StaticParam.system.Data.autoSaveSlot = 100;

					if(GlobalParam.I.SlotData1.SaveData.ClearNum > 0)			StaticParam.system.Data.hardClear = true;
					MSaveLoad.	StartSave(StaticParam.system.Data.continueSlot);
				}
			}
			// The skip flag lasts only one turn, because it is cleared whether or not a save ran.
			GlobalParam.I.autoSaveSkip = false;
			SetPhase((int)ePhase.SAVE);
			return true;
		}
		//ターン開始オートセーブ
		else if(GetPhase() == (int)ePhase.SAVE)
		{
			if(MSaveLoad.IsBusy())	return true;

			SetPhase((int)ePhase.END);

			// Only when EndCheck(true) reports that the battle goes on does the flow move to
			// CharaStart; otherwise it stays at END with no change made here.
			if(!MBattle.EndCheck(true))
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaStart);
			return true;
		}

		return false;
	}


//=================================================================================
//	追加部隊増援
//=================================================================================
	private void _InitCharaFuncFlag()
	{
		//味方の行動リセット
		for(int ii = 0 ; ii < GlobalParam.I.BattlePlayerList.Count ; ii++)
		{
			CharaInfo pChara = GlobalParam.I.BattlePlayerList[ii];
			if(pChara == null) continue;

			// Players flagged OFF get FuncNum set to FuncMax, as if all their actions were used;
			// everyone else gets fresh move and action flags.
			if(pChara.s.BattleFlag == eBattleChara.OFF)
			{
				pChara.s.FuncNum = pChara.s.FuncMax;
				continue;
			}

			pChara.s.ReActiveFlag	= 0;
			pChara.s.FuncActv	= true;
			pChara.s.FuncMove	= true;
			pChara.s.FuncNum	= 0;
		}

		//敵の行動リセット
		for(int ii = 0 ; ii < GlobalParam.I.EnemyList.Count ; ii++)
		{
			CharaInfo pChara = GlobalParam.I.EnemyList[ii];
			if(pChara == null) continue;
			// Dead, NONE, OFF and off-map enemies are likewise set to FuncMax, unlike the opening
			// sequence, which sets FuncNum 0 for the last three cases.
			if(pChara.s.HpNow == 0)					{ pChara.s.FuncNum = pChara.s.FuncMax; continue; }
			if(pChara.s.BattleFlag == eBattleChara.NONE)	{ pChara.s.FuncNum = pChara.s.FuncMax; continue; }
			if(pChara.s.BattleFlag == eBattleChara.OFF)		{ pChara.s.FuncNum = pChara.s.FuncMax; continue; }
			if(pChara.s.PosX == -1 && pChara.s.PosY == -1)	{ pChara.s.FuncNum = pChara.s.FuncMax; continue; }

			pChara.s.ReActiveFlag	= 0;
			pChara.s.FuncActv	= true;
			pChara.s.FuncMove	= true;
			pChara.s.FuncNum	= 0;
		}
	}

	public IEnumerator AddForceWait()
	{
		// isLoad stays true while the model is built and the character is placed, and is cleared
		// at the end.
		CharaInfo pChara = m_AForceCharaList[GlobalParam.I.s.ForceNow];
		pChara.isLoad = true;

		int x	= m_AForcePosList[GlobalParam.I.s.ForceNow].x;
		int y	= m_AForcePosList[GlobalParam.I.s.ForceNow].y;
		// The position is cleared before SetMapChara places the character at the spawn tile.
		pChara.s.PosX		= -1;
		pChara.s.PosY		= -1;
		pChara.s.Direct		= m_AForceDirectList[GlobalParam.I.s.ForceNow];
		pChara.s.FuncNum	= 0;
		pChara.s.FuncActv	= true;
		pChara.s.FuncMove	= true;
		pChara.s.DeadFlag	= false;
		pChara.s.BattleFlag	= eBattleChara.MAP;
		pChara.s.Boost		= false;
		pChara.s.SummonNum	= 0;

		//モデル作成
		yield return pChara.CreateMapModel(Vector3.zero);
		pChara.SetDirect(pChara.s.Direct, true);
		pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0);

		//マップにキャラを設置
		m_Battle.SetMapChara(pChara, x, y, true);

		pChara.s.MpNow	= 0;

		//ゲームランクによる初期MPの補正
		GameMode setting = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode+1));
		// Starting MP is max MP times the game mode's StartMpEnemy percent, with integer division:
		// 50 MP at 30 gives 15. The mode is looked up with GameMode+1.
		pChara.s.MpNow = pChara.GetParam(eCharaParam.MP)*setting.StartMpEnemy/100;

		//静寂の申し子
		if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_332_CLOCKER_MPMAXSTART))
		{
			// Each of the three passives below fills MP to max and overrides the percentage.
			pChara.s.MpNow	= pChara.GetParam(eCharaParam.MP);
		}

		//帝王専用「鬼哭」
		if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN))
		{
			pChara.s.MpNow		= pChara.GetParam(eCharaParam.MP);
		}

		//ゴーレム
		if(pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2))
		{
			pChara.s.MpNow	= pChara.GetParam(eCharaParam.MP);
		}

		// HPを新規に登場した場合はヘルスゲージが満タンに設定
		pChara.s.HpNow		= pChara.GetParam(eCharaParam.HP);

		//ボーナスHPが消えて最大値が小さくなった時
		int hpMax =  pChara.GetParam(eCharaParam.HP);
		if(pChara.s.HpNow > hpMax)
		{
			// HPを最大値でセットする
			pChara.s.HpNow	= hpMax;
		}

		// This resumes PhaseUpdate at ADD_FORCE_NEXT. The HP bar setup below still runs in the
		// same step.
		SetPhase((int)ePhase.ADD_FORCE_NEXT);

		pChara.isLoad = false;
		pChara.HpBarSetActive(true);
		pChara.HpBarDrawMap(-1);
	}

	//追加チャレンジ部隊処理
	public void CheckAddForce()
	{
		// An entry is skipped once func_end is set by SetAddForceChara.
		List<RuleAddCharaInfo>	aAddList = GlobalParam.I.s.AddCharaList;
		int ii, xx, yy, chara_no, aliveCnt;

		//全滅のためのデッド判定
		aliveCnt = 0;
		// aliveCnt counts enemies whose BattleFlag is MAP.
		for(ii = 0 ; ii < GlobalParam.I.EnemyList.Count ; ii++)
		{
			CharaInfo pChara = GlobalParam.I.EnemyList[ii];
			if(pChara == null) continue;
			if(pChara.s.BattleFlag != eBattleChara.MAP) continue;
			aliveCnt++;
		}

		for(ii = 0 ; ii < aAddList.Count ; ii++)
		{
			RuleAddCharaInfo setInfo = aAddList[ii];
			if(setInfo.no < 0)			continue;
			if(setInfo.func_end)		continue;
			// An entry with turn 5 is skipped on turn 3, unless all_dead is nonzero and no enemy
			// is on the map, which sets turn to 0.
			if(setInfo.turn > 0)
			{
				if(setInfo.all_dead != 0 && aliveCnt <= 0)
				{
					setInfo.turn = 0;
				}
				if(GlobalParam.I.s.Turn < setInfo.turn) continue;
			}

			if(setInfo.dead_chara > 0)
			{
				// dead_chara is a 1-based enemy index. That enemy must be non-null with BattleFlag
				// NONE.
				CharaInfo aChara = GlobalParam.I.EnemyList[setInfo.dead_chara-1];
				if(aChara == null) 						continue;
				if(aChara.s.BattleFlag != eBattleChara.NONE)		continue;
			}

			if(setInfo.rest_num > 0 )
			{
				// Spawning needs aliveCnt at or below rest_num: with rest_num 2 and three enemies
				// on the map, the entry waits.
				if(setInfo.rest_num < aliveCnt)			continue;
			}

			FlagLabel flag = setInfo.flag;
			// The entry's event flag in Scp_EventFlag4 must be nonzero.
			if(GlobalParam.I.s.Scp_EventFlag4[(int)flag] == 0)
				continue;

			// no is 1-based, so no 3 refers to EnemyList[2].
			chara_no	= setInfo.no-1;
			CharaInfo pChara = GlobalParam.I.EnemyList[chara_no];
			if(pChara == null)						continue;
			// A character is skipped when both coordinates differ from -1.
			if(pChara.s.PosX != -1 && pChara.s.PosY != -1)	continue;
			if(pChara.s.PosX == -2 && pChara.s.PosY == -2)	continue;

			xx	= setInfo.x;
			yy	= setInfo.y;
			//位置データが空いてる場合はリストに登録する
			if(CheckAddForceCheck(xx, yy))
			{
				SetAddForceChara(setInfo, pChara, xx, yy);
			}
			//位置データが空いてなかったらその周りに空きスペースを探して登録
			else
			{
				SetAddForce_Search(pChara, setInfo, xx, yy);
			}
		}
	}
	
	//部隊の登場場所検索
	void SetAddForce_Search(CharaInfo pChara, RuleAddCharaInfo pInfo, int x, int y)
	{
		int xx, yy;

		int		found = 0;
		int		kk    = 1;
		Vector2Int map_size = m_Battle.GetMapSize();
		// The search scans odd squares, kk = 1, 3, 5 and so on, centred on (x,y), row by row from
		// top left. It stops once kk exceeds both map dimensions, and if no tile is found the
		// character is not queued.
		while(found == 0)
		{
			if(kk > map_size.x && kk > map_size.y)
				break;

			for(yy = 0 ; yy < kk ; yy++)
			{
				// kk>>1 is the half-width: with kk 3 around (5,5), x1 and y1 run from 4 to 6.
				int y1 = y - (kk>>1) + yy;	//検索スタート位置

				for(xx = 0 ; xx < kk ; xx++)
				{
					int x1 = x - (kk>>1) + xx;	//検索スタート位置

					if(CheckAddForceCheck(x1, y1))
					{
						SetAddForceChara(pInfo, pChara, x1, y1);
						return;
					}
				}
			}

			kk = kk + 2;
		}
	}

	//部隊の登場場所確認
	bool CheckAddForceCheck( int x, int y)
	{
		// The queued-position check keeps two reinforcements in the same turn off one tile.
		MapInfo map = m_Battle.GetMapData(x, y);

		//マップ外なら×
		if(map == null)						return false;

		//通行不能なら×
		if(map.pMapChip.NoTop == 1)			return false;

		//キャラがいるマスなら×
		if(map.GetCharaInfo(true) != null)	return false;

		//登場予定のキャラがいるマスなら×
		if(m_AForcePosList.Contains(new Vector2Int(x, y)))	return false;

		//オブジェクトがあるマスなら×
		if(Scene_Battle_Behaviour.R.battle.GetMapObject(x, y) != null)		return false;

		//イベントがあるマスなら×
		if(Scene_Battle_Behaviour.R.battle.GetMapEvent(x, y) != null)		return false;

		return true;
	}

	/// <summary>
	/// Appends the character, tile and facing at the same index in the three lists, then sets
	/// func_end.
	/// </summary>
	void SetAddForceChara( RuleAddCharaInfo pInfo, CharaInfo pChara, int x, int y)
	{
		RLib.		AddEx<CharaInfo>(m_AForceCharaList, pChara);
		RLib.		AddEx<Vector2Int>(m_AForcePosList, new Vector2Int(x, y));
		RLib.		AddEx<eDirect>(m_AForceDirectList, pInfo.direct);
		pInfo.func_end = true;
	}
}
