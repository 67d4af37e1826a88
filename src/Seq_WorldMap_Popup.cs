/*
 * Two sequences drive the world map scene after it loads. Seq_WorldMap_Popup's SeqStart rebuilds
 * scene and save data: the next-episode marker, the queue of jump points, the path objects, the
 * shop list and the free stage list. It also either records the random table state and rolls new
 * recruit characters, or restores the saved random state. It then fades in, and its PhaseUpdate
 * walks the queue MOVE → NEW → WAIT, one point per pass, always working on index 0. When the queue
 * is empty it starts the world map script and hands control to Seq_WorldMap_Scp. That sequence
 * waits for the script to finish, moves the cursor to the next story point and switches to Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

//================================================================================
public class Seq_WorldMap_Popup : SeqBase
{
	//================================================================================
	private enum ePhase
	{
		INIT,		// 初期化
		MOVE,		// Point移動
		NEW,		// 新規ショップアイテム取得
		WAIT,		// ウエイト
		END,		// 終了処理
	};

	/// <summary>
	/// The phase number is cast back to ePhase, so the enum name is printed; a number outside the
	/// enum prints as digits.
	/// </summary>
	protected override string GetPhaseName( int no ){ return (ePhase)no + ""; }

	public override IEnumerator Senece_IAwake()
	{
		// SeqStart runs first and ends by choosing MOVE or WAIT; PhaseUpdate then runs each frame
		// and SeqEnd runs last.
		RegistPhase( SeqStart, null, PhaseUpdate, SeqEnd);

		yield return null;
	}

	//------------------------------------------------------------------------
	IEnumerator SeqStart()
	{
		// The marker is only placed when both the next stage and the next map point are not NONE.
		StageLabel next_stage  = GlobalParam.I.GetNextStage();
		WorldMapLabel next_map = GlobalParam.I.GetNextWorldMapPoint();

		// The marker is hidden first, so it stays hidden unless an enabled point matches the next
		// map label.
		lorriMex.RLib.SetSelfActive( Scene_WorldMap_Behaviour.R.MAP.nextEpisode, false );

		// Cleared before the point loop, so the sort and the phases below only see entries added
		// after this point.
		GlobalParam.I.popUpJumpPointList.Clear();
		for ( int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++ )
		{
			Scene_WorldMap_Behaviour.R.MAP.pointList[i].SetAnimation();

			if ( Scene_WorldMap_Behaviour.R.MAP.pointList[i].CheckPointEnable() )
			{
				if ( next_stage != StageLabel.NONE && next_map != WorldMapLabel.NONE )
				{
					if ( next_map == Scene_WorldMap_Behaviour.R.MAP.pointList[i].GetWorldMapDB().WorldMapLabel )
					{
						Scene_WorldMap_Behaviour.R.MAP.SetNextEpisodePos( Scene_WorldMap_Behaviour.R.MAP.pointList[i].gameObject.transform.position );
						lorriMex.RLib.SetSelfActive( Scene_WorldMap_Behaviour.R.MAP.nextEpisode, true );
					}
				}
			}
		}

		// The order fixed here is the order the camera visits points, since every phase uses index
		// 0; other story types keep the order the entries were added in.
		if ( GlobalParam.I.GetStoryType() == eStoryType.DS ){ GlobalParam.I.popUpJumpPointList.Sort( MCompare.WorldMapPointSortDS ); }
		if ( GlobalParam.I.GetStoryType() == eStoryType.CS ){ GlobalParam.I.popUpJumpPointList.Sort( MCompare.WorldMapPointSortCS ); }

		for ( int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointPathList.Count; i++ )
		{
			// Path objects are only reset here; their SetAnimation runs in WAIT, once every queued
			// point has been shown.
			Scene_WorldMap_Behaviour.R.MAP.pointPathList[i].Initialize( false );
		}

		// The shop list is rebuilt from the item, equip and rune tables, and each entry's new_flag
		// is computed against ShopListOld.
		GlobalParam.I.s.ShopList.Clear();
		for ( int i = 0; i < (int)ItemLabel.Num; i++ )
		{
			Item    data = ExcelDBController.GetData( (ItemLabel)i );
			if ( (ItemLabel)data.ItemLabel != ItemLabel.NONE )
			{
				if ( GlobalParam.I.CheckFlag( data.FlagLabel, data.Operation, data.OperationParam ) )
				{
					ItemInfo work = new ItemInfo( data.ItemLabel, 0 );
					work.new_flag = IsShopBuyNew( work );
					GlobalParam.I.s.ShopList.AddEx( work );
				}
			}
		}
		for ( int i = 0; i < (int)EquipLabel.Num; i++ )
		{
			Equip    data = ExcelDBController.GetData( (EquipLabel)i );
			// NONE and EQUIP_NOWEAPON rows never enter the shop.
			if ( (EquipLabel)data.EquipLabel != EquipLabel.NONE && (EquipLabel)data.EquipLabel != EquipLabel.EQUIP_NOWEAPON )
			{
				// ListOpen equipment is gated by a nonzero EquipKnow entry instead of the flag
				// check.
				if ( ( data.ListOpen )? GlobalParam.I.s.EquipKnow[(int)data.EquipLabel] != 0 : GlobalParam.I.CheckFlag( data.FlagLabel, data.Operation, data.OperationParam ) )
				{
					ItemInfo work = new ItemInfo( data.EquipLabel, 0 );
					work.new_flag = IsShopBuyNew( work );
					GlobalParam.I.s.ShopList.AddEx( work );
				}
			}
		}
		for ( int i = 0; i < (int)RuneLabel.Num; i++ )
		{
			Rune    data = ExcelDBController.GetData( (RuneLabel)i );
			if ( (RuneLabel)data.RuneLabel != RuneLabel.NONE )
			{
				if ( GlobalParam.I.CheckFlag( data.FlagLabel, data.Operation, data.OperationParam ) )
				{
					ItemInfo work = new ItemInfo( data.RuneLabel, 0 );
					work.new_flag = IsShopBuyNew( work );
					GlobalParam.I.s.ShopList.AddEx( work );
				}
			}
		}

		GlobalParam.I.s.FreeStageList.Clear();
		for ( StageLabel i = 0; i < StageLabel.MAX; i++ )
		{
			// In the trial version the loop stops at once, leaving FreeStageList empty.
			if ( SystemDefine.I.IsTrialVersion() ){ break; }
			if ( i != StageLabel.NONE )
			{
				Stage data = ExcelDBController.GetData( i );
				if ( data.Stype == eStageType.FREE_BATTLE )
				{
					// With this debug option set, flags are ignored and free stages of the other
					// branch are dropped. DS hides CS, CS_TRUE and CS_WAR; CS hides the DS kinds;
					// any other current story type keeps all.
					if ( StaticParam.GetDebugEnable( eDebugSave.FLEE_OPEN ) )
					{
						eStoryType type = GlobalParam.I.GetStoryType( i );
						if ( GlobalParam.I.GetStoryType() == eStoryType.DS )
						{
							if ( type == eStoryType.CS ){ continue; }
							if ( type == eStoryType.CS_TRUE ){ continue; }
							if ( type == eStoryType.CS_WAR ){ continue; }
						}
						if ( GlobalParam.I.GetStoryType() == eStoryType.CS )
						{
							if ( type == eStoryType.DS ){ continue; }
							if ( type == eStoryType.DS_TRUE ){ continue; }
							if ( type == eStoryType.DS_WAR ){ continue; }
						}
					}
					else
					{
						// Without the debug option, a free stage is listed only when its flag
						// condition holds.
						if ( !GlobalParam.I.CheckFlag( data.FlagLabel, data.Operation, data.OperationParam ) ){ continue; }
					}
					GlobalParam.I.s.FreeStageList.AddEx( i );
				}
			}
		}

		if ( !GlobalParam.I.worldMapLoad )
		{
			GlobalParam.I.s.WorldMapRndNum   = RandomTableManager.I.GetSeed();
			GlobalParam.I.s.WorldMapRndParam = RandomTableManager.I.GetNowPos();

			CreateRandomStart( GlobalParam.I.s.StageStory );
		}
		else
		{
			RandomTableManager.I.Initialize( GlobalParam.I.s.WorldMapRndNum );
			RandomTableManager.I.SetNowPos( GlobalParam.I.s.WorldMapRndParam );
		}

		// One frame is yielded before loading mode is switched off and the fade-in starts.
		yield return null;

		Scene_System_Behaviour.R.SetLoadingMode( false, true );
		Scene_System_Behaviour.R.StartFadeIn();

		// The variant comes from the saved StoryType field: 0 for DS, 1 for anything else.
		SoundManager.I.PlayBGM( (int)BGMFileLabel.BGM_WMAP, ( GlobalParam.I.s.StoryType == eStoryType.DS )? 0 : 1 );

		while ( Scene_System_Behaviour.R.isFade() ){ yield return null; }

		// With nothing queued, MOVE and NEW are skipped and WAIT goes straight to the script
		// hand-off.
		if ( GlobalParam.I.popUpJumpPointList.Count > 0 ){ SetPhase( (int)ePhase.MOVE ); }
		else{                                              SetPhase( (int)ePhase.WAIT ); }
	}
	//------------------------------------------------------------------------
	IEnumerator SeqEnd()
	{
		// Holds the end of the sequence until any running fade has finished.
		while ( Scene_System_Behaviour.R.isFade() ){ yield return null; }
	}
	//------------------------------------------------------------------------
	bool PhaseUpdate()
	{
		// While fading, the update returns true without acting, so the phase is kept.
		if ( Scene_System_Behaviour.R.isFade() ){ return true; }

		if ( GetPhase() == (int)ePhase.MOVE )
		{
			// Starts a camera pan to the head of the queue over m_CameraMoveTime (2). NEW then
			// advances the pan on later frames.
			Scene_WorldMap_Behaviour.R.MAP.SetCameraMove( GlobalParam.I.popUpJumpPointList[0].gameObject.transform.position, m_CameraMoveTime );
			SetPhase( (int)ePhase.NEW );
			return true;
		}

		if ( GetPhase() == (int)ePhase.NEW )
		{
			// The camera is stepped each frame, and NEW stays until isMove reports the pan has
			// ended.
			Scene_WorldMap_Behaviour.R.MAP.CameraMoveUpdate();
			if ( Scene_WorldMap_Behaviour.R.MAP.isMove() ){ return true; }

			Scene_WorldMap_Behaviour.R.MAP.SetCursolPos( GlobalParam.I.popUpJumpPointList[0].gameObject.transform.position );

			GlobalParam.I.popUpJumpPointList[0].OnPopUpStart();

			StageLabel next_stage  = GlobalParam.I.GetNextStage();
			WorldMapLabel next_map = GlobalParam.I.GetNextWorldMapPoint();
			if ( next_map != WorldMapLabel.NONE && next_stage != StageLabel.NONE )
			{
				// The marker is re-placed when the point just revealed is the next map point.
				if ( next_map == GlobalParam.I.popUpJumpPointList[0].GetWorldMapDB().WorldMapLabel )
				{
					Scene_WorldMap_Behaviour.R.MAP.SetNextEpisodePos( GlobalParam.I.popUpJumpPointList[0].gameObject.transform.position );
					lorriMex.RLib.SetSelfActive( Scene_WorldMap_Behaviour.R.MAP.nextEpisode, true );
				}
			}

			// WAIT counts this 0.3 down by frame time; at 60 fps that is about 18 frames.
			m_Wait = m_PopupWaitTime;
			SetPhase( (int)ePhase.WAIT );
			return true;
		}

		if ( GetPhase() == (int)ePhase.WAIT )
		{
			if ( m_Wait > 0 )
			{
				m_Wait -= Time.deltaTime;
				return true;
			}

			// The shown point is removed; if more remain, the cycle repeats from MOVE.
			if ( GlobalParam.I.popUpJumpPointList.Count > 0 )
			{
				GlobalParam.I.popUpJumpPointList.RemoveAt( 0 );

				if ( GlobalParam.I.popUpJumpPointList.Count > 0 )
				{
					SetPhase( (int)ePhase.MOVE );
					return true;
				}
			}

			// Reached once the queue is empty: paths animate, the start script is queued for DS or
			// CS, and the scene switches to the Scp sequence.
			for ( int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointPathList.Count; i++ )
			{
				Scene_WorldMap_Behaviour.R.MAP.pointPathList[i].SetAnimation();
			}

			GlobalParam.I.ScpEndFunc = eScpEnd.NONE;

			if ( GlobalParam.I.GetStoryType() == eStoryType.DS ){ ScpManager.I.SetData( ScpLabel.SCP_WORLD_MAP_START_DS, true ); }
			if ( GlobalParam.I.GetStoryType() == eStoryType.CS ){ ScpManager.I.SetData( ScpLabel.SCP_WORLD_MAP_START_CS, true ); }

			Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.Scp, false );

			SetPhase( (int)ePhase.END );
			return true;
		}

		// Phases with no branch here (INIT, END) make the update return false.
		return false;
	}
	//------------------------------------------------------------------------
	public bool IsShopBuyNew( ItemInfo pItemInfo )
	{
		// An empty ShopListOld marks nothing as new. Otherwise an entry is new only if no old
		// entry Equals it.
		if ( GlobalParam.I.s.ShopListOld.Count <= 0 ){ return false; }

		for ( int i = 0; i < GlobalParam.I.s.ShopListOld.Count; i++ )
		{
			if ( GlobalParam.I.s.ShopListOld[i].Equals( pItemInfo ) ){ return false; }
		}

		return true;
	}

	//================================================================================
	private List<CharaLabel>   m_RandomCharaList = new List<CharaLabel>( 16 );	// ランダム用ワーク
	/// <summary>
	/// m_RandomJobList is shared. CreateRandomJobList fills it with weighted candidates and
	/// GetRandomJob refills it with tier candidates, and each clears it first.
	/// </summary>
	private List<CharaJobInfo> m_RandomJobList   = new List<CharaJobInfo>( 32 );	// ランダム用ワーク
	private int                m_RandomJobPointAll;								// ランダム用ワーク

	/// <summary>
	/// Holds a text trace of each random draw, appended by the generation methods.
	/// </summary>
	private string m_DebugLog = "";
	private void CreateRandomStart( StageLabel state_label )
	{
		// CharaAddList is rebuilt from scratch on each call.
		GlobalParam.I.CharaAddList.Clear();

		Stage stateDB = ExcelDBController.GetData( state_label );

		// ランダムキャラクター作成
		int num_min = 3;
		// Integer division makes the cap grow every 6 stages. For example, StageNo 13 gives 5 + 2
		// = 7, so 3 to 7 are drawn. A null from CreateRandomChara is skipped, so fewer may be
		// added.
		int num_max = 5 + stateDB.StageNo / 6;
		for ( int i = 0, n = RandomTableManager.I.GetRange( num_min, num_max + 1  ); i < n; i++ )
		{
			CharaInfo work = CreateRandomChara( stateDB );
			if ( work != null )
			{
				GlobalParam.I.CharaAddList.AddEx( work );
			}
		}
	}
	//------------------------------------------------------------------------
	private CharaInfo CreateRandomChara( Stage pStageDB )
	{
		// 種族
		CharaTribeLabel tribe = CharaTribeLabel.NONE;

		// リズが仲間になっていたら林檎から取得(50%)
		if ( ScpManager.I.GetFlagParam( FlagLabel.FlagLizOpen ) != 0 && RandomTableManager.I.CheckRandomPercent( 50 ) )
		{
			// The 50% draw is made only when the Liz flag is set, thanks to short-circuit
			// evaluation. Whether it is consumed shifts every later draw in the random table.
			tribe = CharaTribeLabel.LIZ;
		}

		// DS種族 or CS種族
		if ( tribe == CharaTribeLabel.NONE )
		{
			// For story types other than DS and CS, tribe stays NONE.
			if ( GlobalParam.I.GetStoryType() == eStoryType.DS ){ tribe = CharaTribeLabel.DOG; }
			if ( GlobalParam.I.GetStoryType() == eStoryType.CS ){ tribe = CharaTribeLabel.CAT; }
		}

		m_DebugLog += "種族 = " + tribe.ToString() + "\n";

		RandomNameLabel name_label = GlobalParam.I.GetRandomName( tribe );

		m_DebugLog += "　名前 = " + name_label.ToString() + "\n";

		// The draw starts at 1, so type value 0 is never picked.
		CharaTypeLabel ctype = (CharaTypeLabel)RandomTableManager.I.GetRange( 1, (int)CharaTypeLabel.MAX );

		m_DebugLog +="　性能 = " + ctype.ToString() + "\n";

		CreateRandomCharaList( tribe, ctype );

		// Returns null when no template has this tribe and type with Model NONE; the caller drops
		// it.
		if ( m_RandomCharaList.Count <= 0 )
		{
			return null;
		}

		CharaLabel chara_label = m_RandomCharaList[ RandomTableManager.I.GetRange( m_RandomCharaList.Count ) ];

		m_DebugLog += "　雛形 = " + chara_label.ToString() + "\n";

		Chara charaData = ExcelDBController.GetData( chara_label );

		CharaInfo info = new CharaInfo();

		info.s.UType      = eUType.PLAYE;
		info.s.RandomName = name_label;
		info.s.CLabel     = chara_label;

		info.InitializeJob( chara_label );

		info.s.aiType         = charaData.InitAIType;
		// The +1 makes UnitLvMax reachable, as in the logged range.
		info.s.Lv             = RandomTableManager.I.GetRange( pStageDB.UnitLvMin,   pStageDB.UnitLvMax   + 1 );
		info.s.Exp4           = RandomTableManager.I.GetRange( 76 );
		m_DebugLog += "　Lv ( " + pStageDB.UnitLvMin.ToString() + " ～ " + pStageDB.UnitLvMax.ToString() + " ) = " + info.s.Lv.ToString()    + "　Exp ( 0 ～ 75 ) = " + info.s.Exp4.ToString() + "\n";

		int jp = RandomTableManager.I.GetRange( pStageDB.UnitRankMin, pStageDB.UnitRankMax + 1 );
		m_DebugLog += "　JobRankポイント ( " + pStageDB.UnitRankMin.ToString() + " ～ " + pStageDB.UnitRankMax.ToString() + " ) = " + jp.ToString() + "\n";

		info.s.JobRankPoint = jp;

		// Points are spent one rank at a time. The candidate list is rebuilt each pass because a
		// raised rank changes its weight and may reach the cap.
		while ( jp > 0 )
		{
			CreateRandomJobList( info, tribe );

			// With no job able to rise, leftover points are simply not spent; JobRankPoint keeps
			// the full drawn value.
			if ( m_RandomJobList.Count <= 0 ){ m_DebugLog += "!!! ポイントを使えるジョブがありません"; break; }

			// For example, weights 100 and 200 give a total of 300. A draw of 150 exceeds 100,
			// leaves 50 after the subtraction, and 50 ≤ 200 raises the second job.
			int chk_point = RandomTableManager.I.GetRange( m_RandomJobPointAll + 1 );

			m_DebugLog += "　ランダム ( " + 0.ToString() + " ～ " + m_RandomJobPointAll.ToString() + " ) = " + chk_point.ToString() + "　→　";

			for ( int i = 0; i < m_RandomJobList.Count; i++ )
			{
				if ( chk_point <= m_RandomJobList[i].RndParam )
				{
					m_DebugLog += m_RandomJobList[i].JobLabel.ToString() + "　Rank " + m_RandomJobList[i].Rank4.ToString() + " → " + ( m_RandomJobList[i].Rank4 + 1 ).ToString() + "\n";
					info.SetJobRank( m_RandomJobList[i].JobLabel, m_RandomJobList[i].Rank4 + 1 );
					jp--;
					break;
				}

				chk_point -= m_RandomJobList[i].RndParam;
			}
		}

		// The main job comes from the highest tier with a ranked job.
		SetRandomJob( info, 0, JobLabel.NONE );

		m_DebugLog += "　メインジョブ" + info.s.JobLabel[0].ToString() + "\n";

		// The main job's data supplies the initial equipment below.
		Job job_data = ExcelDBController.GetData( info.s.JobLabel[0] );

		if ( info.s.Lv >= DF.SUB_JOB_OPEN )
		{
			// The sub job excludes the main job and exists only from level DF.SUB_JOB_OPEN.
			SetRandomJob( info, 1, info.s.JobLabel[0] );
			m_DebugLog += "　サブジョブ" + info.s.JobLabel[1].ToString() + "\n";
		}

		//--------------------------
		for ( int i = 0; i < (int)eEquipSlot.Num; i++ )
		{
			// Each slot is reset, then given the main job's starting equipment.
			info.s.EquipInfo[i].Initialize();
			info.s.EquipInfo[i].Label4 = job_data.InitEquip[i];
			m_DebugLog += "　装備[" + i + "] = " + info.s.EquipInfo[i].Label4.ToString() + "\n";
		}
		// Skills are set up in order: initialize, build the active and passive lists, then
		// auto-equip passives from those lists.
		info.InitializeSkill( info.s.CLabel );
		info.SetActiveSkillList();
		info.SetPassiveSkillList();
		info.AutoEquipPassiveSkill();
		for ( int i = 0; i < info.s.EquipPassive.Length; i++ )
		{
			m_DebugLog += "　パッシブ装備[" + i + "] = " + info.s.EquipPassive[i].ToString() + "\n";
		}
		//--------------------------

		info.s.FaithGodLabel = (FaithLabel)RandomTableManager.I.GetRange( 1, (int)FaithLabel.Num );
		// Called after the faith roll, so the rune list is set up with the chosen faith in place.
		info.SetEquipRuneList();

		return info;
	}
	//------------------------------------------------------------------------
	private void CreateRandomCharaList( CharaTribeLabel tribe, CharaTypeLabel ctype )
	{
		m_RandomCharaList.Clear();
		for ( CharaLabel i = 0; i < CharaLabel.Num; i++ )
		{
			Chara data = ExcelDBController.GetData( i );
			// Only templates with Model NONE qualify, alongside a tribe and type match.
			if ( data.CharaTribe == tribe && data.CharaType == ctype && data.Model == CharaModelLabel.NONE )
			{
				m_RandomCharaList.AddEx( i );
			}
		}
	}
	//------------------------------------------------------------------------
	private void CreateRandomJobList( CharaInfo pChara, CharaTribeLabel tribe )
	{
		// Both the list and the weight total restart on each call.
		m_RandomJobList.Clear();
		m_RandomJobPointAll = 0;
		for ( int i = 0; i < pChara.s.JobList.Count; i++ )
		{
			JobLabel   job_label  = pChara.s.JobList[i].JobLabel;
			Job        job_data   = ExcelDBController.GetData( job_label );
			// A candidate must match the tribe, have a rank tier, be open for this character and
			// sit below DF.JOB_RANK_MAX.
			if ( job_data.CharaTribe == tribe && job_data.JobRank != JobRankLabel.NONE && pChara.CheckJobOpen( job_label ) )
			{
				CharaJobInfo now = pChara.GetJobInfo( job_label );
				if ( now.Rank4 < DF.JOB_RANK_MAX )
				{
					// Higher ranks weigh more: rank 0 gives 100 and rank 2 gives 300.
					now.RndParam = now.Rank4 * 100 + 100;
					m_RandomJobPointAll += now.RndParam;
					m_RandomJobList.AddEx( now );
				}
			}
		}

		for ( int i = 0; i < m_RandomJobList.Count; i++ ){ m_DebugLog += "　　[" + i + "] " + m_RandomJobList[i].JobLabel.ToString() + " Rank = " + m_RandomJobList[i].Rank4.ToString()  + " Point = " + m_RandomJobList[i].RndParam.ToString() + "\n"; }
	}
	//------------------------------------------------------------------------
	private void SetRandomJob( CharaInfo pChara, int job_no, JobLabel ignore_job )
	{
		// Tiers are tried from ULTRA down to NOVICE, and the first tier with a candidate wins. If
		// all four are empty the slot is left NONE.
		pChara.s.JobLabel[job_no] = GetRandomJob( pChara, ignore_job, JobRankLabel.ULTRA_RANK );
		if ( pChara.s.JobLabel[job_no] != JobLabel.NONE ){ return; }

		pChara.s.JobLabel[job_no] = GetRandomJob( pChara, ignore_job, JobRankLabel.HIGH_RANK );
		if ( pChara.s.JobLabel[job_no] != JobLabel.NONE ){ return; }

		pChara.s.JobLabel[job_no] = GetRandomJob( pChara, ignore_job, JobRankLabel.MIDDLE_RANK );
		if ( pChara.s.JobLabel[job_no] != JobLabel.NONE ){ return; }

		pChara.s.JobLabel[job_no] = GetRandomJob( pChara, ignore_job, JobRankLabel.NOVICE_RANK );
	}
	//------------------------------------------------------------------------
	private JobLabel GetRandomJob( CharaInfo pChara, JobLabel ignore_job, JobRankLabel job_rank )
	{
		// This overwrites the weighted list, which is no longer needed once rank spending has
		// finished.
		m_RandomJobList.Clear();
		for ( int i = 0; i < pChara.s.JobList.Count; i++ )
		{
			// Only jobs with a nonzero rank count; within the tier, the pick is uniform.
			if ( pChara.s.JobList[i].Rank4 > 0 && pChara.s.JobList[i].JobLabel != ignore_job && ExcelDBController.GetData( pChara.s.JobList[i].JobLabel ).JobRank == job_rank )
			{
				m_RandomJobList.AddEx( pChara.s.JobList[i] );
			}
		}

		if ( m_RandomJobList.Count > 0 ){ return m_RandomJobList[RandomTableManager.I.GetRange( m_RandomJobList.Count )].JobLabel; }

		return JobLabel.NONE;
	}

	//================================================================================
	private float m_Wait;
	/// <summary>
	/// Seconds for each camera pan in MOVE.
	/// </summary>
	private float m_CameraMoveTime = 2;
	private float m_PopupWaitTime  = 0.3f;
}

//================================================================================
public class Seq_WorldMap_Scp : SeqBase
{
	//================================================================================
	private enum ePhase
	{
		INIT,		// 初期化
		MAIN,		// メインループ
	};

	protected override string GetPhaseName( int no ){ return (ePhase)no + ""; }

	public override IEnumerator Senece_IAwake()
	{
		RegistPhase( null, null, PhaseUpdate, SeqEnd);

		yield return null;
	}

	//------------------------------------------------------------------------
	IEnumerator SeqEnd()
	{
		while ( Scene_System_Behaviour.R.isFade() ){ yield return null; }
	}
	//------------------------------------------------------------------------
	bool PhaseUpdate()
	{
		// Until the script manager is no longer enabled, the update just returns true.
		if ( !ScpManager.I.isEnable() )
		{
			// The stage record is read before StageNow is reset to StageStory, so the FREE_BATTLE
			// test refers to the stage that was just current.
			Stage stageDB = ExcelDBController.GetData( GlobalParam.I.s.StageNow );
			GlobalParam.I.s.StageNow = GlobalParam.I.s.StageStory;

			StageLabel next_stage  = GlobalParam.I.GetNextStage();
			WorldMapLabel next_map = GlobalParam.I.GetNextWorldMapPoint();

			// The cursor moves only when a next point exists, the map was not loaded from a save,
			// and the previous stage was not a free battle.
			if ( next_map != WorldMapLabel.NONE && next_stage != StageLabel.NONE && !GlobalParam.I.worldMapLoad && stageDB.Stype != eStageType.FREE_BATTLE )
			{
				for ( int i = 0; i < Scene_WorldMap_Behaviour.R.MAP.pointList.Count; i++ )
				{
					WorldMap data = Scene_WorldMap_Behaviour.R.MAP.pointList[i].GetWorldMapDB();
					// A point without map data is skipped, and the first match ends the search.
					if ( data != null && data.WorldMapLabel == next_map )
					{
						Scene_WorldMap_Behaviour.R.MAP.SetCursolMove( Scene_WorldMap_Behaviour.R.MAP.pointList[i].gameObject.transform.position, m_CursolMoveTime );
						break;
					}
				}
			}

			// Control goes to Idle whether or not a cursor move was started.
			Scene_WorldMap_Behaviour.SEQ.ChangeSeq( (int)eWorldMapSeq.Idle, false );
		}

		return true;
	}

	//================================================================================
	private float m_CursolMoveTime = 3;
}
