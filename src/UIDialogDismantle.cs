/*
 * Shows a one-button notice that lists runes, one per m_Child row, each with the player's owned
 * count, and closes on the A button. The caller calls Initialize, then SetParam for each row, then
 * StartDialog. GetActive turns false once the closing animation ends, and m_Busy blocks input
 * while the panel scales in or out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIDialogDismantle : SingletonMonoBehaviour<UIDialogDismantle>
{
   eUIAnimation m_StartAnimation = eUIAnimation.SCALE_IN;
   eUIAnimation m_EndAnimation = eUIAnimation.SCALE_OUT;
   [SerializeField] CanvasGroup m_HideObject = null;
   [SerializeField] UIAnimation m_UIAnimation = null;
   [SerializeField] Image m_ImageBG = null;
   [SerializeField] TextMeshProUGUI m_TextWindowLabel = null;
   [SerializeField] TextMeshProUGUI m_TextNumLabel = null;
   [SerializeField] UIDialog_DismantleChild[] m_Child = null;
   [SerializeField] UIDialog_Button m_Button = null;

   bool        m_Active = false;
   bool        m_Busy = false;
   System.Action m_OnBG;

   protected override void OnSelfAwake()
   {
      m_Active = false;
      m_Busy = false;
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_UIAnimation.SetDisable();
      m_UIAnimation.SetTimeScaleEnable(false);
   }
   public bool GetActive() { return m_Active; } 
   public void Initialize(SystemTextLabel window_label, SystemTextLabel num_label, SystemTextLabel button_label, bool bg_use = true, System.Action ng_callback = null)
   {
      WrappingText.SetLanguageText(m_TextWindowLabel, window_label);
      WrappingText.SetLanguageText(m_TextNumLabel, num_label);
      m_Button.SetMessage(button_label);
      // All rows start hidden; SetParam then fills individual rows by index.
      for (int i = 0; i < m_Child.Length; i++) {
         m_Child[i].SetActive(false);
      }
      m_ImageBG.enabled = bg_use;
      m_OnBG = ng_callback;
   }
   public void SetParam(int pos, RuneLabel rune_label)
   {
      // pos indexes m_Child directly, so it must lie between 0 and m_Child.Length - 1; the owned
      // count is read from GlobalParam at the moment of this call.
      m_Child[pos].SetParam(rune_label, SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(rune_label));
   }
   public void StartDialog()
   {
      SingletonMonoBehaviour<SoundManager>.I.PlaySE(26);
      m_Active = true;
      m_Busy = true;
      StartCoroutine(StartAnimationWait());
   }

   void Update()
   {
      if (m_Active == false) return;
      if (m_Busy == true) return;
      // ButtonA
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) == true) {
         SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_OK);
         StartCoroutine(PushAButtonWait());
         return;
      }
   }
   IEnumerator StartAnimationWait()
   {
      m_Busy = true;
      RLib.SetSelfActive(m_HideObject.gameObject, true);
      m_HideObject.alpha = 1f;
      m_Button.StartAnimation(true);
      if (m_UIAnimation.GetAnimationType() != m_StartAnimation) {
         m_UIAnimation.StartAnimation(m_StartAnimation, 1f, 1f, 1f);
      }
      yield return null;
      while (m_UIAnimation.IsAnimation() == true) {
         yield return null;
      }
      m_Busy = false;
   }
   IEnumerator PushAButtonWait()
   {
      yield return null;
      m_Busy = true;
      // The callback runs at the start of closing, before the scale-out animation, not after the
      // panel is hidden.
      m_OnBG?.Invoke();
      if (m_UIAnimation.GetAnimationType() == m_StartAnimation) {
         m_UIAnimation.StartAnimation(m_EndAnimation, 1f, 1f, 1f);
      }
      yield return null;
      while (m_UIAnimation.IsAnimation() == true) {
         yield return null;
      }
      m_Button.EndAnimation(true);
      m_UIAnimation.SetDisable();
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_Busy = false;
      // GetActive turns false only after the panel has been hidden.
      m_Active = false;
   }
}
