/*
 * Draws one row of a settings scroll list in one of four layouts: a debug row, a key binding row,
 * a manual entry row and an option row. Each update method first calls AllDisable, which hides
 * both frames, the highlight, the end label and all four CanvasGroups. It then turns on only what
 * its layout uses, so a reused row never keeps pieces of its previous content. In the debug, key
 * and option layouts, a colour label (base or gray) decides the name text colour. In the debug and
 * option layouts it also sets the name icon's alpha. In every layout the select flag alone drives
 * the highlight.
 */
using lorriMex;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//設定画面のリストアイテムの表示更新
public class UIScrollOptionList_Child : ScrollListItemBase_Behaviour
{
    /// <summary>
    /// Row frames: element 0 backs every normal row, and element 1 backs only the key list's exit
    /// row. AllDisable touches both indices, so the array needs at least two entries.
    /// </summary>
    [SerializeField] private Image[] m_ImageWindow = default;
    /// <summary>
    /// Selection highlight; every update method sets it from its select argument after AllDisable
    /// has switched it off.
    /// </summary>
    [SerializeField] private UISelectAnimation m_ImageSelect = default;
    /// <summary>
    /// Exit label text, written only for the eKeyConfig.NONE row.
    /// </summary>
    [SerializeField] private TextMeshProUGUI m_TxtConfigEnd = default;

    /// <summary>
    /// Key binding group: a caption plus two key icons that OnListUpdate(eKeyConfig) fills from
    /// DF.GetKeyIcon.
    /// </summary>
    [Header("▼ ConfigGroup")]
    [SerializeField] private CanvasGroup m_GroupConfig = default;
    [SerializeField] private TextMeshProUGUI m_TxtConfigDefault = default;
    [SerializeField] private Image m_IconConfigDefault = default;
    [SerializeField] private Image m_IconConfigSet = default;

    /// <summary>
    /// Value group for options that step through a fixed set of choices: the choice text plus the
    /// left and right arrow images.
    /// </summary>
    [Header("▼ SelectGroup")]
    [SerializeField] private CanvasGroup m_GroupSelect = default;
    [SerializeField] private TextMeshProUGUI m_TxtSelect = default;
    [SerializeField] private Image m_ImageSelectL = default;
    [SerializeField] private Image m_ImageSelectR = default;

    /// <summary>
    /// Numeric group: the number text and the slider, used for BGM, SE and the two map cursor
    /// repeat options.
    /// </summary>
    [Header("▼ SliderGroup")]
    [SerializeField] private CanvasGroup m_GroupSlider = default;
    [SerializeField] private TextMeshProUGUI m_TxtSliderNum = default;
    [SerializeField] private UISlider m_UISlider = default;

    /// <summary>
    /// Row title and its icon; shown by every layout except the key list's exit row.
    /// </summary>
    [Header("▼ NameGroup")]
    [SerializeField] private CanvasGroup m_GroupName = default;
    [SerializeField] private TextMeshProUGUI m_TxtName = default;
    [SerializeField] private Image m_IconName = default;

    #region アイテム更新

