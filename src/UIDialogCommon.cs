/*
 * Shows a modal message box with either one button or a left/right pair, reads pad input while
 * open, and records which button closed it. The caller calls Initialize, then AddText once per
 * message line, then one SetButtonText overload, then StartDialog. GetActive stays true until the
 * closing animation finishes, and after that GetSelectPos holds the result. StartAnimationWait and
 * the two Push coroutines share m_Busy, which shuts Update off while the panel scales in or out.
 * The button canvases' alpha values double as the record of which layout SetButtonText chose.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIDialogCommon : SingletonMonoBehaviour<UIDialogCommon>
{
   /// <summary>
   /// GetSelectPos values: YES is the left/confirm button, NO the right/cancel button.
   /// </summary>
   public enum eSelect { YES, NO }

   /// <summary>
   /// Opening plays m_StartAnimation only when it is not already the current type, and closing
   /// plays m_EndAnimation only when the current type is m_StartAnimation.
   /// </summary>
   eUIAnimation m_StartAnimation = eUIAnimation.SCALE_IN;
   eUIAnimation m_EndAnimation = eUIAnimation.SCALE_OUT;
   [SerializeField] CanvasGroup m_HideObject = null;
   [SerializeField] UIAnimation m_UIAnimation = null;
   [SerializeField] Image m_ImageBG = null;
   [SerializeField] TextMeshProUGUI m_TextLabel = null;
   [SerializeField] TextMeshProUGUI m_TextMain = null;
   [SerializeField] CanvasGroup m_Button1SetCanvas = null;
   [SerializeField] UIDialog_Button[] m_Button1Set = null;
   [SerializeField] CanvasGroup m_Button2SetCanvas = null;
   [SerializeField] UIDialog_Button[] m_Button2Set = null;

   bool        m_Active = false;
   /// <summary>
   /// True while an open or close animation runs; Update ignores all input then.
   /// </summary>
   bool        m_Busy = false;
   /// <summary>
   /// 0 selects the left button (m_Button2Set[1]) and 1 the right (m_Button2Set[0]); the
   /// single-button layout highlights its button only when this is 0.
   /// </summary>
   int         m_SelectPos = 0;
   /// <summary>
   /// Played on confirm unless NONE; in the two-button layout it plays only when the left button is
   /// confirmed.
   /// </summary>
   SEFileLabel m_OKSeID;
   /// <summary>
   /// Initialize resets this to null so the next AddText starts a fresh message instead of
   /// appending to the previous dialog's text.
   /// </summary>
   rLanguageText m_LanguageText;
   /// <summary>
   /// Invoked only by the B button in the two-button layout, before the closing animation starts.
   /// </summary>
   System.Action m_OnBG;

   protected override void OnSelfAwake()
   {
      // Starts hidden and inactive so that Update does nothing until StartDialog.
      m_Active = false;
      m_Busy = false;
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_UIAnimation.SetDisable();
      m_UIAnimation.SetTimeScaleEnable(false);
   }
   public int GetSelectPos() { return m_SelectPos; } 
   public bool GetActive() { return m_Active; } 
   public void Initialize(SystemTextLabel label_text, int init_pos = 0, SEFileLabel ok_se_id = SEFileLabel.NONE, bool bg_use = true, System.Action ng_callback = null)
   {
      WrappingText.SetLanguageText(m_TextLabel, label_text);
      // The starting cursor; SetButtonText reads it for the initial highlight, so Initialize has
      // to run first.
      m_SelectPos = init_pos;
      m_OKSeID = ok_se_id;
      m_LanguageText = null;
      m_ImageBG.enabled = bg_use;
      m_OnBG = ng_callback;
   }
   public void AddText(SystemTextLabel message_label)
   {
      // The first call copies both languages from the label's database entry; each later call
      // appends a newline and the next entry, so labels A then B give "A\nB" in each language.
      if (m_LanguageText == null) {
         m_LanguageText = new rLanguageText("");
         m_LanguageText.ja = ExcelDBController.GetData(message_label).text.ja;
         m_LanguageText.en = ExcelDBController.GetData(message_label).text.en;
      }
      else {
         m_LanguageText.ja += "\n" + ExcelDBController.GetData(message_label).text.ja;
         m_LanguageText.en += "\n" + ExcelDBController.GetData(message_label).text.en;
      }
   }
   public void SetButtonText(SystemTextLabel button_text)
   {
      // Alpha 1 on one canvas and 0 on the other selects the layout; Update, UpdateButtonAnimation
      // and StartAnimationWait branch on alpha != 0 rather than on a separate flag.
      m_Button1SetCanvas.alpha = 1f;
      m_Button2SetCanvas.alpha = 0f;
      m_Button1Set[0].SetMessage(button_text, m_SelectPos == 0 ? true : false);
   }
   public void SetButtonText(SystemTextLabel button_l_text, SystemTextLabel button_r_text)
   {
      m_Button1SetCanvas.alpha = 0f;
      m_Button2SetCanvas.alpha = 1f;
      // Element 1 is the left button, highlighted for position 0; element 0 is the right button,
      // highlighted for position 1.
      m_Button2Set[1].SetMessage(button_l_text, m_SelectPos == 0 ? true : false);
      m_Button2Set[0].SetMessage(button_r_text, m_SelectPos == 1 ? true : false);
   }
   public void StartDialog()
   {
      SingletonMonoBehaviour<SoundManager>.I.PlaySE(26);
      // Text gathered by AddText reaches the label only here, so AddText calls made after
      // StartDialog are not shown.
      WrappingText.SetLanguageText(m_TextMain, m_LanguageText);
      m_Active = true;
      m_Busy = true;
      StartCoroutine(StartAnimationWait());
   }

   void Update()
   {
      if (m_Active == false) return;
      if (m_Busy == true) return;
      // Button1.
      if (m_Button1SetCanvas.alpha != 0f) {
         // With one button, A and B both confirm through PushAButtonWait, which leaves m_SelectPos
         // unchanged and does not call m_OnBG.
         if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A)== true||
             SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B) == true) {
            if (m_OKSeID != SEFileLabel.NONE) {
               SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)m_OKSeID);
            }
            StartCoroutine(PushAButtonWait());
            return;
         }
      }
      // Button2.
      if (m_Button2SetCanvas.alpha != 0f) {
         if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.L) == true||
             SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.R) == true) {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
            // L and R both just flip the cursor: 0 becomes 1 and 1 becomes 0.
            m_SelectPos = 1 - m_SelectPos;
            UpdateButtonAnimation();
            return;
         }
         // A closes with the current position as the result; the sound follows it, the confirm
         // sound for 0 and the cancel sound for 1.
         if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) == true) {
            if (m_SelectPos == 0 && m_OKSeID != SEFileLabel.NONE) {
               SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)m_OKSeID);
            }
            if (m_SelectPos == 1) {
               SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
            }
            StartCoroutine(PushAButtonWait());
            return;
         }
         // B always counts as the right button: PushBButtonWait forces m_SelectPos to 1 and calls
         // m_OnBG.
         if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B) == true) {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
            StartCoroutine(PushBButtonWait());
            return;
         }
      }
   }
   void UpdateButtonAnimation()
   {
      // Only the buttons of the visible layout get their highlight refreshed.
      if (m_Button1SetCanvas.alpha != 0f) {
         m_Button1Set[0].SetSelect(m_SelectPos == 0 ? true : false);
      }
      if (m_Button2SetCanvas.alpha != 0f) {
         m_Button2Set[1].SetSelect(m_SelectPos == 0 ? true : false);
         m_Button2Set[0].SetSelect(m_SelectPos == 1 ? true : false);
      }
   }
   IEnumerator StartAnimationWait()
   {
      m_Busy = true;
      RLib.SetSelfActive(m_HideObject.gameObject, true);
      m_HideObject.alpha = 1f;
      if (m_Button1SetCanvas.alpha != 0f) {
         m_Button1Set[0].StartAnimation(true);
      }
      if (m_Button2SetCanvas.alpha != 0f) {
         m_Button2Set[0].StartAnimation(true);
         m_Button2Set[1].StartAnimation(true);
      }
      UpdateButtonAnimation();
      if (m_UIAnimation.GetAnimationType() != m_StartAnimation) {
         m_UIAnimation.StartAnimation(m_StartAnimation, 1f, 1f, 1f);
      }
      // One frame passes before IsAnimation is polled, and m_Busy stays true until it reports
      // false.
      yield return null;
      while (m_UIAnimation.IsAnimation() == true) {
         yield return null;
      }
      m_Busy = false;
   }
   IEnumerator PushAButtonWait()
   {
      // The first yield puts off closing until the frame after the press.
      yield return null;
      m_Busy = true;
      if (m_UIAnimation.GetAnimationType() == m_StartAnimation) {
         m_UIAnimation.StartAnimation(m_EndAnimation, 1f, 1f, 1f);
      }
      yield return null;
      while (m_UIAnimation.IsAnimation() == true) {
         yield return null;
      }
      // Both buttons of the two-button set end their animation here, whichever layout was shown.
      m_Button2Set[0].EndAnimation(true);
      m_Button2Set[1].EndAnimation(true);
      m_UIAnimation.SetDisable();
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_Busy = false;
      // m_Active clears last, after the panel is hidden, so a caller polling GetActive sees false
      // only once the dialog is fully closed.
      m_Active = false;
   }
   IEnumerator PushBButtonWait()
   {
      yield return null;
      m_Busy = true;
      // Forces the result to the right position before the callback runs, so m_OnBG and later
      // GetSelectPos calls both see 1.
      m_SelectPos = 1;
      m_OnBG?.Invoke();
      if (m_UIAnimation.GetAnimationType() == m_StartAnimation) {
         m_UIAnimation.StartAnimation(m_EndAnimation, 1f, 1f, 1f);
      }
      yield return null;
      while (m_UIAnimation.IsAnimation() == true) {
         yield return null;
      }
      m_Button2Set[0].EndAnimation(true);
      m_Button2Set[1].EndAnimation(true);
      m_UIAnimation.SetDisable();
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_Busy = false;
      m_Active = false;
   }
}
