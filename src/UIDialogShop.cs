/*
 * Runs a quantity picker for buying, selling or exchanging one item, equip or rune. It is paid in
 * money, or in a per-story puzzle currency when a story type is set. Initialize reads price,
 * balance and owned count from GlobalParam, derives the allowed range m_NumMin..m_NumMax and fills
 * the fixed labels. SetParam redraws the count, total, resulting balance and range arrows whenever
 * the count changes. After StartDialog, Update steps the count with the pad until A confirms or B
 * cancels. Once GetActive is false, GetSelectNum holds the chosen count, or -1 after a cancel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIDialogShop : SingletonMonoBehaviour<UIDialogShop>
{
   eUIAnimation m_StartAnimation = eUIAnimation.SCALE_IN;
   eUIAnimation m_EndAnimation = eUIAnimation.SCALE_OUT;
   [SerializeField] CanvasGroup m_HideObject = null;
   [SerializeField] UIAnimation m_UIAnimation = null;
   [SerializeField] TextMeshProUGUI m_TextWindowLabel = null;
   [SerializeField] TextMeshProUGUI[] m_TextNumLabel = null;
   [SerializeField] Image m_IconPuzzle;
   [SerializeField] Image m_Icon;
   [SerializeField] TextMeshProUGUI m_TextName;
   [SerializeField] TextMeshProUGUI[] m_TextParam = null;
   [SerializeField] Image[] m_Arrow = null;
   [SerializeField] UIDialog_Child01[] m_Child = null;
   [SerializeField] UIDialog_Button m_Button = null;

   bool        m_Active = false;
   bool        m_Busy = false;
   /// <summary>
   /// The chosen count; Update keeps it within m_NumMin..m_NumMax, and PushBButtonWait sets it to
   /// -1 to mark a cancel.
   /// </summary>
   int         m_SelectNum = 0;
   /// <summary>
   /// Unit price in the currency picked by m_StoryType; m_Money is the balance in that same
   /// currency.
   /// </summary>
   int         m_Price = 0; 
   int         m_Money = 0;
   int         m_NumHave = 0;
   int         m_NumMin = 0; 
   int         m_NumMax = 0; 
   ItemInfo    m_ItemInfo;
   eStoryType  m_StoryType;
   bool        m_TypeSell;
   /// <summary>
   /// Called after every count change and cleared when the dialog closes, so each StartDialog has
   /// to pass it again.
   /// </summary>
   System.Action m_OnKeyAnnounceUpdate;

   protected override void OnSelfAwake()
   {
      m_Active = false;
      m_Busy = false;
      m_HideObject.alpha = 0f;
      RLib.SetSelfActive(m_HideObject.gameObject, false);
      m_UIAnimation.SetDisable();
      m_UIAnimation.SetTimeScaleEnable(false);
   }
   public int GetSelectNum() { return m_SelectNum; }
   public bool GetActive() { return m_Active; }
   public void Initialize(eStoryType story_type, ItemInfo pItemInfo, bool type_sell)
   {
      m_StoryType = story_type;
      m_ItemInfo = pItemInfo;
      m_TypeSell = type_sell;
      // NONE uses the money balance and the shop price; any other story type uses the puzzle
      // currency count and GetPuzzle as the price.
      if (m_StoryType == eStoryType.NONE) {
         m_Price = SingletonMonoBehaviour<GlobalParam>.I.GetPrice(pItemInfo, m_TypeSell);
         m_Money = SingletonMonoBehaviour<GlobalParam>.I.s.Mony;
      }
      if (m_StoryType != eStoryType.NONE) {
         m_Price = SingletonMonoBehaviour<GlobalParam>.I.GetPuzzle(pItemInfo, m_TypeSell);
         m_Money = SingletonMonoBehaviour<GlobalParam>.I.GetHavePuzzle();
      }
      m_NumHave = SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(pItemInfo);
      m_NumMin = 1;
      // Max create.
      if (m_TypeSell == true) {
         // When selling, the cap is the owned count (for an equip, GetSubEquipHave's count),
         // further limited by what still fits under the currency cap. For example, price 100 with
         // room for 250 more gives max_money 2, so owning 5 still yields m_NumMax 2.
         m_NumMax = m_NumHave;
         if (pItemInfo.equip != EquipLabel.NONE) {
            m_NumMax = pItemInfo.GetSubEquipHave();
         }
         int max_money = m_NumMax;
         if (m_StoryType == eStoryType.NONE) { max_money = (DF.MAX_MONY - SingletonMonoBehaviour<GlobalParam>.I.s.Mony) / m_Price; }
         else { max_money = (SingletonMonoBehaviour<GlobalParam>.I.GetPuzzleMax() - SingletonMonoBehaviour<GlobalParam>.I.GetHavePuzzle()) / m_Price; }
         if (m_NumMax > max_money) { m_NumMax = max_money; }
      } else {
         // When buying, the cap is the free room under GetHaveMax, further limited by what the
         // balance pays for. For example, max 99 with 90 owned gives 9, and a balance of 500 at
         // price 100 lowers it to 5.
         m_NumMax = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax(pItemInfo) - m_NumHave;
         if (m_NumMax >= m_Money / m_Price) { m_NumMax = m_Money / m_Price; }
      }

      // The count starts at 1. If m_NumMax is 0, the first clamp lowers the count to 0 and the
      // second raises it back to 1, so it stays at 1 with both arrows hidden.
      m_SelectNum = m_NumMin;
      if (m_SelectNum > m_NumMax) { m_SelectNum = m_NumMax; }
      if (m_SelectNum < m_NumMin) { m_SelectNum = m_NumMin; }

      WrappingText.SetLanguageText(m_TextWindowLabel, SystemTextLabel.TXT_DIALOG_NAME_COUNT);
      WrappingText.SetLanguageText(m_TextNumLabel[1], SystemTextLabel.TXT_DIALOG_LABEL_OWN);
      if (m_StoryType == eStoryType.NONE) {
         if (m_TypeSell == false) {
            WrappingText.SetLanguageText(m_TextNumLabel[0], SystemTextLabel.TXT_DIALOG_LABEL_BUY_NUM);
         } 
         if (m_TypeSell == true) {
            WrappingText.SetLanguageText(m_TextNumLabel[0], SystemTextLabel.TXT_DIALOG_LABEL_SELL_NUM);
         }
         WrappingText.SetLanguageText(m_TextNumLabel[2], SystemTextLabel.TXT_DIALOG_LABEL_PRICE);
         m_IconPuzzle.enabled = false;
         if (m_TypeSell == false) {
            m_Button.SetMessage(SystemTextLabel.TXT_BUTTON_BUY);
         }
         if (m_TypeSell == true) {
            m_Button.SetMessage(SystemTextLabel.TXT_BUTTON_SELL);
         }
      } else {
         // Story currencies hide the price caption, show the currency icon chosen by story type
         // and use the change button text; for NONE the puzzle icon is disabled instead.
         WrappingText.SetLanguageText(m_TextNumLabel[0], SystemTextLabel.TXT_DIALOG_LABEL_RERA_NUM);
         m_TextNumLabel[2].enabled = false;
         if (m_StoryType == eStoryType.DS) {
            WrappingImage.SetIcon(m_IconPuzzle, BaseIconLabel.COMMON_GOLD_BONE);
         }
         if (m_StoryType == eStoryType.CS) {
            WrappingImage.SetIcon(m_IconPuzzle, BaseIconLabel.COMMON_GOLD_FISH);
         }
         m_Button.SetMessage(SystemTextLabel.TXT_BUTTON_CHANGE);
      }

      // The three kinds are checked independently; if more than one label is set, the icon and
      // name of the later one win.
      if (m_ItemInfo.item != ItemLabel.NONE) {
         Item l = ExcelDBController.GetData(m_ItemInfo.item);
         WrappingImage.SetIcon(m_Icon, l.IconName);
         WrappingText.SetLanguageText(m_TextName, l.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_ItemInfo));
      }
      if (m_ItemInfo.equip != EquipLabel.NONE) {
         Equip l = ExcelDBController.GetData(m_ItemInfo.equip);
         WrappingImage.SetIcon(m_Icon, l.IconName[0]);
         WrappingText.SetLanguageText(m_TextName, l.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_ItemInfo));
      }
      if (m_ItemInfo.rune != RuneLabel.NONE) {
         Rune l = ExcelDBController.GetData(m_ItemInfo.rune);
         WrappingImage.SetIcon(m_Icon, l.IconName);
         WrappingText.SetLanguageText(m_TextName, l.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_ItemInfo));
      }

      if (m_StoryType == eStoryType.NONE) {
         // Money prices get thousands separators plus the money suffix; puzzle prices are drawn as
         // a plain number.
         WrappingText.SetTextEx(m_TextParam[2], m_Price.ToString("N0") + DF.LIST_MONEY_G);
      }
      if (m_StoryType != eStoryType.NONE) {
         WrappingText.SetNum(m_TextParam[2], m_Price);
      }
      WrappingText.SetNum(m_TextParam[1], m_NumHave);
      SetParam();
   }
   void SetParam()
   {
      WrappingText.SetNum(m_TextParam[0], m_SelectNum);
      if (m_StoryType == eStoryType.NONE) {
         // m_Child[0] shows the total and m_Child[1] the balance after the trade, which is lower
         // when buying and higher when selling. With price 100, count 3 and balance 500 this gives
         // 300, then 200 when buying or 800 when selling.
         m_Child[0].SetParamMoney(SystemTextLabel.TXT_DIALOG_LABEL_TOTAL, m_Price * m_SelectNum);
         if (m_TypeSell == false) {
            m_Child[1].SetParamMoney(SystemTextLabel.TXT_DIALOG_LABEL_MONEY, m_Money - (m_Price * m_SelectNum));
         } 
         if (m_TypeSell == true) {
            m_Child[1].SetParamMoney(SystemTextLabel.TXT_DIALOG_LABEL_MONEY, m_Money + (m_Price * m_SelectNum));
         }
      }
      if (m_StoryType == eStoryType.DS) {
         m_Child[0].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_TOTAL, m_Price * m_SelectNum);
         if (m_TypeSell == false) {
            m_Child[1].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_RERA_DOG, m_Money - (m_Price * m_SelectNum));
         } 
         if (m_TypeSell == true) {
            m_Child[1].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_RERA_DOG, m_Money + (m_Price * m_SelectNum));
         }
      }
      if (m_StoryType == eStoryType.CS) {
         m_Child[0].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_TOTAL, m_Price * m_SelectNum);
         if (m_TypeSell == false) {
            m_Child[1].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_RERA_CAT, m_Money - (m_Price * m_SelectNum));
         } 
         if (m_TypeSell == true) {
            m_Child[1].SetParam(SystemTextLabel.TXT_DIALOG_LABEL_RERA_CAT, m_Money + (m_Price * m_SelectNum));
         }
      }
      // The left arrow shows when the count can go lower and the right arrow when it can go
      // higher; NumKeyEnable reports whether either one is shown.
      m_Arrow[0].enabled = (m_SelectNum > m_NumMin) ? true : false;
      m_Arrow[1].enabled = (m_SelectNum < m_NumMax) ? true : false;
   }
   public void StartDialog(System.Action OnKeyAnnounceUpdate)
   {
      m_OnKeyAnnounceUpdate = OnKeyAnnounceUpdate;
      SingletonMonoBehaviour<SoundManager>.I.PlaySE(26);
      m_Active = true;
      m_Busy = true;
      StartCoroutine(StartAnimationWait());
   }
   public bool NumKeyEnable() { return (m_Arrow[0].enabled == true || m_Arrow[1].enabled == true) ? true : false; }

   void Update()
   {
      if (m_Active == false) return;
      if (m_Busy == true) return;
      // L/R step by 1 and U/D by 10, and held directions add up within one frame, so R and U
      // together give +11.
      int pre_select = m_SelectNum;
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L) == true) { pre_select -= 1; }
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R) == true) { pre_select += 1; }
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U) == true) { pre_select += 10; }
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D) == true) { pre_select -= 10; }
      // The candidate is clamped to the range. At count 8 with maximum 8, U gives 18, which clamps
      // back to 8 and returns without sound. A and B are not read in any frame where the
      // directions net a nonzero step.
      if (pre_select != m_SelectNum) {
         if (pre_select < m_NumMin) {
            pre_select = m_NumMin;
         }
         if (pre_select > m_NumMax) {
            pre_select = m_NumMax;
         }
         if (pre_select == m_SelectNum) {
            return;
         }
         SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);
         m_SelectNum = pre_select;
         SetParam();
         // Listeners see the new count because m_SelectNum and the labels are updated first.
         m_OnKeyAnnounceUpdate?.Invoke();
         return;
      }
      // ButtonA
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A) == true) {
         SingletonMonoBehaviour<SoundManager>.I.PlaySE(34);
         StartCoroutine(PushAButtonWait());
         return;
      }
      // ButtonB
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B) == true) {
         SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CANCEL);
         StartCoroutine(PushBButtonWait());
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
      m_OnKeyAnnounceUpdate = null;
      m_Busy = false;
      m_Active = false;
   }
   IEnumerator PushBButtonWait()
   {
      yield return null;
      m_Busy = true;
      // Set before the closing animation, so GetSelectNum already reads -1 while the panel scales
      // out.
      m_SelectNum = -1;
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
      m_OnKeyAnnounceUpdate = null;
      m_Busy = false;
      m_Active = false;
   }
}
