/*
 * Runs a singleton two-choice confirmation dialog with a title, a message built from text labels,
 * two money rows and two buttons. A caller sets it up with Initialize, then AddText, SetButtonText
 * and SetChildParam, and opens it with StartDialog. Update then reads pad input while m_Active is
 * set and m_Busy is clear. Confirm or cancel starts a coroutine that plays the closing animation,
 * hides the dialog and clears m_Active, so a caller can poll GetActive and then read the choice
 * from GetSelectPos. m_Busy blocks input while an opening or closing coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class UIDialogTraining : SingletonMonoBehaviour<UIDialogTraining>
{
    [SerializeField]
    private CanvasGroup m_HideObject;
    [SerializeField]
    private UIAnimation m_UIAnimation;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextMain;
    [SerializeField]
    private UIDialog_Child01[] m_Child;
    [SerializeField]
    private UIDialog_Button[] m_Button2Set;

    /// <summary>
    /// True from StartDialog until a closing coroutine finishes; Update ignores all input while it
    /// is false.
    /// </summary>
    private bool m_Active;
    /// <summary>
    /// Set while the open or close sequence runs, so Update takes no input until the open animation
    /// has ended.
    /// </summary>
    private bool m_Busy;
    /// <summary>
    /// Chosen button: 0 is the one drawn by m_Button2Set[1], 1 the one drawn by m_Button2Set[0]; a
    /// B press leaves it at 1.
    /// </summary>
    private int m_SelectPos;

    /// <summary>
    /// Sound for confirming on position 0; NONE plays nothing.
    /// </summary>
    private SEFileLabel m_OKSeID;

    /// <summary>
    /// Message built by AddText; Initialize clears it to null so the next AddText starts a new
    /// message.
    /// </summary>
    private rLanguageText m_LanguageText;

    // ===========================
    // Public functions
    // ===========================

    protected override void OnSelfAwake()
    {
        // Initialize object
        m_Active = false;
        m_Busy = false;
        // The dialog starts with zero alpha and an inactive GameObject, and only
        // StartAnimationWait shows it.
        m_HideObject.alpha = 0;
        RLib.SetSelfActive(m_HideObject.gameObject, false);
        m_UIAnimation.SetDisable();
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    public int GetSelectPos()
    {
        return this.m_SelectPos;
    }

    public bool GetActive()
    {
        return this.m_Active;
    }

    //---------------------------
    public void Initialize(SystemTextLabel label_text, int init_pos = 0, SEFileLabel ok_se_id = SEFileLabel.NONE)
    {
        // Call this before AddText and SetButtonText: it resets the message and sets m_SelectPos,
        // which SetButtonText reads to mark the selected button.
        WrappingText.SetLanguageText(m_TextLabel, label_text, true);
        m_SelectPos = init_pos;
        this.m_OKSeID = ok_se_id;
        m_LanguageText = null;
    }

    public void AddText(SystemTextLabel message_label)
    {
        // The first call creates the text from the label's ja and en strings, and later calls
        // append each language after a newline, so two calls give "first\nsecond".
        if (m_LanguageText == null)
        {
            m_LanguageText = new rLanguageText("");
            m_LanguageText.ja = ExcelDBController.GetData(message_label).text.ja;
            m_LanguageText.en = ExcelDBController.GetData(message_label).text.en;
            return;
        }

        m_LanguageText.ja += "\n" + ExcelDBController.GetData(message_label).text.ja;
        m_LanguageText.en += "\n" + ExcelDBController.GetData(message_label).text.en;
    }

    public void SetButtonText(SystemTextLabel button_l_text, SystemTextLabel button_r_text)
    {
        // The left text goes to m_Button2Set[1] and is highlighted for position 0; the right text
        // goes to m_Button2Set[0] and is highlighted for position 1.
        this.m_Button2Set[1].SetMessage(button_l_text, m_SelectPos == 0);
        this.m_Button2Set[0].SetMessage(button_r_text, m_SelectPos == 1);
    }

    public void SetChildParam(SystemTextLabel label, int use_money, int have_money)
    {
        // Row 0 shows the cost and row 1 the balance left after paying, both formatted with "N0"
        // and followed by DF.LIST_MONEY_G. For example, have 1500 and use 1000 gives "1,000" and
        // "500" under comma grouping, and a use above have gives a negative balance.
        m_Child[0].SetParam(label, use_money.ToString("N0") + DF.LIST_MONEY_G);
        m_Child[1].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_MONEY, (have_money - use_money).ToString("N0") + DF.LIST_MONEY_G);
    }

    //--------------------------------------------------------------------    
    // Session control
    //--------------------------------------------------------------------    

    // 演出開始
    public void StartDialog()
    {
        SoundManager.I.PlaySE(26);

        // Shows whatever AddText built since the last Initialize.
        WrappingText.SetLanguageText(m_TextMain, m_LanguageText, true);

        m_Active = true;
        m_Busy = true;
        // Input stays blocked until StartAnimationWait sees the open animation end.
        StartCoroutine(StartAnimationWait());
    }

    void Update()
    {
        // Nothing runs while the dialog is closed or while an animation coroutine holds m_Busy.
        if (false == m_Active)
        {
            return;
        }

        if (m_Busy)
        {
            return;
        }

        // ボタンを左右に動かす
        if (GameSystem.I.GetPad_Trigger(rPad.L)
        || GameSystem.I.GetPad_Trigger(rPad.R))
        {
            // カーソル移動
            SoundManager.I.PlaySE((int)DF.SE_UI_CSL);
            // Left and right both flip the choice between 0 and 1 and then redraw the highlight.
            m_SelectPos = 1 - m_SelectPos;
            UpdateButtonAnimation();
            return;
        }

        // 決定
        if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
        {
            // The confirm sound depends on the choice: position 0 plays the sound from Initialize
            // if one is set, and position 1 plays the cancel sound. m_SelectPos is kept as the
            // result.
            if (m_SelectPos == 0 && m_OKSeID != SEFileLabel.NONE)
            {
                SoundManager.I.PlaySE((int)m_OKSeID);
            }

            if (m_SelectPos == 1)
            {
                SoundManager.I.PlaySE((int)DF.SE_CANCEL);
            }

            StartCoroutine(PushAButtonWait());
            return;
        }

        // キャンセル
        if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
        {
            // B plays the cancel sound, and PushBButtonWait forces the result to 1.
            SoundManager.I.PlaySE((int)DF.SE_CANCEL);
            StartCoroutine(PushBButtonWait());
            return;
        }
    }
    
    /// <summary>
    /// Position 0 highlights m_Button2Set[1] and position 1 highlights m_Button2Set[0], matching
    /// SetButtonText.
    /// </summary>
    private void UpdateButtonAnimation()
    {
        this.m_Button2Set[1].SetSelect(m_SelectPos == 0);
        this.m_Button2Set[0].SetSelect(m_SelectPos == 1);
    }

    //--------------------------------------------------------------------    
    // コルーチン
    //--------------------------------------------------------------------    

    // UIの開始演出待ち
    private eUIAnimation m_StartAnimation = eUIAnimation.SCALE_IN;
    private IEnumerator StartAnimationWait()
    {
        // Shows the dialog, snaps both buttons to their shown state with skip on, then highlights
        // the current choice.
        m_Busy = true;
        RLib.SetSelfActive(m_HideObject.gameObject, true);
        m_HideObject.alpha = 1;
        m_Button2Set[0].StartAnimation(true);
        m_Button2Set[1].StartAnimation(true);
        UpdateButtonAnimation();

        // UIの開始演出を走らせる
        // To run the start-up UI production
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            // Not restarted if scale-in is already the current animation type.
            m_UIAnimation.StartAnimation(m_StartAnimation);
        }

        // 1フレーム追加で待つ
        // If you waiting in addition one frame
        yield return null;

        // 待つ
        // To wait
        while (m_UIAnimation.IsAnimation())
        {
            yield return null;
        }

        // タッチ動作を戻した
        m_Busy = false;
    }

    // Aボタンを押した演出
    private eUIAnimation m_EndAnimation = eUIAnimation.SCALE_OUT;
    private IEnumerator PushAButtonWait()
    {
        // Waits one frame before taking m_Busy, so the close sequence begins on the frame after
        // the A press.
        yield return null;

        m_Busy = true;

        // UIの終了演出を走らせる
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            // The close animation starts only if the open animation was the last one started.
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }

        // 1フレーム追加で待つ
        // If you waiting in addition one frame
        yield return null;

        // 待つ
        // To wait
        while (m_UIAnimation.IsAnimation())
        {
            yield return null;
        }

        // Once the animation ends, the buttons snap out and the dialog is hidden. Clearing
        // m_Active then tells pollers the dialog has closed with m_SelectPos as the answer.
        m_Button2Set[0].EndAnimation(true);
        m_Button2Set[1].EndAnimation(true);
        m_UIAnimation.SetDisable();
        m_HideObject.alpha = 0;
        RLib.SetSelfActive(m_HideObject.gameObject, false);
        m_Busy = false;
        m_Active = false;
    }

    // Bボタンを押した演出
    private IEnumerator PushBButtonWait()
    {
        yield return null;

        m_Busy = true;
        // Cancel reports position 1 whatever button was highlighted.
        m_SelectPos = 1;

        // UIの終了演出を走らせる
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }

        // 1フレーム追加で待つ
        // If you waiting in addition one frame
        yield return null;

        // 待つ
        // To wait
        while (m_UIAnimation.IsAnimation())
        {
            yield return null;
        }

        // Same teardown as PushAButtonWait, with m_Active cleared last.
        m_Button2Set[0].EndAnimation(true);
        m_Button2Set[1].EndAnimation(true);
        m_UIAnimation.SetDisable();
        m_HideObject.alpha = 0;
        RLib.SetSelfActive(m_HideObject.gameObject, false);
        m_Busy = false;
        m_Active = false;
    }
}
