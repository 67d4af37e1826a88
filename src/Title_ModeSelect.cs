/*
 * Holds references for the mode-select screen, such as the story selectors, difficulty entries and
 * their panels, and directly controls only the main UIAnimation. Awake turns off its time-scale
 * setting. StartFunc plays an alpha-in with Skip called on the result, and EndFunc disables the
 * animation.
 */
using UnityEngine;
using TMPro;
using lorriMex;

/// <summary>
/// モード選択処理
/// </summary>
public class Title_ModeSelect : MonoBehaviour
{
    public UIAnimation uiAnimation;

    [Header("▼ ModeSelect参照")]
    public Title_StorySelect  storySelectDogCon;
    public Title_StorySelect  storySelectCatCon;
    public Title_StorySceneName storySelectNameCon;

    [Header("▼ Difficulty参照")]
    public TextMeshProUGUI    difficultyLabelText;
    public CanvasGroup        difficultyCanvas;
    public UIAnimation        difficultyAnimation;

    public Title_Diffculty[]     difficultyCon;
    public Title_DiffcultyInfo[] difficultyInfoCon;

    public TextMeshProUGUI difficultySelectInfoText;

    public GameObject difficultyStageSelectWindow;
    public TextMeshProUGUI difficultyStageSelectText;

    private void Awake()
    {
        uiAnimation.SetTimeScaleEnable( false);
    }

    public void StartFunc()
    {
        uiAnimation.StartAnimation( eUIAnimation.ALPHA_IN, 1f, 1f, 1f).Skip();
    }

    public void EndFunc()
    {
        uiAnimation.SetDisable();
    }
}
