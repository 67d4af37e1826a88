/*
 * Top panel of the title screen. Awake turns off time scaling on its animation and StartFunc
 * starts an alpha fade-in. EndFunc hides the panel, its 3D title view and the save/load, option
 * and key-config panels.
 */
using UnityEngine;

public class Title_Top : MonoBehaviour
{
    /// <summary>
    /// 全体のアニメーション
    /// </summary>
    public lorriMex.UIAnimation uiAnimation;

    public Title_Prefab titlePrefab;

    public UISaveLoad saveLoad;

    public UIOption option;

    public UIKeyConfig keyConfig;

    void Awake()
    {
        uiAnimation.SetTimeScaleEnable(false);
    }

    public void StartFunc()
    {
        uiAnimation.StartAnimation(lorriMex.eUIAnimation.ALPHA_IN, 1.0f, 1.0f, 1.0f).Skip();
    }

    public void EndFunc()
    {
        titlePrefab.EndFunc();
        uiAnimation.SetDisable();
        saveLoad.SetDisable();
        option.SetDisable();
        keyConfig.SetDisable();
    }
}
