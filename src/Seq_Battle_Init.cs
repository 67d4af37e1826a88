/*
 * Resets the shared battle state before a stage begins. When the system scene is present, the
 * sequence first fades the screen out, switches to loading mode and reloads lightmaps. It then
 * clears the battle logs, enemies, reinforcements and per-stage counters, reinitialises each
 * player's battle data and the rule script data, hides leftover battle effects and sets the map
 * label from the stage record. Its single phase then hands control to the stage-start sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

public class Seq_Battle_Init		: SeqBase
{
	#region SeqPhase

	enum ePhase	
	{
		INIT = 0,

		//---------

		MAX,
	};

	protected override string GetPhaseName(int no) { return ((ePhase)no).ToString(); }
	#endregion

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

		// Cached for the UI resets below; SeqEnd drops it again.
		m_UIMain = Scene_Battle_Behaviour.R.uiMain;
		if (null != Scene_System_Behaviour.R)
		{
			Scene_System_Behaviour.R.StartFadeOut();
			yield return null;

			// Waits a frame at a time until the fade-out reports finished, and only then turns
			// loading mode on.
			while (Scene_System_Behaviour.R.isFade())
			{
				yield return null;
			}

			Scene_System_Behaviour.R.SetLoadingMode(true);

			Scene_Battle_Behaviour pScp = SingletonMonoBehaviour<SceneBehaviourManager>.I.GetSceneBehaviour(eSceneLabel.Battle) as Scene_Battle_Behaviour;
			if (null != pScp)
			{
				pScp.LightmapLoad();
			}
		}
		//------------------------
		//	バフリストクリア
		GlobalParam.I.battleBackLogList.Clear();

		//------------------------
		//	マップモデルの削除
		GlobalParam.I.MapModelDestroy();

		//------------------------
		//	プレイヤーキャラのバトルデータ初期化
		for (int i = 0; i < GlobalParam.I.PlayerList.Count; ++i)
		{
			GlobalParam.I.PlayerList[i].BattleDataInit(true);
		}

		//------------------------
		//	エネミーのリストを削除
		GlobalParam.I.EnemyList.Clear();

		//------------------------
		//	ビーストパワーゲージ
		GlobalParam.I.s.BeastPower = 0;

		GlobalParam.I.s.StageBonusExp = 0;
		GlobalParam.I.s.StageBonusJp = 0;
		GlobalParam.I.s.TrapView = false;

		//------------------------
		//	UIリセット
		RLib.SetSelfActive(m_UIMain.battleEffect_Start, false);
		m_UIMain.battleEffect_Turn.SetDisable();
		RLib.SetSelfActive(m_UIMain.battleEffect_Clear, false);
		m_UIMain.battleEffect_Lose.SetDisable();
		m_UIMain.battleEffect_StageStart.SetDisable();

		//------------------------
		//	ルールスクリプト実行権限
		GlobalParam.I.ScpRule = new SCP_RULE_DATA();
		GlobalParam.I.ScpRule.Initialize();

		//------------------------
		//	増援キャラのリストクリア
		GlobalParam.I.s.AddCharaList.Clear();

		//	マップ番号の設定
		Stage pStageDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow);
		GlobalParam.I.s.MapC = pStageDB.MapLabel;
		GlobalParam.I.s.Turn = 0;

		// Set last, so the phase handler only sees INIT after every reset above has run.
		SetPhase((int)ePhase.INIT);
	}

	IEnumerator SeqEnd()
	{
		m_UIMain = null;
		yield break;
	}

	bool PhaseUpdate()
	{
		if (GetPhase() == (int)ePhase.INIT)
		{
			// Moving the phase to MAX afterwards stops this branch from issuing the change twice;
			// any other phase returns false.
			Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.StageStart);
			SetPhase((int)ePhase.MAX);
			return true;
		}
		return false;
	}
	#endregion
}
