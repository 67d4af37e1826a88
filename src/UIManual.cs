/*
 * Drives the manual screen in two phases: a list of manual entries split into four category tabs,
 * and one opened page. Initialize sets up the tabs, the scroll list and the scene name, then fills
 * the list with tab 0 through CreateList, which filters the database. The owner calls UpdateFunc
 * each frame. In LIST it moves the cursor, pages the list, cycles tabs, opens a page via SetPage
 * or closes the screen; in PAGE it scrolls text, steps between entries, cycles images or returns
 * to the list. m_Phase, m_SelectCategory and the scroll fields are shared with SetKeyAnnounce,
 * which the owner reruns through OnKeyAnnounceUpdate after each change.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 取説
/// </summary>
public class UIManual : MonoBehaviour
{
  /// <summary>
  /// Chooses which input block UpdateFunc runs and which key hints SetKeyAnnounce adds; only LIST
  /// and PAGE are handled by either method.
  /// </summary>
  private enum ePhase
  {
    NONE,

    LIST,
    PAGE,
    END,

  }

  [SerializeField]
  lorriMex.UIAnimation m_UIAnimation;

  // ページ側のアニメーション
  [SerializeField]
  lorriMex.UIAnimation m_PageParentAnimation;


  [SerializeField]
  UnityEngine.UI.Image m_ImageBG;


  [SerializeField]
  UISceneName_Short m_UISceneName;


  [SerializeField]
  UIScrollOptionList m_UIScrollList;

  /// <summary>
  /// Manual labels of the selected tab in database order; row i of the scroll list maps to entry i,
  /// because OnListUpdate and SetPage both index this list by list position.
  /// </summary>
  List<ManualLabel> m_ManualList = new List<ManualLabel>(32);

  [SerializeField]
  UICategory m_UICategory;

  [SerializeField]
  UIManualPage m_UIManualPage;

  ePhase m_Phase;

  /// <summary>開始アニメーションタイプ</summary>
  eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;

  /// <summary>終了アニメーションタイプ</summary>
  eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

  /// <summary>
  /// Tab index 0 to 3; the database Category field is one-based, so entries with Category 1 fall
  /// under tab 0.
  /// </summary>
  int m_SelectCategory;

  /// <summary>
  /// Current text offset on an open page, kept between 0 and m_ScrollMax by UpdateFunc and reset to
  /// 0 by SetPage.
  /// </summary>
  float m_ScrollPos;

  /// <summary>
  /// How far the page text can scroll; 0 means the text fits, which skips scroll input and hides
  /// the up/down hint.
  /// </summary>
  float m_ScrollMax;

  void Awake()
  {
    m_UIAnimation.SetTimeScaleEnable(false);
    m_PageParentAnimation.SetTimeScaleEnable(false);
  }

  /// <summary>
  /// 非表示にする
  /// </summary>
  public void SetDisable()
  {
    m_UIAnimation.SetDisable();
    m_PageParentAnimation.SetDisable();

    m_UISceneName.SetDisable();
    m_UIScrollList.SetDisable();

    m_UICategory.SetDisable();

    // 背景も非表示に
    m_ImageBG.enabled = false;
  }

  /// <summary>
  /// アニメーション開始
  /// </summary>
  public void StartAnimation()
  {
    // No restart when the fade-in is already the current animation type, so repeated calls leave a
    // running fade-in alone.
    if (m_UIAnimation.GetAnimationType() != m_StartAnimation )
    {
      m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
    }
  }

  /// <summary>
  /// アニメーション終了
  /// </summary>
  public void EndAnimation()
  {
    // Fades out only if the fade-in was the last animation started, so a second call does nothing.
    // SetDisable is registered as the callback, so the list, tabs, scene name and background are
    // hidden through it.
    if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
    {
      m_UIAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);
      m_UIAnimation.SetCallback(SetDisable);


      m_UICategory.EndAnimation();
      m_UISceneName.EndAnimation();


    }
  }

  /// <summary>ページアニメーション開始</summary>
  public void StartPageAnimation()
  {
    if (m_PageParentAnimation.GetAnimationType() != m_StartAnimation)
    {
      m_PageParentAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
    }
  }

  /// <summary>ページアニメーション終了</summary>
  public void EndPageAnimation()
  {
    if (m_PageParentAnimation.GetAnimationType() == m_StartAnimation)
    {
      m_PageParentAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);
    }
  }

  /// <summary>
  /// アニメーション中か.
  /// </summary>
  public bool IsAnimation()
  {
    return m_UIAnimation.IsAnimation();
  }


  /// <summary>
  /// 初期化
  /// </summary>
  public void Initialize(bool use_bg)
  {
    // Must run before UpdateFunc: it sets the phase to LIST, and the final SetCategory(0) fills
    // m_ManualList, which OnListUpdate reads. The tabs are added in the order battle, world map,
    // other, advice, which is the index order that SetKeyAnnounce and CreateList use.
    m_Phase = ePhase.LIST;
    m_UICategory.Initialize(4);
    m_UICategory.SetButtonText(SystemTextLabel.TXT_TAB_BATTLE    , false);
    m_UICategory.SetButtonText(SystemTextLabel.TXT_TAB_WORLDMAP  , false);
    m_UICategory.SetButtonText(SystemTextLabel.TXT_TAB_OTHER     , false);
    m_UICategory.SetButtonText(SystemTextLabel.TXT_TAB_ADVICE    , false);

    m_UICategory.StartAnimation();

    // 背景表示ON,OFF
    m_ImageBG.enabled = use_bg;


    // リストの作成
    m_UIScrollList.Setup(0, OnListUpdate, true);
    m_UIScrollList.SetAnimation(eUIAnimation.ALPHA_IN, eUIAnimation.ALPHA_OUT);
    m_UISceneName.Initialize(SystemTextLabel.TXT_SCENE_MANUAL);
    m_UIScrollList.StartAnimation(false);
    m_UISceneName.StartAnimation();

    // The list was set up with 0 rows; the cursor and scroll are reset to the top before
    // SetCategory below supplies the real row count.
    m_UIScrollList.SetSelectPos(0);
    m_UIScrollList.SetScrollPosition(0.0f, true);

    SetCategory(0);
  }


  /// <summary>
  /// リスト作成
  /// </summary>
  private void CreateList()
  {
    // Rebuilt from scratch on every tab change. Each ManualLabel from NONE up to Num is looked up
    // and kept when its Category minus one equals the tab; e.g. tab 2 keeps entries with Category
    // 3.
    m_ManualList.Clear();
    for (var i = ManualLabel.NONE; i < ManualLabel.Num; i++)
    {
      Manual data = ExcelDBController.GetData(i);
      if (data.Category - 1 == m_SelectCategory)
      {
        m_ManualList.AddEx(i);
      }
    }
    // Hands the new entry count to the scroll list so that its rows match m_ManualList.
    m_UIScrollList.SetListMaxToInitPos(m_ManualList.Count, true);
  }

  /// <summary>
  /// カテゴリー変更
  /// </summary>
  private void SetCategory(int categoty)
  {
    m_SelectCategory = categoty;
    m_UICategory.SetButtonActive(m_SelectCategory);
    CreateList();
  }

  /// <summary>
  /// リストの更新
  /// </summary>
  private void OnListUpdate(int _index, int _selectPos, Component _item)
  {
    // Called by the scroll list for each row it draws. _index is the entry's position in
    // m_ManualList, and the row is drawn as selected when it equals _selectPos. The cast result is
    // used without a null check, so every row must carry UIScrollOptionList_Child.
    var item = _item as UIScrollOptionList_Child;
    var select = _selectPos == _index;
    ManualLabel manual = m_ManualList[_index];
    item.OnListUpdate(manual, select);
  }


  /// <summary>
  /// キーアナウンス設定
  /// </summary>
  public void SetKeyAnnounce(bool game_mode_enable)
  {
    // リスト
    if( m_Phase == ePhase.LIST) 
    { 
      // In the list, A opens and B leaves. The message matches the tab: 0 battle, 1 world map, 2
      // other, 3 advice.
      SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
      SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
      if (m_SelectCategory == 0)
      {
        SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_BATTLE);
      }
      if (m_SelectCategory == 1)
      {
        SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_WORLDMAP);
      }
      if (m_SelectCategory == 2)
      {
        SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_OTHER);
      }
      if (m_SelectCategory == 3)
      {
        SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_ADVICE);
      }
      SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
    }

    // ページ
    if (m_Phase == ePhase.PAGE)
    {
      // On a page the scroll hint is active only when the text overflows (m_ScrollMax above 0),
      // and the image hint only with two or more images.
      SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
      SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.K2_UPDOWN     , KeyTextLabel.KEY_SCROLL  , (m_ScrollMax > 0.0f));
      SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.K2_LEFTRIGHT  , KeyTextLabel.KEY_MANUAL  , (m_UIManualPage.GetSelectImageMax() > 1));
      SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
    }

  }

  /// <summary>
  /// 更新
  /// </summary>
  public void UpdateFunc(System.Action OnKeyAnnounceUpdate, System.Action OnEnd)
  {
    // リスト
    if (m_Phase == ePhase.LIST)
    { 
      // While the scroll list reports it cannot update, input is ignored.
      if (m_UIScrollList.GetUpdateEnable() == false)
      {
        return;
      }

      // 言語切り替え
      if( SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange()  )
      {
        // A language switch uses up the frame, so no other input is read.
        return;
      } 

      // 選択位置を変える
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
      {
        // The branch is entered on Press but moves only on Repeat. While a direction is held,
        // frames without a repeat pulse still return here, so no other input is read in those
        // frames. If both directions repeat, down wins because it is assigned last.
        var offset = 0;
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
        {
          offset = -1;
        }
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D))
        {
          offset = +1;
        }
        if (offset != 0)
        {
          if (m_UIScrollList.AddSelectPos(offset, true))
          {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
            OnKeyAnnounceUpdate?.Invoke();
          }
        }
        return;
      }
      // ページ変更
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.L) || SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.R))
      {
        var offset = 0;
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
        {
          offset = -1;
        }
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
        {
          offset = +1;
        }

        if (offset != 0)
        {
          // Left/right jumps the cursor by pages, with 10 passed as the page size.
          if (m_UIScrollList.AddPagePos(offset, 10, true))
          {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_PAGE);
            OnKeyAnnounceUpdate?.Invoke();
          }
        }
        return;
      }
      // カテゴリー変更
      var category = m_SelectCategory;
      // L1 and R1 step the tab with wraparound: from 0, L1 gives -1, which becomes 3; from 3, R1
      // gives 4, which becomes 0. Pressing both cancels out, so nothing happens.
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1))
      {
        category -= 1;
      }

      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1))
      {
        category += 1;
      }
      if (category != m_SelectCategory)
      {
        if (category < 0)
        {
          category = 4 - 1;
        }
        if (category >= 4)
        {
          category = 0;
        }
        SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CATEGORY);
        SetCategory(category);
        OnKeyAnnounceUpdate?.Invoke();
        return;
      }
      // ページ開く
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
      {
        SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_OK);
        // The phase flips before SetPage so that the following key-hint rebuild shows page hints.
        // SetPage uses the current cursor position to pick the entry.
        m_Phase = ePhase.PAGE;

        SetPage();

        // The list and tabs fade out while the page fades in; the cursor position stays as it is,
        // so going back returns to the same row.
        m_UIScrollList.EndAnimation();
        m_UICategory.EndAnimation();

        OnKeyAnnounceUpdate?.Invoke();
        return;
      }

      // 終了
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
      {
        SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
        // EndAnimation fades and hides the screen; OnEnd tells the owner to leave the manual.
        EndAnimation();
        OnEnd?.Invoke();
        return;
      }

    }

    // ページ
    if (m_Phase == ePhase.PAGE)
    {
      // 縦スクロール
      if (m_ScrollMax > 0.0f)
      {
        // Held up/down scrolls 5 units per frame, clamped to 0..m_ScrollMax; e.g. at 2 with up
        // held, -3 clamps to 0. Holding both cancels out. A change in position returns, so while
        // scrolling the inputs below are skipped.
        var scroll_value = m_ScrollPos;
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U))
        {
          scroll_value -= 5.0f;
        }
        if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
        {
          scroll_value += 5.0f;
        }

        // 値の制限
        if (scroll_value < 0.0f)
        {
          scroll_value = 0.0f;
        }
        if (scroll_value >= m_ScrollMax)
        {
          scroll_value = m_ScrollMax;
        }
        if (scroll_value != m_ScrollPos)
        {
          m_ScrollPos = scroll_value;
          m_UIManualPage.SetScrollPosition(m_ScrollPos);
          return;
        }
      }

      // 選択切り替え
      int no_offset = 0;
      // L1/R1 step to the previous or next entry of the current tab and rebuild the page. No
      // return follows, so the image, language and back checks below still run in the same frame.
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1))
      {
        no_offset = -1;
      }

      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R1))
      {
        no_offset = +1;
      }

      if (no_offset != 0)
      {
        if (m_UIScrollList.AddSelectPos(no_offset, true))
        {
          SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);

          SetPage();

          OnKeyAnnounceUpdate?.Invoke();
        }
      }

      // 横スクロール
      int image_offset = 0;
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.L))
      {
        image_offset = -1;
      }

      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(rPad.R))
      {
        image_offset = +1;
      }

      if (image_offset != 0)
      {
        // Cycles the page images with wraparound: with 3 images, left from 0 gives 2 and right
        // from 2 gives 0. With no images the frame ends; with one image the number wraps back to
        // itself and no sound plays.
        var before_no = m_UIManualPage.GetSelectImageNo();
        var image_no = before_no + image_offset;
        int max_no = m_UIManualPage.GetSelectImageMax();
        if (max_no <= 0)
        {
          return;
        }
        if (image_no < 0)
        {
          image_no = max_no - 1;
        }
        if (image_no >= max_no)
        {
          image_no = 0;
        }
        if (before_no == image_no)
        {
          return;
        }

        SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_UI_CSL);
        m_UIManualPage.SetSelectImageNo(image_no);
        OnKeyAnnounceUpdate?.Invoke();
      }

      // 言語変更時、画面とキーアナを作り直す
      if ( SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() && m_UIManualPage != null)
      {
        // The parameterless Initialize rebuilds the same entry from its stored label in the new
        // language. The scroll returns to the top and the overflow is measured again, since the
        // text length may differ.
        m_UIManualPage.Initialize();
        m_UIManualPage.SetActive(true);

        m_ScrollPos = 0.0f;
        //とりあえず、スクロール用にとっておく
        m_ScrollMax = m_UIManualPage.GetMaxScrollSize();
        m_UIManualPage.SetScrollPosition(m_ScrollPos);

        OnKeyAnnounceUpdate?.Invoke();
        return;
      }

      // リストに戻る
      if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
      {
        SingletonMonoBehaviour<SoundManager>.I.PlaySE(DF.SE_CANCEL);
        // Fades the page out and destroys its spawned images, then brings the list and tabs back
        // in at the kept cursor row.
        EndPageAnimation();
        m_UIManualPage.Destroy();

        m_UIScrollList.StartAnimation(false);
        m_UICategory.StartAnimation();

        m_Phase = ePhase.LIST;
        OnKeyAnnounceUpdate?.Invoke();
        return;
      }
    }
  }

  /// <summary>
  /// ページセット
  /// </summary>
  private void SetPage()
  {
    // Picks the entry under the list cursor. Initialize must come before GetMaxScrollSize, because
    // that reads the text height measured during Initialize.
    var manual = m_ManualList[m_UIScrollList.GetSelectPosition()];
    m_UIManualPage.Initialize(manual);

    StartPageAnimation();

    m_ScrollMax = m_UIManualPage.GetMaxScrollSize();
    m_ScrollPos = 0;
  }
}
