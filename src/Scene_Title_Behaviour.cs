/*
 * Drives the title scene's load and unload as coroutines. Scene_IInit tears down the map objects,
 * map events and character models held in GlobalParam, releases the sprite atlas cache, creates
 * the scene prefab into the static R and waits for the static SEQ to awake. It then wires the
 * canvas to the base camera, resets the layout, starts the Main sequence and calls Scene_InitEnd.
 * Scene_IDestroy waits out any fade, hides the canvas and waits for SEQ teardown before
 * Scene_ReleaseEnd, while Scene_Update advances SEQ each frame.
 */
using System.Collections;
using UnityEngine;

public class Scene_Title_Behaviour : lorriMex.SceneBehaviour
{
    // シーン名
    private static readonly string m_ClassName = "Scene_Title";

    /// <summary>
    /// Static handle to the created prefab, shared by every instance; when CreateScenePrefab finds
    /// a prefab already created, R keeps whatever it already held.
    /// </summary>
    public static Scene_Title_Prefab R = null;

    protected override string GetScenePrefabName()
    {
        return m_ClassName;
    }

    /// <summary>
    /// スクリプトで吸い出し
    /// </summary>
    public override void CreateScenePrefab()
    {
        if (!IsCreatedScenePrefab())
        {
            R = (Scene_Title_Prefab)_CreateScenePrefab();
        }
    }

    public override IEnumerator Scene_IInit()
    {
        // ゲームオブジェクト有効設定
        SetGameObjectActive(true);

        // カンバスグループの設定
        SetCanvasGroupAlpha(false);

        // マップの片付け
        for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Count; ++i)
        {
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapObjectList[i].Destroy();
        }

        // Clearing after the destroy loop leaves no destroyed entries in the shared list for later
        // scenes.
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Clear();

        for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Count; ++i)
        {
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapEventList[i].Destroy();
        }

        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Clear();

        // キャラクター
        for (int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.createCharaModelList.Count; ++i)
        {
            lorriMex.RLib.Destroy(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.createCharaModelList[i], 0f);
        }

        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.createCharaModelList.Clear();

        // 言語変更オブジェクト
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.laungageChange.UpdateObject();

        // スプライトアトラスのキャッシュ解放
        lorriMex.SingletonMonoBehaviour<GameSystem>.I.ReleaseSpriteAtlasCache();

        // シーンプレハブ生成
        CreateScenePrefab();

        // 生成が終わるまでwait
        yield return SEQ.Senece_IAwake(this);

        Scene_Title_Behaviour.R.uiCanvas.worldCamera = Scene_System_Behaviour.R.GetBaseCamera();
        Scene_Title_Behaviour.R.uiCanvas.enabled = true;

        //レイアウトの初期化
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.titleSelectPos = eTitleMenuPos.MAX;
        // Initialize puts the top and mode panels into their ended state, which also switches off
        // the 3D title view, before the loading cover is lifted.
        Scene_Title_Behaviour.R.Initialize();

        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.PlayTime = -1.0f;

        // UI以外のデータを破棄
        yield return lorriMex.SingletonMonoBehaviour<GameSystem>.I.UnloadResource();

        // ローディング終了
        SetCanvasGroupAlpha(true);

        SEQ.ChangeSeq((int)eTitleSeq.Main, false);

        Scene_InitEnd();
    }

    public override IEnumerator Scene_IDestroy()
    {
        // Polls once per frame until the fade ends, so the canvas is not hidden partway through a
        // fade.
        while (Scene_System_Behaviour.R.isFade())
        {
            yield return null;
        }

        Scene_Title_Behaviour.R.uiCanvas.enabled = false;

        // ゲームオブジェクト戻し
        SetGameObjectActive(false);

        // カンバスグループの設定
        SetCanvasGroupAlpha(false);

        // 破棄が終わるまでwait
        yield return SEQ.Senece_IDestroy();

        Scene_ReleaseEnd();
    }

    public override void Scene_Update()
    {
        // ゲーム
        SEQ.UpdateSeq();
    }

    /// <summary>
    /// シーケンス管理
    /// </summary>
    public static lorriMex.SeqManager SEQ = new lorriMex.SeqManager(m_ClassName
        , new lorriMex.SeqInfo(new Seq_Title_Main(), (int)eTitleSeq.Main, eTitleSeq.Main.ToString())
        , new lorriMex.SeqInfo(new Seq_Title_ModeSelect(), (int)eTitleSeq.ModeSelect, eTitleSeq.ModeSelect.ToString())
        );
}
