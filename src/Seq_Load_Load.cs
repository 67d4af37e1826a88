/*
 * Performs the load behind the loading scene. The first INIT update starts UpdataAsync on
 * GameSystem and parks in LOAD, which only waits. UpdataAsync enters loading mode and calls
 * Seq.GemeInit(false). It then either returns to the world map from SlotData2, or loads the chosen
 * slot and goes to Battle for battle slots, or to the world map after a system save. WorldMapLoad
 * rebuilds global state from a slot (status, NPCs, players, forced additions) and runs the
 * new-game script when ClearNow is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

// ***************************************************
//  ロード
//   ロード -> ローディング -> 戦闘初期化 ＞ 戦闘
// ***************************************************
public class Seq_Load_Load : SeqBase
{
	// ==================================================
	// 各シーケンス番号
	private enum ePhase
	{
		INIT ,
		LOAD ,
		MAX  ,
    }

	// ==================================================
	protected override	string	GetPhaseName( int no )	{
		return( ( (ePhase)no ).ToString() );
	}

	// --------------------------------------------------
	public override IEnumerator	Senece_IAwake()	{
		RegistPhase( SeqStart, null, PhaseUpdate, null );

		yield return null;
	}

	// ==================================================
	private	IEnumerator	SeqStart()	{
		yield return null;
		// INIT is set only after a frame has passed, so PhaseUpdate starts the load one frame
		// later.
		SetPhase( (int)ePhase.INIT );
	}

	// --------------------------------------------------
	// シーケンス実行
	// --------------------------------------------------
	private	bool	PhaseUpdate()	{
		if ( GetPhase() == (int)ePhase.INIT )	{
			// Started exactly once, because the phase moves to LOAD in the same call.
			GameSystem.I.StartCoroutine( UpdataAsync() );
			SetPhase( (int)ePhase.LOAD );
			return ( true );
		}

		// Wait
		if ( GetPhase() == (int)ePhase.LOAD )	{
			return ( true );
		}

		return ( false );
	}

	public IEnumerator UpdataAsync()
	{
		Scene_System_Behaviour.R.SetLoadingMode( true );
		Seq.GemeInit( false );
		yield return null;

		Time.timeScale	= StaticParam.GetBaseTimeScale();

		// The slot load is skipped entirely and the state is rebuilt from SlotData2.
		if(GlobalParam.I.backWorldMap)
		{
			WorldMapLoad();
			GlobalParam.I.worldMapLoad	= true;
			SceneBehaviourManager.I.ChangeScene( eSceneLabel.WorldMap );
			SetPhase( (int)ePhase.MAX );
			yield break;
		}

		// ロード
		MSaveLoad.StartLoad( (int)(GlobalParam.I.loadSlot) );

		// SLOT_MAX, or any slot from BATTLE_LOAD_0 to BATTLE_LOAD_9, resumes in battle. Every
		// other slot continues on the world map.
		if ( GlobalParam.I.loadSlot == SAVE_SLOT.SLOT_MAX ||
		   ( (int)GlobalParam.I.loadSlot >= (int)( SAVE_SLOT.BATTLE_LOAD_0 ) &&
			 (int)GlobalParam.I.loadSlot <= (int)( SAVE_SLOT.BATTLE_LOAD_9 ) ) )	{
			GlobalParam.I.battleInitState	= eBattleState.SaveLoad;
			SceneBehaviourManager.I.ChangeScene( eSceneLabel.Battle );
		}	else	{
			// The system data is saved and the save waited on before world map state is built.
			StaticParam.system.Save( false );
			while( StaticParam.system.IsBusy() == true)	{
				yield return null;
			}

			WorldMapLoad();
			GlobalParam.I.worldMapLoad	= true;
			SceneBehaviourManager.I.ChangeScene( eSceneLabel.WorldMap );
		}

		SetPhase( (int)ePhase.MAX );
	}

	private void WorldMapLoad()
	{
		// ロード
		SaveDataSlot	saveDataSlot	= GlobalParam.I.SlotData1;
		// Picks SlotData2 for a world map return. The flag is cleared here, so the next load uses
		// SlotData1.
		if(GlobalParam.I.backWorldMap)
		{
			saveDataSlot	= GlobalParam.I.SlotData2;
		}
		GlobalParam.I.backWorldMap	= false;

		// ステータス
		saveDataSlot.SaveData.CreateCopy( GlobalParam.I.s );
		GlobalParam.I.s.DataArrayCheck();

		// キャラ
		GlobalParam.I.BattlePlayerList.Clear();
		GlobalParam.I.battleBackLogList.Clear();

		// NPCリスト
		GlobalParam.I.NpcList.Clear();
		// NPCs are rebuilt from copies, each with its status capacity preset to 64.
		for( int i = 0; i < saveDataSlot.NpcList.Count; ++i )	{
			CharaInfo	charaInfo	= new CharaInfo();
			saveDataSlot.NpcList[i].CreateCopy( charaInfo.s );
			charaInfo.s.Status.Capacity = 64;
			GlobalParam.I.NpcList.AddEx( charaInfo );
		}
		GlobalParam.I.PlayerList.Clear();
		// プレーヤー
		for( int i = 0; i < saveDataSlot.PlayerList.Count; ++i )	{
			// ステータス
			if(GlobalParam.I.s.ClearNow != 0)
			{
				// With ClearNow set, the loop exits on its first pass, so PlayerList stays empty
				// for the new game.
				break;
			}
			
			CharaInfo	charaInfo	= new CharaInfo();
			charaInfo.s	= saveDataSlot.PlayerList[i].CreateCopy( null );
			GlobalParam.I.PlayerList.AddEx( charaInfo );

			// スキル
			charaInfo.SetActiveSkillList();
			charaInfo.SetPassiveSkillList();

			// 初期化
			charaInfo.BattleDataInit( false );
			charaInfo.InitPlayer( charaInfo.s.Direct, false);
			charaInfo.SetEquipRuneList();
			charaInfo.s.Status.Capacity = 64;

			// NPC and guest players also refresh their matching NPC entry.
			if ( charaInfo.s.NpcFlag || charaInfo.s.GuestFlag )	{
				GlobalParam.I.UpdateNpcInfo( charaInfo.s.CLabel, charaInfo.s.RandomName, charaInfo );
			}
		}

		GlobalParam.I.CharaAddList.Clear();
		// 入ってくる増加プレーヤー
		for( int i = 0; i < saveDataSlot.ForceAddList.Count; ++i )	{
			CharaInfo	charaInfo	= new CharaInfo();
			charaInfo.s	= saveDataSlot.ForceAddList[i].CreateCopy( null );
			GlobalParam.I.CharaAddList.AddEx( charaInfo );

			// スキル
			charaInfo.SetActiveSkillList();
			charaInfo.SetPassiveSkillList();

			// 初期化
			charaInfo.BattleDataInit( false );
			charaInfo.InitPlayer( charaInfo.s.Direct, false);
			charaInfo.SetEquipRuneList();
			charaInfo.s.Status.Capacity = 64;
		}

		GlobalParam.I.nextDialogView = false;
		// 新規ゲーム
		if ( GlobalParam.I.s.ClearNow != 0 )
		{
			Seq.GemeInit( true );

			GlobalParam.I.ScpEndFunc = eScpEnd.NONE;
			
			// 犬人
			if ( GlobalParam.I.s.StageStory == StageLabel.STAGE_DOG01 )	{
				ScpManager.I.SetData( ScpLabel.SCP_NEWGAME_DS01 );
			}
			// 猫人
			if ( GlobalParam.I.s.StageStory == StageLabel.STAGE_CAT01 )	{
				ScpManager.I.SetData( ScpLabel.SCP_NEWGAME_CS01 );
			}

			// Runs the script synchronously, one UpdateFrame per pass, until it disables itself.
			// The do-while always runs at least one frame.
			do
			{
				ScpManager.I.UpdateFrame();
			}	while( ScpManager.I.isEnable() );

			// Cleared so the new-game path runs only once for this state, and the next dialog is
			// flagged to show.
			GlobalParam.I.s.ClearNow = 0;
			GlobalParam.I.nextDialogView = true;
		}

		Scene_System_Behaviour.R.SetLoadingMode ( false );
	}
}
