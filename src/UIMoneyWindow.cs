/*
 * Shows the money amount in a window that slides in from the right and out to the right. Awake
 * hides it, and SetParam writes the amount, turning it red at DF.MAX_MONY or above. The start and
 * end methods switch animation only when the window is not already in the requested state.
 */
using lorriMex;
using TMPro;
using UnityEngine;

/// <summary>
/// マネーウィンドウ
/// </summary>
public class UIMoneyWindow : MonoBehaviour
{
  [SerializeField]
  lorriMex.UIAnimation m_UIAnimation;
  
  [SerializeField]
  TextMeshProUGUI m_TextMoney;

  eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
  eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;

  void Awake()
  {
    SetDisable();
    m_UIAnimation.SetTimeScaleEnable(false);
  }

  /// <summary>
  /// 非表示にする
  /// </summary>
  public void SetDisable()
  {
    m_UIAnimation.SetDisable();
  }


  public void SetParam(int mony)
  {

    // Below DF.MAX_MONY the base colour is used; equal or above turns red. N0 adds group
    // separators, e.g. 12345 becomes 12,345 under an English culture, before the suffix is
    // appended.
    m_TextMoney.SetColor(mony < DF.MAX_MONY ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_RED);

    m_TextMoney.SetTextEx(mony.ToString("N0") + DF.WINDOW_MONEY_G, true);
  }

  /// <summary>
  /// アニメーション開始
  /// </summary>
  public void StartAnimation()
  {
    if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
    {
      m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
    }
  }

  /// <summary>
  /// アニメーション終了
  /// </summary>
  public void EndAnimation()
  {
    if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
    {
      m_UIAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);
    }
  }
}