    /// <summary>
    /// Debug row whose value text is written by the caller. Each true flag among onoff and
    /// ok_button switches the label to base, shows the select group and passes m_TxtSelect to
    /// OnParamSet, so the callback runs twice when both are true. Only onoff adds the arrows. With
    /// both flags false, the row keeps only a gray name and a half-alpha icon.
    /// </summary>
    public void OnListUpdateDebug(string index_name, bool onoff, bool ok_button, bool select, Action<TextMeshProUGUI> OnParamSet)
    {
        this.AllDisable();

        m_ImageSelect.SetActive(select);

        // Gray is the fallback; it stays only when neither flag below is set.
        SetColorLabel label = SetColorLabel.COLOR_TXT_GRAY;
        m_ImageWindow[0].enabled = true;

        if (onoff)
        {
            label = SetColorLabel.COLOR_TXT_BASE;

            m_GroupSelect.alpha = 1f;
            OnParamSet?.Invoke(m_TxtSelect);

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        if (ok_button)
        {
            label = SetColorLabel.COLOR_TXT_BASE;

            m_GroupSelect.alpha = 1f;
            OnParamSet?.Invoke(m_TxtSelect); ;
        }

        m_GroupName.alpha = 1f;
        // index_name is shown as given rather than looked up as language text, so its colour is
        // applied with a separate SetColor call.
        WrappingText.SetTextEx(m_TxtName, index_name, true);
        WrappingText.SetColor(m_TxtName, label);

        WrappingImage.SetIcon(m_IconName, BaseIconLabel.COMMON_OPTION, true);
        // Icon alpha follows the final label: 1 for base, 0.5 for gray.
        RLib.SetAlpha(m_IconName, (label == SetColorLabel.COLOR_TXT_BASE ? 1f : 0.5f));
    }

    /// <summary>
    /// Key binding row. When window_enable is false, the name turns gray, the caption switches to
    /// the fix text and both icons are dimmed. change picks the change icon over the operation icon
    /// for the name. param_now is the current binding handed to DF.GetKeyIcon.
    /// </summary>
    public void OnListUpdate(eKeyConfig index, bool select, int param_now, bool change, bool window_enable)
    {
        this.AllDisable();

        m_ImageSelect.SetActive(select);

        var label = SetColorLabel.COLOR_TXT_BASE;
        if (window_enable == false)
        {
            label = SetColorLabel.COLOR_TXT_GRAY;
        }

        // NONE is the exit row of the key list (row 0), drawn with the second frame and only the end
        // label; no name, icons or binding group are shown.
        if (index == eKeyConfig.NONE)
        {
            WrappingText.SetLanguageText(m_TxtConfigEnd, SystemTextLabel.TXT_CHILD_KEYCONFIG_END, true);
            m_ImageWindow[1].enabled = true;
        }
        else
        {
            m_ImageWindow[0].enabled = true;

            // Keys outside the switch keep SystemTextLabel.NONE as their name.
            var name = SystemTextLabel.NONE;
            switch (index)
            {
                case eKeyConfig.A: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_CONFIRM; break;
                case eKeyConfig.B: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_CANCEL; break;
                case eKeyConfig.X: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_SORT; break;
                case eKeyConfig.Y: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_INFO; break;
                case eKeyConfig.L1: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_CATEGORY_LEFT; break;
                case eKeyConfig.R1: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_CATEGORY_RIGHT; break;
                case eKeyConfig.L2: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_SUBCATEGORY_LEFT; break;
                case eKeyConfig.R2: name = SystemTextLabel.TXT_CHILD_KEYCONFIG_SUBCATEGORY_RIGHT; break;
            }


            m_GroupName.alpha = 1f;
            WrappingText.SetLanguageText(m_TxtName, name, label, true);
            // The name icon signals the row's state: COMMON_CHANGE when change is true, otherwise
            // COMMON_OPERATION.
            WrappingImage.SetIcon(m_IconName, change ? BaseIconLabel.COMMON_CHANGE : BaseIconLabel.COMMON_OPERATION, true);

            m_GroupConfig.alpha = 1f;

            // The caption text follows window_enable: the default text when the row can be edited,
            // the fix text when it cannot.
            if (window_enable)
            {
                WrappingText.SetLanguageText(m_TxtConfigDefault, SystemTextLabel.TXT_CHILD_KEYCONFIG_DEFAULT, true);
            }
            else
            {
                WrappingText.SetLanguageText(m_TxtConfigDefault, SystemTextLabel.TXT_CHILD_KEYCONFIG_FIX, true);
            }

            // Both icons come from DF.GetKeyIcon for the same key: this call passes -1 and fills
            // the default icon, and the next passes param_now and fills the current one.
            var icon = DF.GetKeyIcon(index, -1);
            WrappingImage.SetIcon(m_IconConfigDefault, icon, true);
            // With window_enable true, the default icon sits at alpha 0.5 and the current one at
            // 1, so the current binding stands out. With it false, the default icon drops to alpha
            // 0 and the current one to 0.5.
            RLib.SetAlpha(m_IconConfigDefault, window_enable ? 0.5f : 0f);

            icon = DF.GetKeyIcon(index, param_now);
            WrappingImage.SetIcon(m_IconConfigSet, icon, true);
            RLib.SetAlpha(m_IconConfigSet, window_enable ? 1f : 0.5f);
        }
    }

    /// <summary>
    /// Manual entry row: the title is the NameText of the ExcelDBController record for
    /// manual_label, always in base colour with the question icon; no value group is shown.
    /// </summary>
    public void OnListUpdate(ManualLabel manual_label, bool select)
    {
        this.AllDisable();

        m_ImageSelect.SetActive(select);

        var manual_data = ExcelDBController.GetData(manual_label);

        m_ImageWindow[0].enabled = true;

        m_GroupName.alpha = 1f;
        WrappingText.SetLanguageText(m_TxtName, manual_data.NameText, SetColorLabel.COLOR_TXT_BASE, true);
        WrappingImage.SetIcon(m_IconName, BaseIconLabel.COMMON_QUESTION, true);
    }

    /// <summary>
    /// Hides every visual the layouts use: both frames, the highlight, the end label, each
    /// CanvasGroup at alpha 0 with its texts and images disabled, and the slider deactivated. Each
    /// update method calls it first, so whatever a layout does not switch back on stays hidden.
    /// Being public, it can also blank a row on its own.
    /// </summary>
    public void AllDisable()
    {
        m_ImageWindow[0].enabled = false;
        m_ImageWindow[1].enabled = false;
        m_ImageSelect.SetActive(false);
        m_TxtConfigEnd.enabled = false;

        m_GroupConfig.alpha = 0f;
        m_TxtConfigDefault.enabled = false;
        m_IconConfigDefault.enabled = false;
        m_IconConfigSet.enabled = false;

        m_GroupSelect.alpha = 0f;
        m_TxtSelect.enabled = false;
        m_ImageSelectR.enabled = false;
        m_ImageSelectL.enabled = false;

        m_GroupSlider.alpha = 0f;
        m_TxtSliderNum.enabled = false;
        m_UISlider.SetActive(false);

        m_GroupName.alpha = 0f;
        m_TxtName.enabled = false;
        m_IconName.enabled = false;
    }

    /// <summary>
    /// Option row: index picks the title and which value widget is shown, param_now is the current
    /// value, and param_max is the step count for sliders. label stays base unless the game mode
    /// branch grays it. An index with no branch still shows the frame and a name group titled with
    /// SystemTextLabel.NONE.
    /// </summary>
    public void OnListUpdate(OptionLabel index, bool select, int param_now, int param_max)
    {
        this.AllDisable();

        m_ImageSelect.SetActive(select);

        m_ImageWindow[0].enabled = true;

        SystemTextLabel id = SystemTextLabel.NONE;
        SetColorLabel label = SetColorLabel.COLOR_TXT_BASE;

        //------------------------------------------------------------

        if (OptionLabel.OPTION_LANGUAGE == index)
        {
            // This block is a plain if, and the chain below starts with its own if; because index
            // equals just one label, only one block fills the row.
            id = SystemTextLabel.TXT_CHILD_OPTION_LANGUAGE;

            m_GroupSelect.alpha = 1f;
            // Only JP and EN have text; any other param_now leaves m_TxtSelect unwritten while its
            // group and arrows are shown. The same holds for each choice block below.
            if (param_now == (int)rLanguageType.JP) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_JP, label, true); }
            if (param_now == (int)rLanguageType.EN) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_EN, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }


