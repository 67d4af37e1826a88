/*
 * Defines the common scene, which is shared by the game. Its behaviour creates the Scene_Common
 * prefab once and publishes it through a static field. It then points each listed canvas at the
 * system front camera, waits for resources to unload, and only after that makes the scene visible.
 */
using lorriMex;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.U2D;

public class Scene_Common_Behaviour : SceneBehaviour
{
    /// <summary>
    /// Assigned only in CreateScenePrefab when no prefab exists yet, so it stays null until the
    /// common scene has been created.
    /// </summary>
    public static Scene_Common_Prefab R;

    protected override string GetScenePrefabName()
    {
        return "Scene_Common";
    }

    public override void CreateScenePrefab()
    {
        if ( IsCreatedScenePrefab() == false) 
        {
            R = (Scene_Common_Prefab)_CreateScenePrefab();
        }
    }

    public override IEnumerator Scene_IInit()
    {
        Scene_InitStart();
        SetGameObjectActive(true);
        SetCanvasGroupAlpha(false);

        yield return null;

        CreateScenePrefab();

        // Binds every canvas to the system scene's front camera, so Scene_System_Behaviour.R must
        // already be set when this coroutine runs.
        for (int i = 0; i < R.canvasList.Count; i++)
        {
            R.canvasList[i].worldCamera = Scene_System_Behaviour.R.GetFrontCamera();
        }

        yield return GameSystem.I.UnloadResource();

        // The canvas group stays transparent until the unload coroutine has finished.
        SetCanvasGroupAlpha(true);

        Scene_InitEnd();
    }

    public override IEnumerator Scene_IDestroy()
    {
        while ( Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }

        Scene_ReleaseEnd();
    }

    public override void Scene_Update()
    {

    }
}

public class Scene_Common_Prefab : ScenePrefab
{
    public SpriteAtlas systemAtlas;
    public ColorList   colorList;
    public UIScrollBackLogList backLogList;

    public List<Canvas> canvasList = new List<Canvas>();
}
