/*
 * Prepares one manual illustration prefab. Initialize walks its listed images: any named
 * RS_LEFTRIGHT is recentred and given a scale-swap component, and images whose GameObject name has
 * a key-icon row get the icon for the current key mapping. SetActive shows or hides the group
 * through the CanvasGroup alpha. SetFillActive toggles a separate fill image, which UIManualPage
 * turns on for thumbnails that are not selected.
 */
using lorriMex;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 取説の画像用
/// </summary>
public class UIManualImage : MonoBehaviour
{
  [SerializeField]
  CanvasGroup m_CanvasGroup;

  [SerializeField]
  List<Image> m_ImageList = new List<Image>();

  [SerializeField]
  Image m_ImageFill;

  public void SetActive( bool flag)
  {
    // Only the alpha changes; the GameObjects stay active.
    m_CanvasGroup.alpha = flag ? 1.0f : 0.0f;
  }

  public void SetFillActive(bool flag)
  {
    m_ImageFill.enabled = flag;
  }

  public void Initialize()
  {
    for (var i = 0; i < m_ImageList.Count; i++)
    {
      // Null slots in the serialized list are skipped.
      if (m_ImageList[i] == null)
      {
        continue;
      }

      // 方向キー左右の場合、キーの中心に処理中心を置く
      if (m_ImageList[i].name.Equals("RS_LEFTRIGHT") )
      {
        // 全部同じ回転にしたかったので、取説画像側の方でやります(_rLibのUIImageの対応に時間が掛かるので)
        if (m_ImageList[i].rectTransform.pivot != new Vector2(0.5f, 0.5f))
        {
          // Changing the pivot alone would move the image, so the anchored position is shifted by
          // size × pivot change × scale. E.g. width 100, pivot x from 0 to 0.5 and scale 1 add 50
          // to x, so the image stays where it was while the scale swap below now scales around its
          // centre.
          var beforePivot = m_ImageList[i].rectTransform.pivot;
          // animeUIの場合、通常時はちょっと大きめで、フォーカス時は少し小さくしたい
          var afterPivot = new Vector2(0.5f, 0.5f);
          m_ImageList[i].rectTransform.pivot = afterPivot;

          Vector2 offset;
          offset.x = m_ImageList[i].rectTransform.sizeDelta.x * (afterPivot.x - beforePivot.x) * m_ImageList[i].rectTransform.localScale.x;
          offset.y = m_ImageList[i].rectTransform.sizeDelta.y * (afterPivot.y - beforePivot.y) * m_ImageList[i].rectTransform.localScale.y;
          m_ImageList[i].rectTransform.anchoredPosition += offset;
        }

        m_ImageList[i].gameObject.AddComponent<ObjectScaleSwap>().SetScale(new Vector3(0.45f, 0.45f, 1.0f), new Vector3(0.38f, 0.38f, 1.0f), new Vector3(0.45f, 0.45f, 1.0f), new Vector3(0.45f, 0.45f, 1.0f));
      }

      // キーパターンの自動変更のための処理
      var key = ExcelDBController.GetDataKeyIcon(m_ImageList[i].name);
      // Images with no key-icon row stay unchanged. For face, shoulder and trigger labels the icon
      // comes from DF.GetKeyIcon for the matching eKeyConfig (L to L1, ZL to L2 and so on), so it
      // follows the current mapping; any other label is set as is.
      if (key != null)
      {
        if (key.KeyIconLabel != KeyIconLabel.NONE)
        {
          if (key.KeyIconLabel == KeyIconLabel.A)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.A), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.B)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.B), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.X)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.X), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.Y)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.Y), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.L)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.L1), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.R)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.R1), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.ZL)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.L2), true);
          }
          else
          if (key.KeyIconLabel == KeyIconLabel.ZR)
          {
            m_ImageList[i].SetIcon(DF.GetKeyIcon(eKeyConfig.R2), true);
          }
          else
          {
            m_ImageList[i].SetIcon(key.KeyIconLabel, true);
          }
        }
      }


    }

  }

}
