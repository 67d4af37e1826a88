/*
 * Runs the world map scene's lifecycle. Scene_IInit creates the prefab once into the static R and
 * clears map objects, events, traps, points and pooled resources. It resets each party member's
 * battle data and HP/MP, places the cursor and camera, and runs the story type's init script to
 * completion. It then selects the Popup sequence. Scene_Update drives SEQ except while m_IsLoad is
 * set, and Scene_IDestroy waits for the fade before tearing down the prefab and SEQ.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class Scene_WorldMap_Behaviour : SceneBehaviour
{
    /// <summary>
    /// Declared before SEQ, so it is already set when SEQ's static initializer passes it to
    /// SeqManager; GetScenePrefabName also returns it.
    /// </summary>
    private static string m_ClassName = "Scene_WorldMap";

//----------Scene-Function--------------------------------------------------//
    public static Scene_WorldMap_Prefab R = null;
    public override void CreateScenePrefab()
    {
        // The guard keeps a repeated call from replacing R with a second prefab instance.
        if (IsCreatedScenePrefab() == false)
        {
            R = (Scene_WorldMap_Prefab)_CreateScenePrefab();
        }
    }

    override protected string GetScenePrefabName()
    {
        return m_ClassName;
    }

    public override IEnumerator Scene_IInit()
    {
        // While true, Scene_Update returns early, so no sequence runs until this coroutine sets it
        // back to false near its end.
        m_IsLoad = true;

        SetGameObjectActive(true);
        // The canvas group stays hidden from here until the ALPHA_IN animation is started at the
        // end of initialization.
        SetCanvasGroupAlpha(false);
        yield return null;
        GlobalParam.I.laungageChange.UpdateObject();

        GameSystem.I.ReleaseSpriteAtlasCache();

        //Scene_WorldMap_Prefabの生成処理
        CreateScenePrefab();
        // R is assigned by this point, so SEQ's awake step runs with the prefab in place.
        yield return Scene_WorldMap_Behaviour.SEQ.Senece_IAwake(this);

        //Prefabの値を使用した初期化
        R.uiCanvas.worldCamera = Scene_System_Behaviour.R.GetBaseCamera();
        R.uiCanvas.enabled = true;
        R.uiFrontCanvas.worldCamera = Scene_System_Behaviour.R.GetFrontCamera();
        R.uiFrontCanvas.enabled = true;

        // Entries left from the previous map are destroyed and the lists emptied; MapTrapList
        // entries are only removed from the list, with no Destroy call.
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            GlobalParam.I.MapObjectList[i].Destroy();
        }
        GlobalParam.I.MapObjectList.Clear();
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            GlobalParam.I.MapEventList[i].Destroy();
        }
        GlobalParam.I.MapEventList.Clear();
        GlobalParam.I.MapTrapList.Clear();
        for (int i = 0; i < GlobalParam.I.MapPointList.Count; i++)
        {
            GlobalParam.I.MapPointList[i].Destroy();
        }
        GlobalParam.I.MapPointList.Clear();
        GlobalParam.I.battleBackLogList.Clear();
        GlobalParam.I.s.MapC = MapDataLabel.NONE;
        GlobalParam.I.poolRes.Clear();
        // The party loop below does not start until GameSystem.I.UnloadResource finishes.
        yield return GameSystem.I.UnloadResource();
        GlobalParam.I.s.BeastPower = 0;

        // Null slots in PlayerList are skipped. HpNow and MpNow are filled from GetParam after
        // SetEquipRuneList, so they take whatever HP and MP GetParam returns at that point.
        for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
        {
            CharaInfo ch = GlobalParam.I.PlayerList[i];
            if (ch == null)
            {
                continue;
            }

            ch.BattleDataInit(true);
            ch.s.Direct = eDirect.D;
            ch.SetEquipRuneList();
            ch.s.HpNow = ch.GetParam(eCharaParam.HP);
            ch.s.MpNow = ch.GetParam(eCharaParam.MP);
        }

        // Calls Initialize on MAP, UI and MENU in that order before the cursor and camera are set
        // up.
        R.Initialize();

        R.MAP.SetCursolEnable(false);
        RLib.SetSelfActive(R.MAP.nextEpisode, false);

        {
            // data becomes the first map point whose WorldMapLabel equals the current stage's
            // WorldMap. It stays null when StageNow is NONE, the stage has no world map, or no
            // point matches.
            WorldMap_Point data = null;
            Stage StageDB = ExcelDBController.GetData(GlobalParam.I.s.StageNow);
            if (GlobalParam.I.s.StageNow != StageLabel.NONE)
            {
                if (StageDB.WorldMap != WorldMapLabel.NONE)
                {
                    for (int i = 0; i < R.MAP.pointList.Count; i++)
                    {
                        if (R.MAP.pointList[i].GetWorldMapDB().WorldMapLabel == StageDB.WorldMap)
                        {
                            data = R.MAP.pointList[i];
                            break;
                        }
                    }
                }
            }

            Vector3 cslPos = Vector3.zero;
            // For free battle stages or when worldMapLoad is set, a saved position is used only if
            // worldMapCslPos has exactly 3 elements. For example, {10, 0, 5} gives cslPos (10, 0,
            // 5), and data is dropped so the cursor starts at the origin.
            if (StageDB.Stype == eStageType.FREE_BATTLE || GlobalParam.I.worldMapLoad)
            {
                if (GlobalParam.I.s.worldMapCslPos.Length == 3)
                {
                    cslPos = new Vector3(GlobalParam.I.s.worldMapCslPos[0], GlobalParam.I.s.worldMapCslPos[1], GlobalParam.I.s.worldMapCslPos[2]);
                    data = null;
                }
            }

            R.MAP.CameraSetRotate(GlobalParam.I.s.worldMapZoom);
            R.MAP.CameraSetZoom(GlobalParam.I.s.worldMapZoom);
            R.MAP.CameraSetTilt(GlobalParam.I.s.worldMapZoom);
            // Without a matched point the cursor goes to the origin. The camera is then centered
            // on wherever the cursor ended up.
            if (data == null) R.MAP.SetCursolPos(Vector3.zero);
            if (data != null) R.MAP.SetCursolPos(data.gameObject.transform.position);

            R.MAP.SetCameraPos(R.MAP.cursolObject.transform.position);

            GlobalParam.I.ScpEndFunc = eScpEnd.NONE;
            // DS and CS story types each load their own init script; any other story type loads
            // none.
            if (GlobalParam.I.GetStoryType() == eStoryType.DS)
            {
                ScpLabel scpLabel = ScpLabel.NONE;
                scpLabel = ScpLabel.SCP_WORLD_MAP_INIT_DS;
                
                ScpManager.I.SetData(scpLabel, false);
            }
            if (GlobalParam.I.GetStoryType() == eStoryType.CS)
            {
                ScpLabel scpLabel = ScpLabel.NONE;
                scpLabel = ScpLabel.SCP_WORLD_MAP_INIT_CS;

                ScpManager.I.SetData(scpLabel, false);
            }
            // The do-while calls UpdateFrame at least once. It then keeps looping within the same
            // frame, with no yield, until isEnable turns false.
            do
            {
                ScpManager.I.UpdateFrame();
            }
            while (ScpManager.I.isEnable());

            if (StageDB.Stype == eStageType.FREE_BATTLE || GlobalParam.I.worldMapLoad)
            {
                if (cslPos != Vector3.zero)
                {
                    R.MAP.SetCursolPos(cslPos);
                }
            }
        }

        // Popup is the first sequence after initialization. It starts running once m_IsLoad is
        // cleared below.
        Scene_WorldMap_Behaviour.SEQ.ChangeSeq(eWorldMapSeq.Popup.Id(), false);

        // The alpha-in animation is started and Skip is called on it before the canvas group alpha
        // is turned back on.
        R.UI.uiAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1.0f, 1.0f, 1.0f).Skip();
        SetCanvasGroupAlpha(true);

        m_IsLoad = false;
        Scene_InitEnd();
    }

    /// <summary>
    /// Waits one frame at a time while the fade is active before hiding anything. It ends the
    /// prefab (menu end plus both blur effects off) before disabling the canvases and destroying
    /// MAP. It waits for SEQ's destroy step before Scene_ReleaseEnd.
    /// </summary>
    public override IEnumerator Scene_IDestroy()
    {
        UIKeyAnnounce.I.EndAnimation();
        
        while (Scene_System_Behaviour.R.isFade() == true)
        {
            yield return null;
        }
        SetGameObjectActive(false);
        SetCanvasGroupAlpha(false);
        R.EndPrefab();

        R.uiCanvas.enabled = false;
        R.uiFrontCanvas.enabled = false;

        R.MAP.Destroy();
        yield return Scene_WorldMap_Behaviour.SEQ.Senece_IDestroy();
        Scene_ReleaseEnd();
    }

    public override void Scene_Update()
    {
        // m_IsLoad is set only inside Scene_IInit, so updates before the first initialization
        // still reach SEQ.
        if (m_IsLoad)
        {
            return;
        }
        Scene_WorldMap_Behaviour.SEQ.UpdateSeq();
    }
//----------Member-Variable-------------------------------------------------//
    private bool m_IsLoad = false;

    /// <summary>
    /// Each SeqInfo pairs a sequence instance with its eWorldMapSeq id and enum name. ChangeSeq
    /// selects a sequence by that id. Being static, these instances are created once and reused
    /// across scene loads.
    /// </summary>
    public static SeqManager SEQ = new SeqManager(m_ClassName, new[]
    {
        new SeqInfo(new Seq_WorldMap_Popup		(), eWorldMapSeq.Popup		.Id(), eWorldMapSeq.Popup		.ToString()),
        new SeqInfo(new Seq_WorldMap_Scp		(), eWorldMapSeq.Scp		.Id(), eWorldMapSeq.Scp			.ToString()),
        new SeqInfo(new Seq_WorldMap_Idle		(), eWorldMapSeq.Idle		.Id(), eWorldMapSeq.Idle			.ToString()),
        new SeqInfo(new Seq_WorldMap_Menu		(), eWorldMapSeq.Menu		.Id(), eWorldMapSeq.Menu			.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuChara		(), eWorldMapSeq.MenuChara	.Id(), eWorldMapSeq.MenuChara	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuCustom		(), eWorldMapSeq.MenuCustom	.Id(), eWorldMapSeq.MenuCustom	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuItem		(), eWorldMapSeq.MenuItem	.Id(), eWorldMapSeq.MenuItem		.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuShop		(), eWorldMapSeq.MenuShop	.Id(), eWorldMapSeq.MenuShop		.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuForce		(), eWorldMapSeq.MenuForce	.Id(), eWorldMapSeq.MenuForce	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuFreeBattle		(), eWorldMapSeq.MenuFreeBattle	.Id(), eWorldMapSeq.MenuFreeBattle	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuSave		(), eWorldMapSeq.MenuSave	.Id(), eWorldMapSeq.MenuSave 	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuLoad		(), eWorldMapSeq.MenuLoad	.Id(), eWorldMapSeq.MenuLoad 	.ToString()),
        new SeqInfo(new Seq_WorldMap_MenuOption		(), eWorldMapSeq.MenuOption	.Id(), eWorldMapSeq.MenuOption   .ToString()),
        new SeqInfo(new Seq_WorldMap_MenuManual		(), eWorldMapSeq.MenuManual	.Id(), eWorldMapSeq.MenuManual   .ToString()),
        new SeqInfo(new Seq_WorldMap_MenuKeyConfig		(), eWorldMapSeq.MenuKeyConfig	.Id(), eWorldMapSeq.MenuKeyConfig    .ToString()),
        new SeqInfo(new Seq_WorldMap_MenuTrophy		(), eWorldMapSeq.MenuTrophy	.Id(), eWorldMapSeq.MenuTrophy    .ToString()),
        new SeqInfo(new Seq_WorldMap_MenuDebug		(), eWorldMapSeq.MenuDebug	.Id(), eWorldMapSeq.MenuDebug 	.ToString()),
        });
}
