/*
 * Runs the battle scene: initialisation activates the scene with its canvas group hidden, clears
 * the language objects and sprite atlas cache, builds the prefab once into the static R, awakes
 * the sequence table and switches to the state held in GlobalParam.I.battleInitState. Each frame,
 * unless loading, it updates character models and map object colours, handles the Start button
 * that toggles auto (AI) play, then advances the current sequence. Teardown waits for any system
 * fade to end, restores the default lightmaps, ends the prefab and destroys the sequences. R and
 * SEQ are public statics, and R stays null until CreateScenePrefab runs.
 */
using UnityEngine;
using lorriMex;

public class Scene_Battle_Behaviour : lorriMex.SceneBehaviour
{
	protected override string GetScenePrefabName()
    {
        return m_ClassName;
    }
	/// <summary>
	/// Names both the scene prefab and the sequence manager; it must stay declared above SEQ,
	/// because static initialisers run in textual order and SEQ would otherwise receive null.
	/// </summary>
	static string m_ClassName = "Scene_Battle";
    /// <summary>
    /// Assigned only in CreateScenePrefab.
    /// </summary>
    public static Scene_Battle_Prefab R = null;

    /// <summary>
    /// Pairs each sequence object with its eBattleState value and name; the int later given to
    /// ChangeSeq is one of these values.
    /// </summary>
    public static lorriMex.SeqManager SEQ = new lorriMex.SeqManager(m_ClassName, new lorriMex.SeqInfo[]
	{
		 new lorriMex.SeqInfo(new Seq_Battle_SaveLoad()      , (int)eBattleState.SaveLoad    , eBattleState.SaveLoad.ToString()    )
		,new lorriMex.SeqInfo(new Seq_Battle_Init()          , (int)eBattleState.Init        , eBattleState.Init.ToString()        )
		,new lorriMex.SeqInfo(new Seq_Battle_StageStart()    , (int)eBattleState.StageStart  , eBattleState.StageStart.ToString()  )
		,new lorriMex.SeqInfo(new Seq_Battle_MapRotation()   , (int)eBattleState.MapRotation , eBattleState.MapRotation.ToString() )
		,new lorriMex.SeqInfo(new Seq_Battle_Rule()          , (int)eBattleState.Rule        , eBattleState.Rule.ToString()        )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaSet()      , (int)eBattleState.CharaSet    , eBattleState.CharaSet.ToString()    )
		,new lorriMex.SeqInfo(new Seq_Battle_BattleStart()   , (int)eBattleState.BattleStart , eBattleState.BattleStart.ToString() )
		,new lorriMex.SeqInfo(new Seq_Battle_Scp()           , (int)eBattleState.Scp         , eBattleState.Scp.ToString()         )
		,new lorriMex.SeqInfo(new Seq_Battle_Turn()          , (int)eBattleState.Turn        , eBattleState.Turn.ToString()        )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaStart()    , (int)eBattleState.CharaStart  , eBattleState.CharaStart.ToString()  )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaSelect()   , (int)eBattleState.CharaSelect , eBattleState.CharaSelect.ToString() )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaAI()       , (int)eBattleState.CharaAI     , eBattleState.CharaAI.ToString()     )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaAIFunc()   , (int)eBattleState.CharaAIFunc , eBattleState.CharaAIFunc.ToString() )
		,new lorriMex.SeqInfo(new Seq_Battle_Func()          , (int)eBattleState.Func        , eBattleState.Func.ToString()        )
		,new lorriMex.SeqInfo(new Seq_Battle_CharaEnd()      , (int)eBattleState.CharaEnd    , eBattleState.CharaEnd.ToString()    )
		,new lorriMex.SeqInfo(new Seq_Battle_SystemMenu()    , (int)eBattleState.SystemMenu  , eBattleState.SystemMenu.ToString()  )
		,new lorriMex.SeqInfo(new Seq_Battle_Result()        , (int)eBattleState.Result      , eBattleState.Result.ToString()      )
		,new lorriMex.SeqInfo(new Seq_Battle_Lose()          , (int)eBattleState.Lose        , eBattleState.Lose.ToString()        )
	});

    // ローカル変数
    bool m_IsLoad = false;

	/// <summary>
	/// Lightmap settings reapplied by LightmapLoad when the scene is destroyed.
	/// </summary>
	[Header("▼ LightMapデータ")]
	[SerializeField]
	public SettingProperty	m_DefaultListmapSettings = new SettingProperty();


    // ----------------------------
    // シーン作成
    public override void CreateScenePrefab()
    {
        // Guard so the prefab, cursor prefab, chip material and Initialize run only once even if
        // the scene is initialised again.
        if (IsCreatedScenePrefab() == false)
        {
            R = (Scene_Battle_Prefab)_CreateScenePrefab();

			R.mapCursor.CreatePrefab();
			R.mapChip  .CreateMaterial();

			R.Initialize();
		}
    }

	// ----------------------------
    // シーン初期化
    public override System.Collections.IEnumerator Scene_IInit()
    {
        // While true, Scene_Update returns at once, so nothing touches R or SEQ before they are
        // ready.
        m_IsLoad = true;

        // シーンプレファブをアクティブに
        SetGameObjectActive(true);
        // Stays invisible until the first sequence state has been chosen.
        SetCanvasGroupAlpha(false);

        // Waits one frame after activation before the cache clearing and prefab creation.
        yield return null;

		GlobalParam.I.laungageChange.UpdateObject();				// 言語切替で再読み込みのため破棄

		GameSystem.I.ReleaseSpriteAtlasCache();						// Atlasのキャッシュクリア

		// プレファップ生成
        CreateScenePrefab();

        // シーケンス初期化
        yield return SEQ.Senece_IAwake(this);

		R.StartPrefab();

		// The caller chooses the starting eBattleState through GlobalParam.I.battleInitState.
		SEQ.ChangeSeq((int)GlobalParam.I.battleInitState, false);

        SetCanvasGroupAlpha(true);

        m_IsLoad = false;
        Scene_InitEnd();
        yield break;
    }

    // ----------------------------
    // シーン破棄
    public override System.Collections.IEnumerator Scene_IDestroy()
    {
		UIKeyAnnounce.I.EndAnimation();

		// Nothing is hidden or released until the system fade has finished.
		while (Scene_System_Behaviour.R.isFade())
		{
			yield return null;
		}

		// ライトマップを初期に戻す(Scene_Map->Scene_Evtの時に外観に影響する為)
		LightmapLoad();

		// いらないとこを非アクティブに。
		SetGameObjectActive(false);
        SetCanvasGroupAlpha(false);

		// シーン終了コール
		R.EndPrefab();

		// シーン破棄
		yield return SEQ.Senece_IDestroy();

        // Reported only after the sequences have been destroyed.
        Scene_ReleaseEnd();
        yield break;
    }

    //----------------------------
    // ライトマップ保存
    public void LightmapSave()
    {
	}

	// ライトマップ読み込み
	public void LightmapLoad()
	{
		LightmapSetting.Load(m_DefaultListmapSettings);
	}

	// ----------------------------
	// シーンアップデート
	public override void Scene_Update()
    {
		// メモリ確保中(重い)
		if (m_IsLoad == true)
		{
			return;
		}

		// Models and map colours update every frame, whatever the current sequence.
		MathBattleMap(Time.deltaTime);

		// auto check
		if(R.uiMain.aiButton.IsActive() && GlobalParam.I.aiKeyEnable)
		{
			// aiFuncParam doubles as a state: -1 means AI off and idle, 0 or more is hold progress
			// while off; a Start press from idle arms the hold at 0.
			if (GlobalParam.I.aiFunc == false && GlobalParam.I.aiFuncParam == -1)
			{
				if (GameSystem.I.GetPad_Trigger(rPad.Start))
				{
					GlobalParam.I.aiFuncParam = 0f;
				}
			}
			else if(GlobalParam.I.aiFunc == false && GlobalParam.I.aiFuncParam >= 0)
			{
				// Holding Start adds 3 per second, so a full charge takes about a third of a
				// second (at 60 fps, 0.0167 × 3 ≈ 0.05 per frame, 20 frames); option
				// OPTION_AI_CHAMGE set to 1 fills it at once.
				if (GameSystem.I.GetPad_Press(rPad.Start))
				{
					GlobalParam.I.aiFuncParam += Time.deltaTime * 3f;

					if(StaticParam.GetOption(OptionLabel.OPTION_AI_CHAMGE) == 1)
					{
						GlobalParam.I.aiFuncParam = 1f;
					}

					// On a full charge AI turns on, progress resets to 0 and the time scale
					// switches.
					if(GlobalParam.I.aiFuncParam >= 1f)
					{
						GlobalParam.I.aiFunc = true;
						GlobalParam.I.aiFuncParam = 0;
						SoundManager.I.PlaySE((int)DF.SE_OK);
						// aiFunc was just set true, so this always picks GetAITimeScale.
						Time.timeScale = GlobalParam.I.aiFunc == false ? StaticParam.GetBaseTimeScale() : StaticParam.GetAITimeScale();
					}

					R.uiMain.aiButton.SetParam(GlobalParam.I.aiFunc, GlobalParam.I.aiFuncParam);
				}
				else
				{
					// Releasing before a full charge drops progress to 0 but keeps the hold armed
					// rather than returning to -1.
					if (GlobalParam.I.aiFuncParam > 0)
					{
						GlobalParam.I.aiFuncParam = 0;
						R.uiMain.aiButton.SetParam(GlobalParam.I.aiFunc, GlobalParam.I.aiFuncParam);
					}
				}
			}
			else
			{
				// While AI is on, one Start press turns it off, returns progress to -1 and
				// restores the base time scale.
				if (GameSystem.I.GetPad_Trigger(rPad.Start))
				{
					GlobalParam.I.aiFunc = false;
					GlobalParam.I.aiFuncParam = -1;
					R.uiMain.aiButton.SetParam(GlobalParam.I.aiFunc,GlobalParam.I.aiFuncParam);

					SoundManager.I.PlaySE((int)DF.SE_OK);
					Time.timeScale = GlobalParam.I.aiFunc == false ? StaticParam.GetBaseTimeScale() : StaticParam.GetAITimeScale();
				}
			}
		}

		SEQ.UpdateSeq();
    }

	// キャラクター・マップオブジェクトの更新
	void MathBattleMap(float delta_time)
	{
		// プレイヤー
		for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; ++i)
		{
			CharaInfo pl = GlobalParam.I.BattlePlayerList[i];
			// Players are skipped when null or when BattleFlag is OFF.
			if (pl == null || pl.s.BattleFlag == eBattleChara.OFF) continue;
			pl.UpDateModel(delta_time);
		}

		// エネミー
		for (int i = 0; i < GlobalParam.I.EnemyList.Count; ++i)
		{
			CharaInfo em = GlobalParam.I.EnemyList[i];
			// Enemies are skipped only when HP is 0 and BattleFlag is OFF together, so an OFF
			// enemy with HP left still updates.
			if (em.s.HpNow == 0 && em.s.BattleFlag == eBattleChara.OFF) continue;
			em.UpDateModel(delta_time);
		}

		for (int i = 0; i < GlobalParam.I.MapObjectList.Count; ++i)
		{
			GlobalParam.I.MapObjectList[i].Update_Color();
		}

		for(int i = 0;i < GlobalParam.I.MapEventList.Count;++i)
		{
			GlobalParam.I.MapEventList[i].Update_Color();
		}

		// Script-driven characters update only while ScpManager is active.
		if ( ScpManager.IsActive() )
		{
			foreach ( var unit in ScpManager.I.characterList.Values )
			{
				if (unit.scpCreateFlag)
				{
					unit.UpDateModel(delta_time);
				}

				if (unit.isMoveing())
				{	// 移動処理
					// When the move ends, the battle map entry at the unit's s.PosX/PosY is
					// removed, move data cleared, the animation changed and the move point marker
					// hidden.
					if (unit.MovePosUpdate(delta_time, true)) // 移動終了
					{
						R.battle.RemoveMapChara(unit.s.PosX, unit.s.PosY);
						unit.MoveParamClear();
						unit.SetAnime(eAnimatorTrigger.TriggerAnimChange);
						unit.Model.movePointView.HidePoint();
					}
				}
			}	
		}
	}
}
