/*
 * Runs the ending scene's lifecycle around a sequence manager holding only the Main sequence. Init
 * activates the object hidden, builds the prefab once, awakes the sequence, attaches the base
 * camera, shows the canvas and selects Main. Teardown waits for any fade before hiding and
 * destroying the sequence. Each frame updates the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;
using TMPro;
using UnityEngine.Playables;

public class Scene_Ending_Behaviour : SceneBehaviour
{
    private static string m_ClassName = "Scene_Ending";
    /// <summary>
    /// Set by CreateScenePrefab, and Seq_Ending_Main reads every scene object through it, so it
    /// must exist before the sequence awakes.
    /// </summary>
    public static Scene_Ending_Prefab R;

    public static SeqManager SEQ = new SeqManager(
        // --------------------------------------------------
        m_ClassName,
        // --------------------------------------------------
        new SeqInfo(new Seq_Ending_Main(), (int)eEndingSeq.Main, eEndingSeq.Main.ToString()));

    protected override string GetScenePrefabName()
    {
        return m_ClassName;
    }

    public override void CreateScenePrefab()
    {
        // Repeated init calls reuse the existing prefab instead of instantiating another.
        if (IsCreatedScenePrefab() == true)
        {
            return;
        }

        R = _CreateScenePrefab() as Scene_Ending_Prefab;
    }

    public override IEnumerator Scene_IInit()
    {
        // 表示切り替え
        SetGameObjectActive(true);
        // Alpha stays off until the prefab and sequence are ready.
        SetCanvasGroupAlpha(false);

		GlobalParam.I.laungageChange.UpdateObject();
		GameSystem.I.ReleaseSpriteAtlasCache();

        // PreFab切り替え
        CreateScenePrefab();
        yield return SEQ.Senece_IAwake(this);

        // 表示開始
        R.uiCanvas.worldCamera = Scene_System_Behaviour.R.GetBaseCamera();
        R.uiCanvas.enabled     = true;

        SetCanvasGroupAlpha(true);

        SEQ.ChangeSeq((int)eEndingSeq.Main);
        Scene_InitEnd();
    }

    public override IEnumerator Scene_IDestroy()
    {
        // The canvas is hidden only after any running fade has finished.
        while (Scene_System_Behaviour.R.isFade() == true)
        {
            yield return null;
        }

        // 表示終了
        R.uiCanvas.enabled = false;

        SetGameObjectActive(false);
        SetCanvasGroupAlpha(false);

        yield return SEQ.Senece_IDestroy();

        Scene_ReleaseEnd();
    }

    public override void Scene_Update()
    {
		SEQ.UpdateSeq();
    }
}
