/*
 * Builds and shows one manual entry. Initialize(label) reads the entry from the database, sets the
 * title and key icons, picks one of up to two layout types, rewrites key tokens in the body text,
 * measures it to size the scroll content, and spawns each listed image prefab into the main area
 * and, if there are slots, a thumbnail slot. Spawned objects go into m_CreateList, so Destroy can
 * release them; Initialize calls Destroy before spawning, and OnDestroy calls it too. Afterwards
 * SetSelectImageNo picks the visible image and marks the thumbnails, while GetMaxScrollSize and
 * SetScrollPosition let UIManual scroll the text.
 */
using lorriMex;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 取説のページ
/// </summary>
public class UIManualPage : MonoBehaviour
{
  [SerializeField]
  UIAnimation m_UIAnimation;

  // ページタイプごとの動きをBPにしやすいように、管理をUIManualPageにしています
  [Header("▼ アイコン系")]
  [SerializeField]
  Image m_ImageL;
  [SerializeField]
  Image m_ImageR;
  [Header("▼ テキスト系")]
  [SerializeField]
  TextMeshProUGUI m_TextTitlt;
  [SerializeField]
  CanvasGroup[] m_Type;
  [SerializeField]
  TextMeshProUGUI[] m_TextScroll;        //スクロール可能テキスト
  [SerializeField]
  ScrollRect[] m_ScrollRect;              //スクロールをさせるコンポーネント
  [Header("▼ 画像系")]
  [SerializeField]
  GameObject m_ImageMain;                //画像を複数保険する場所
  [SerializeField]
  List<GameObject> m_ImageThumbnailList = new List<GameObject>();

  ManualLabel m_ManualLabel;
  int m_ImageNum;
  float m_ScrollTextSize;
  /// <summary>
  /// -1 until the first Initialize; before then GetMaxScrollSize returns 0 and SetScrollPosition
  /// returns without doing anything.
  /// </summary>
  int m_ActiveType = -1;

  /// <summary>
  /// Viewport rects of the two layouts, found two parents above each ScrollRect in Awake;
  /// Initialize uses the active one's size to bound the text measurement.
  /// </summary>
  RectTransform[] m_ViewPortRect = new RectTransform[2];

  rLanguageText m_LanguageText = new rLanguageText();

  List<GameObject> m_CreateList = new List<GameObject>();
  /// <summary>
  /// Main image of each spawned prefab in spawn order, so index i is image number i; the thumbnail
  /// list beside it is filled in the same order.
  /// </summary>
  List<UIManualImage> m_ManualImage1List = new List<UIManualImage>();
  List<UIManualImage> m_ManualImage2List = new List<UIManualImage>();
  List<UIManualImage> m_ManualImage3List = new List<UIManualImage>();
  List<UIManualImage> m_ManualImage4List = new List<UIManualImage>();

  private void Awake()
  {
    m_UIAnimation.SetTimeScaleEnable(false);

    // ビューポート
    if (m_Type.Length > 0)
    {
      // m_ScrollRect is indexed according to m_Type's length, so the two arrays must have matching
      // lengths.
      m_ViewPortRect[0] = m_ScrollRect[0].transform.parent.parent.GetComponent<RectTransform>();
    }

    if (m_Type.Length > 1)
    {
      m_ViewPortRect[1] = m_ScrollRect[1].transform.parent.parent.GetComponent<RectTransform>();
    }
  }

  private void OnDestroy()
  {
    Destroy();
  }

  /// <summary>
  /// 生成したものを削除する
  /// </summary>
  public void Destroy()
  {
    // Releases every spawned main and thumbnail object and empties the lists. The image count
    // becomes 0, so SetSelectImageNo ignores every number until the next Initialize.
    for (var i = 0; i < m_CreateList.Count; i++)
    {
      var obj = m_CreateList[i];
      lorriMex.RLib.Destroy(obj);
    }

    m_CreateList.Clear();
    m_ManualImage1List.Clear();
    m_ManualImage2List.Clear();
    m_ManualImage3List.Clear();
    m_ManualImage4List.Clear();

    m_ImageNum = 0;
  }

