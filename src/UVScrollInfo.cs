/*
 * Scrolls the main texture offsets of one renderer's materials at constant per-axis speeds.
 * Initialize records the starting offsets, one per material when there are several, otherwise one;
 * UpdateFrame then advances and writes them back each frame.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UVScrollInfo
{
    [SerializeField] private List<Vector2> m_ScrollList = new List<Vector2>();
    [SerializeField] private Renderer m_Renderer;

    private List<Vector2> m_Offset = new List<Vector2>();

    public void Initialize()
    {
        m_Offset.Clear();
        if(m_Renderer.materials.Length > 1)
        {
            for(int i = 0; i < m_Renderer.materials.Length; i++)
            {
                m_Offset.Add(m_Renderer.materials[i].mainTextureOffset);
            }
        }
        else
        {
            m_Offset.Add(m_Renderer.material.mainTextureOffset);
        }
    }

    public void UpdateFrame()
    {
        if (m_Offset.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < m_Offset.Count; i++)
        {
            Vector2 offset = m_Offset[i];
            // Speed is in UV units per second, indexed like the materials, so the scroll list
            // needs an entry for each; for example an x speed of 0.5 at 60 fps adds about 0.0083
            // per frame.
            offset.x += m_ScrollList[i].x * Time.deltaTime;
            offset.y += m_ScrollList[i].y * Time.deltaTime;
            m_Offset[i] = offset;
        }

        if (m_Renderer.materials.Length > 1)
        {
            for (int i = 0; i < m_Renderer.materials.Length; i++)
            {
                m_Renderer.materials[i].mainTextureOffset = m_Offset[i];
            }
        }
        else
        {
            m_Renderer.material.mainTextureOffset = m_Offset[0];
        }
    }
}
