/*
 * Holds the title scene's canvas and its two panels; Initialize resets both panels to their ended
 * state through their EndFunc calls.
 */
using UnityEngine;

public class Scene_Title_Prefab : lorriMex.ScenePrefab
{
    /// <summary>
    /// キャンバスレイアウト
    /// </summary>
    public Canvas uiCanvas = default;

    /// <summary>
    /// 全体のアニメーション制御
    /// </summary>
    public Title_Top top = default;

    public Title_ModeSelect mode = default;

    public void Initialize()
    {
        // レイアウトを初期化
        top.EndFunc();
        mode.EndFunc();
    }
}