  /// <summary>
  /// 表示、非表示を切り替える
  /// </summary>
  public void SetActive(bool flag)
  {
    if (flag)
    {
      // The fade-in is started and skipped straight to its end, so the page appears at once.
      m_UIAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1.0f, 1.0f, 1.0f).Skip();
    }
    if (flag == false)
    {
      m_UIAnimation.SetDisable();
    }
  }

  /// <summary>
  /// アニメーション開始
  /// </summary>
  public void StartAnimation(eUIAnimation animation_type)
  {
    m_UIAnimation.StartAnimation(animation_type, 1.0f, 1.0f, 1.0f);
  }

  public void Initialize()
  {
    // Rebuilds the last entry passed to Initialize(label); UIManual uses this after a language
    // change.
    Initialize(m_ManualLabel);
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void Initialize(ManualLabel label)
  {
    m_ManualLabel = label;

    if (m_ImageL != null)
    {
      m_ImageL.SetIcon(DF.GetKeyIcon(eKeyConfig.L1), true);
    }
    if (m_ImageR != null)
    {
      m_ImageR.SetIcon(DF.GetKeyIcon(eKeyConfig.R1), true);
    }

    var manual = ExcelDBController.GetData(label);

    var title = ExcelDBController.GetData(manual.PageTitleText);
    var text = ExcelDBController.GetData(manual.PageMessageText);

    m_TextTitlt.SetLanguageText(title.NameText);

    m_ScrollTextSize = 0.0f;

    // ManualType picks the layout, forced to 0 when only one layout exists. With two layouts, 1 -
    // type names the other one, so type 1 hides layout 0 and type 0 hides layout 1.
    m_ActiveType = manual.ManualType;
    if (m_Type.Length <= 1)
    {
      // 描き替えは必ず０番からやっているので
      m_ActiveType = 0;
    }

    // タイプ切り替え
    m_Type[m_ActiveType].alpha = 1.0f;
    if (m_Type.Length > 1)
    { 
      m_Type[1- m_ActiveType].alpha = 0.0f;
    }

    // Every text and ScrollRect is switched off first; only the active layout's ScrollRect is
    // enabled again below.
    for (var i = 0; i < m_TextScroll.Length; i++)
    {
      // テキスト無効にする
      m_TextScroll[i].enabled = false;
    }

    for (var i = 0; i < m_ScrollRect.Length; i++)
    {
      // スクロール無効にする
      m_ScrollRect[i].enabled = false;
    }

    // Both languages are copied out. Replace returns new strings, so the database entry keeps its
    // tokens for the next build.
    m_LanguageText.ja = text.NameText.ja;
    m_LanguageText.en = text.NameText.en;

    // 表示するキーを一覧から探して、キーの情報を置き換える
    for (KeyIconLabel i = KeyIconLabel.NONE; i < KeyIconLabel.Num; i++)
    {
      // For each key icon that has a search token, the token is replaced by the text of the icon
      // currently mapped to that key. If the mapped icon has no replacement text, the token is
      // left in the text.
      KeyIcon data        = ExcelDBController.GetData(i);
      if (string.IsNullOrEmpty(data.KeySearch))
      {
        continue;
      }

      var target_key_icon = DF.GetKeyIcon(i);

      KeyIcon data_replace = ExcelDBController.GetData(target_key_icon);
      if (string.IsNullOrEmpty(data_replace.KeyReplace))
      {
        continue;
      }

      // 日本語の書き替え
      m_LanguageText.ja = m_LanguageText.ja.Replace(data.KeySearch, data_replace.KeyReplace);

      // 英語の書き替え
      m_LanguageText.en = m_LanguageText.en.Replace(data.KeySearch, data_replace.KeyReplace);

    }

    // 次で作られるテキストのサイズの取得
    Vector2 viewport_size = m_ViewPortRect[m_ActiveType].sizeDelta;
    TMP_Text work_text = m_TextScroll[m_ActiveType];
    // Measures the rewritten text within the viewport's width and height. Its preferred height
    // becomes the content height and m_ScrollTextSize, which GetMaxScrollSize compares with the
    // viewport.
    Vector2 rect = work_text.GetPreferredValues(m_LanguageText.Get(), viewport_size.x, viewport_size.y);

    TMP_SpriteAsset spriteAsset = null;
    // Inline sprites come from the sprite manager only while it is active; otherwise the sprite
    // asset is set to null.
    if (MultiInlineSpriteManager.IsActive())
    {
      spriteAsset = SingletonMonoBehaviour<MultiInlineSpriteManager>.I.GetSpriteAsset();
    }
    m_TextScroll[m_ActiveType].spriteAsset = spriteAsset;


    // テキストを作成
    m_TextScroll[m_ActiveType].SetLanguageText(m_LanguageText);
    // スクロールさせるサイズの取得
    m_ScrollRect[m_ActiveType].enabled = true;
    var content_detal = m_ScrollRect[m_ActiveType].content.sizeDelta;
    content_detal.y = rect.y;
    m_ScrollTextSize = rect.y;
    m_ScrollRect[m_ActiveType].content.sizeDelta = content_detal;

    // 登録されている画像再生成する
    Destroy();
    // Old images were destroyed just above, so numbering starts again at 0.
    m_ImageNum = 0;

    // NONE slots are skipped without taking a number, so images are numbered without gaps. The
    // prefab path depends on the image label and the current language. The thumbnail goes into the
    // slot at the current image count, so there must be at least as many thumbnail slots as
    // images.
    for (var i = 0; i < manual.PageImage.Length; i++)
    {
      if (manual.PageImage[i] == ManualImageLabel.NONE)
      {
        continue;
      }
      // BPで作ったPrefabに必要なコンポーネントを貼り付ける事で対応してきたが、あったらいいなと思い作りました

      var asset_name = ExcelDBController.GetData(manual.PageImage[i]).FileName.Get();

      string prefab_filepath = SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_ManualPrefab(manual.PageImage[i], rLanguageSettings.language);

      // リストの先頭のオブジェクトの下に設置する
      // 画像に含まれている情報の生成
      var obj = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create(prefab_filepath, "prefabs", asset_name, this.m_ImageMain.transform, false);

      // サムネイルの生成
      UnityEngine.GameObject thumbnail = null;
      if (m_ImageThumbnailList.Count > 0)
      {
        thumbnail = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create(prefab_filepath, "prefabs", asset_name, m_ImageThumbnailList[this.m_ImageNum].transform, false);
      }

      // オブジェクトの保存（終了時に削除するために）
      m_CreateList.Add(obj);
      if (thumbnail != null)
      {
        m_CreateList.Add(thumbnail);
      }

      // 情報の取得
      var item1 = obj.GetComponent<UIManualImage>();
      // The main copy starts hidden with its fill off; the thumbnail stays visible, and
      // SetSelectImageNo switches its fill instead.
      item1.Initialize();
      item1.SetFillActive(false);

      // リストに加える
      m_ManualImage1List.Add(item1);
      item1.SetActive(false);

      // サムネイル切り替え中対応
      UIManualImage item2 = null;
      if (thumbnail != null)
      {
        item2 = thumbnail.GetComponent<UIManualImage>();
        item2.Initialize();
        m_ManualImage2List.Add(item2);
        item2.SetActive(true);

      }

      m_ImageNum += 1;

    }

    // Shows image 0; when no image was spawned, the range check ignores the call.
    SetSelectImageNo(0);

    // スクロールのポジションを調整する
    SetScrollPosition(0.0f);
  }

  /// <summary>
  /// 表示する画像の番号の取得
  /// </summary>
  public int GetSelectImageNo()
  {
    return m_SelectImageNo;
  }
  int m_SelectImageNo = 0;

  /// <summary>
  /// 表示する画像の数
  /// </summary>
  public int GetSelectImageMax()
  {
    return m_ImageNum;
  }

  /// <summary>
  /// 表示する画像の番号の設定
  /// </summary>
  public void SetSelectImageNo(int no)
  {
    // Numbers out of range are ignored and the previous selection stays. Thumbnail lists are
    // indexed only when they are not empty, since thumbnail slots are optional.
    if (no < 0 || no >= m_ImageNum)
    {
      return;
    }
    for (var i = 0; i < m_ImageNum; i++)
    {
      m_ManualImage1List[i].SetActive(i == no);

      // サムネイルの切り替え
      if (m_ManualImage3List.Count > 0)
      {
        m_ManualImage3List[i].SetActive(i == no);
      }
      if (m_ManualImage2List.Count > 0)
      {
        m_ManualImage2List[i].SetFillActive(!(i == no));
      }

      if (m_ManualImage4List.Count > 0)
      {
        m_ManualImage4List[i].SetFillActive(!(i == no));
      }
    }
    m_SelectImageNo = no;
  }

  /// <summary>
  /// スクロール可能なサイズの取得
  /// </summary>
  public float GetMaxScrollSize()
  {
    // Returns only the overflow: text 900 high in a 600 viewport gives 300, and text that fits
    // gives 0.
    if (m_ActiveType == -1)
    {
      return 0.0f;
    }

    // 説明文の長さとビューポートの長さのサイズ差分を取得
    if (m_ScrollRect[m_ActiveType] != null)
    {
      if (m_ScrollTextSize > m_ScrollRect[m_ActiveType].viewport.rect.height)
      {
        return m_ScrollTextSize - m_ScrollRect[m_ActiveType].viewport.rect.height;
      }
    }
    return 0.0f;
  }

  /// <summary>
  /// スクロールの表示位置の設定
  /// </summary>
  public void SetScrollPosition(float _scroll_position)
  {
    if (m_ActiveType == -1)
    {
      return;
    }

    // 0 か取得できる最大値の間で値を収める
    if (_scroll_position < 0.0f)
    {
      _scroll_position = 0.0f;
    }
    // The position is clamped to 0..GetMaxScrollSize. A vertical ScrollRect takes positive y,
    // moving the content up to show lower text; a horizontal one takes negative x.
    if (_scroll_position > GetMaxScrollSize())
    {
      _scroll_position = GetMaxScrollSize();
    }

    var content_pos = m_ScrollRect[m_ActiveType].content.anchoredPosition;
    // スクロールの向き
    if (m_ScrollRect[m_ActiveType].horizontal)
    {
      content_pos.x = -_scroll_position;
    }
    if (m_ScrollRect[m_ActiveType].vertical)
    {
      content_pos.y = _scroll_position;
    }
    m_ScrollRect[m_ActiveType].content.anchoredPosition = content_pos;
  }
}
