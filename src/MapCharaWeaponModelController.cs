/*
 * Manages a weapon model's renderers and XWeaponTrail effects. Initialize must run first: it
 * applies outline and render queue defaults to each renderer, gathers their materials into one
 * list, turns trails off and resets the local transform. The color, alpha, outline and Z-write
 * setters then loop over that gathered list, and the trail methods switch the listed trails on or
 * off, skipping null entries.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;
using XftWeapon;

public class MapCharaWeaponModelController : MonoBehaviour
{
    [SerializeField] private List<XWeaponTrail> m_XWeaponTrailList = new List<XWeaponTrail>();
    [SerializeField] private List<Renderer> m_DispRendererList = new List<Renderer>();

    private List<Material> m_DispMaterialList = new List<Material>();
    /// <summary>
    /// Last Z-write value pushed to the materials; starts at 1, so a first SetZWrite(1) changes
    /// nothing.
    /// </summary>
    private int m_ZwriteParam = 1;

    public void Initialize()
    {
        // Cleared so a repeated Initialize does not add duplicate materials.
        m_DispMaterialList.Clear();
        for (int i = 0; i < m_DispRendererList.Count; i++)
        {
            lorriMex.RLib.SetOutLineColor(m_DispRendererList[i] ,DF.OUTLINE_BLACK);
            lorriMex.RLib.SetOutLineWidth(m_DispRendererList[i] ,DF.OUTLINE_BLACK_WIDTH);
            lorriMex.RLib.SetRenderQueue(m_DispRendererList[i], DF.CHARA_MODEL_RENDER_QUEUE);

            // Single-material renderers contribute .material, others every entry of .materials.
            if (m_DispRendererList[i].materials.Length <= 1)
            {
                m_DispMaterialList.Add(m_DispRendererList[i].material);
            }
            else
            {
                for(int j = 0; j < m_DispRendererList[i].materials.Length; j++)
                {
                    m_DispMaterialList.Add(m_DispRendererList[i].materials[j]);
                }
            }
        }
        TrailDeactivate();

        // Resets to identity so the weapon sits at its parent's origin with no rotation or
        // scaling.
        lorriMex.RLib.SetLocalScale(gameObject, 1f, 1f, 1f);
        lorriMex.RLib.SetLocalPosition(gameObject, Vector3.zero);
        lorriMex.RLib.SetLocalRotation(gameObject, new Quaternion(0f, 0f, 0f, 1f));
    }

    public void SetRendererEnable(bool flag)
    {
        for (int i = 0; i < m_DispRendererList.Count; i++)
        {
            m_DispRendererList[i].enabled = flag;
        }
        // Hidden renderers also stop writing depth; shown ones write it again.
        SetZWrite(flag ? 1 : 0);
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetColor(m_DispMaterialList[i], color);
        }
    }

    public void SetOutLineColor(Color color)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetOutLineColor(m_DispMaterialList[i], color);
        }
    }

    public void SetOutLineWidth(float width)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetOutLineWidth(m_DispMaterialList[i], width);
        }
    }

    public void SetAlpha(float alpha)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetAlpha(m_DispMaterialList[i], alpha);
        }
        // Only an alpha of exactly 0 disables Z-write; 0.01 keeps it on.
        SetZWrite(alpha == 0f ? 0 : 1);
    }

    public void SetMainColorPower(float param)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetMainColorPower(m_DispMaterialList[i], param);
        }
    }

    public void SetHighlightColorPower(float param)
    {
        for (int i = 0; i < m_DispMaterialList.Count; i++)
        {
            lorriMex.RLib.SetHighlightColorPower(m_DispMaterialList[i], param);
        }
    }

    public void SetZWrite(int param)
    {
        // Skips the material loop when the value is unchanged.
        if (m_ZwriteParam != param)
        {
            m_ZwriteParam = param;

            for (int i = 0; i < m_DispMaterialList.Count; i++)
            {
                lorriMex.RLib.SetZWrite(m_DispMaterialList[i], param);
            }
        }
    }

    public void TrailDeactivate()
    {
        for (int i = 0; i < m_XWeaponTrailList.Count; i++)
        {
            if (m_XWeaponTrailList[i] != null)
            {
                m_XWeaponTrailList[i].Deactivate();
            }
        }
    }

    public void OnTrailEventOn()
    {
        for (int i = 0; i < m_XWeaponTrailList.Count; i++)
        {
            if (m_XWeaponTrailList[i] != null)
            {
                m_XWeaponTrailList[i].Activate();
            }
        }
    }

    public void OnTrailEventOff(float end_fade_time)
    {
        for (int i = 0; i < m_XWeaponTrailList.Count; i++)
        {
            // A positive fade time lets each trail stop smoothly over that time; zero or negative
            // deactivates it at once.
            if (end_fade_time > 0f)
            {
                if (m_XWeaponTrailList[i] != null)
                {
                    m_XWeaponTrailList[i].StopSmoothly(end_fade_time);
                }
            }
            else
            {
                if (m_XWeaponTrailList[i] != null)
                {
                    m_XWeaponTrailList[i].Deactivate();
                }
            }
        }
    }

    public void Destroy()
    {
        lorriMex.RLib.Destroy(gameObject, 0f);
    }

    private void OnDestroy()
    {
        // Turns trails off whenever the object is destroyed, whether through Destroy or otherwise.
        TrailDeactivate();
    }
}