        //------------------------------------------------------------

        if (OptionLabel.OPTION_BGM == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_BGM;

            m_GroupSlider.alpha = 1f;
            WrappingText.SetNum(m_TxtSliderNum, param_now, true);

            // param_max is treated as a step count: with param_max 11, the slider gets 0 and 10 as
            // its ends and param_now as its value, while the number text shows param_now
            // unchanged.
            m_UISlider.Initialize(0, param_max - 1, param_now, null, true);
        }

        else if (OptionLabel.OPTION_SE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_SE;

            m_GroupSlider.alpha = 1f;
            WrappingText.SetNum(m_TxtSliderNum, param_now, true);

            // Same slider layout and 0 to param_max - 1 range as BGM.
            m_UISlider.Initialize(0, param_max - 1, param_now, null, true);
        }

        else if (OptionLabel.OPTION_BUSTUP_VIEW == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_BUSTUP;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_CSL_DIRECT == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_DIRECTION;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionCslDirectLabel.RIGHTUP) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_RIGHTUP, label, true); }
            if (param_now == (int)OptionCslDirectLabel.LEFTUP) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_LEFTUP, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_MAP_ROT_DIRECT == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_CAMERA_DIRECTION;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionMapRotDirectLabel.RIGHT) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_RIGHT, label, true); }
            if (param_now == (int)OptionMapRotDirectLabel.LEFT) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_LEFT, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_GRID_VIEW == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_GRID;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_MAP_CSL_REP_START == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_MAPCURSOR_REPEAT_ST;

            m_GroupSlider.alpha = 1f;
            WrappingText.SetNum(m_TxtSliderNum, param_now, true);

            // The map cursor repeat options reuse the BGM slider layout with the same 0 to
            // param_max - 1 range.
            m_UISlider.Initialize(0, param_max - 1, param_now, null, true);
        }

        else if (OptionLabel.OPTION_MAP_CSL_REP_TIME == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_MAPCURSOR_REPEAT_WT;

            m_GroupSlider.alpha = 1f;
            WrappingText.SetNum(m_TxtSliderNum, param_now, true);

            m_UISlider.Initialize(0, param_max - 1, param_now, null, true);
        }

        else if (OptionLabel.OPTION_VIB == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_VIBRATION;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_SKILL_TYPE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_SKILL_EFFECT;

            m_GroupSelect.alpha = 1f;
            // Three-way choice: REGULAR, SIMPLE and SIMPLE_ENEMY each map to their own text.
            if (param_now == (int)OptionEffectSpeedLabel.REGULAR) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_REGULAR, label, true); }
            if (param_now == (int)OptionEffectSpeedLabel.SIMPLE) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_SIMPLE, label, true); }
            if (param_now == (int)OptionEffectSpeedLabel.SIMPLE_ENEMY) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_SIMPLE_ENEMY, label, true); }
           
            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_MOVE_TYPE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_MOVE;

            m_GroupSelect.alpha = 1f;
            // Movement reuses the OptionEffectSpeedLabel values and texts of the skill effect
            // option.
            if (param_now == (int)OptionEffectSpeedLabel.REGULAR) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_REGULAR, label, true); }
            if (param_now == (int)OptionEffectSpeedLabel.SIMPLE) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_SIMPLE, label, true); }
            if (param_now == (int)OptionEffectSpeedLabel.SIMPLE_ENEMY) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_SIMPLE_ENEMY, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_NOT_SKILL_VIEW == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_SKILL_NG;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_AUTO_SAVE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_AUTO_SAVE;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSaveAutoLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }
            // Auto save values AS_1 to AS_5 are shown as the plain numbers 1 to 5 through SetNum;
            // only OFF uses language text.
            if (param_now == (int)OptionSaveAutoLabel.AS_1) { WrappingText.SetNum(m_TxtSelect, 1, label, true); }
            if (param_now == (int)OptionSaveAutoLabel.AS_2) { WrappingText.SetNum(m_TxtSelect, 2, label, true); }
            if (param_now == (int)OptionSaveAutoLabel.AS_3) { WrappingText.SetNum(m_TxtSelect, 3, label, true); }
            if (param_now == (int)OptionSaveAutoLabel.AS_4) { WrappingText.SetNum(m_TxtSelect, 4, label, true); }
            if (param_now == (int)OptionSaveAutoLabel.AS_5) { WrappingText.SetNum(m_TxtSelect, 5, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_GAME_MODE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_DIFFICULTY;

            m_GroupSelect.alpha = 1f;
            // Difficulty depends on the current scene. In Title, the value is a gray short none
            // text with no arrows. In Battle, the actual difficulty is shown but in gray. In any
            // other scene it is shown in base colour with arrows. Because label is also used for
            // the title below, a grayed difficulty also grays the row name and halves its icon
            // alpha.
            if (SceneBehaviourManager.I.GetNowSceneLabel() == eSceneLabel.Title)
            {
                label = SetColorLabel.COLOR_TXT_GRAY;
                WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_COMMON_NONE_SHORT, label, true);
            }
            else
            {
                if (SceneBehaviourManager.I.GetNowSceneLabel() == eSceneLabel.Battle) { label = SetColorLabel.COLOR_TXT_GRAY; }
                if (param_now == (int)GameModeLabel.Easy) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_DIFFICULTY_EASY, label, true); }
                if (param_now == (int)GameModeLabel.Normal) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_DIFFICULTY_NORMAL, label, true); }
                if (param_now == (int)GameModeLabel.Hard) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_DIFFICULTY_HARD, label, true); }
                if (param_now == (int)GameModeLabel.Maniac) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_DIFFICULTY_MANIAC, label, true); }
    
                // Arrows follow the colour, so outside Title they show only when the value is
                // drawn in base colour, that is, outside Battle.
                m_ImageSelectR.enabled = (label != SetColorLabel.COLOR_TXT_GRAY);
                m_ImageSelectL.enabled = (label != SetColorLabel.COLOR_TXT_GRAY);
            }
        }

        else if (OptionLabel.OPTION_AI_CHAMGE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_AI_CHANGE;

            m_GroupSelect.alpha = 1f;
            // Two choices, mapped to the long-push and one-push texts.
            if (param_now == (int)OptionAiChangeLabel.LONG) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_LONGPUSH, label, true); }
            if (param_now == (int)OptionAiChangeLabel.ONE) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ONEPUSH, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_AI_TURN == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_AI_TURN;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionAiTurnLabel.CONT) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_CONTINUE, label, true); }
            if (param_now == (int)OptionAiTurnLabel.TURN) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_TURN, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_DAMAGE_BONUS == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_DAMAGE_BONUS;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_DOF == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_DOF;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_MESSAGE == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_MESSAGE;

            m_GroupSelect.alpha = 1f;
            // ONE and ALL each map to their own message text.
            if (param_now == (int)OptionMessageLabel.ONE) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_MESSAGE_ONE, label, true); }
            if (param_now == (int)OptionMessageLabel.ALL) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_MESSAGE_ALL, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_SMAA == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_SMAA;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }

        else if (OptionLabel.OPTION_COMMAND == index)
        {
            id = SystemTextLabel.TXT_CHILD_OPTION_COMMAND;

            m_GroupSelect.alpha = 1f;
            if (param_now == (int)OptionSwitchLabel.ON) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_ON, label, true); }
            if (param_now == (int)OptionSwitchLabel.OFF) { WrappingText.SetLanguageText(m_TxtSelect, SystemTextLabel.TXT_CHILD_OPTION_OFF, label, true); }

            m_ImageSelectR.enabled = true;
            m_ImageSelectL.enabled = true;
        }


        //------------------------------------------------------------

        m_GroupName.alpha = 1f;
        // The title is written after the branches so it takes their final label. Base gives base
        // text and a fully opaque icon. Gray, which only the difficulty row in Title or Battle
        // produces, gives gray text and an icon at 0.5.
        WrappingText.SetLanguageText(m_TxtName, id, label, true);
        WrappingImage.SetIcon(m_IconName, BaseIconLabel.COMMON_OPTION, true);
        RLib.SetAlpha(m_IconName, (label == SetColorLabel.COLOR_TXT_BASE ? 1f : 0.5f));
    }

    #endregion
}
