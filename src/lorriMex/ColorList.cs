/*
 * Looks up TMP color gradients by asset name in a list filled in the inspector, and returns the
 * first match either as the gradient or as its top-left color. A miss logs an error and returns
 * null or Color.clear.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace lorriMex
{
  public class ColorList : MonoBehaviour
  {
    [SerializeField] private List<TMP_ColorGradient> m_ColorList = new List<TMP_ColorGradient>();

    public TMP_ColorGradient GetGradient( string color_name )
    {
      for( int qi = 0; qi < m_ColorList.Count; qi++ )
      {
        if( m_ColorList[ qi ].name == color_name )
        {
          return m_ColorList[ qi ];
        }
      }
      Debug.LogError("指定の色が存在しません >> " + color_name );
      return null;
    }
    public Color GetColor(string color_name)
    {
      for (int qi = 0; qi < m_ColorList.Count; qi++)
      {
        if (m_ColorList[qi].name == color_name)
        {
          return m_ColorList[qi].topLeft;
        }
      }
      Debug.LogError("指定の色が存在しません >> " + color_name);
      return Color.clear;
    }
  }
}
