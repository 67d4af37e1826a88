/*
 * Controls how one map looks. Start caches two colors for each listed renderer, rebinds shaders,
 * may load lightmap data, and then reads depth-of-field and bloom overrides from the assigned
 * Volume profile. SetPostProcessVolume rescales those overrides from values captured once, so
 * repeated calls do not compound. SetMapColor blends every listed renderer between its cached
 * colors and passes the same value on to the fade effects. The remaining methods toggle the grids
 * and look up child controllers by GameObject name.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.Rendering;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// Amounts read from the profile by InitializeVolume; -1 means nothing was captured, and
    /// SetPostProcessVolume leaves that effect alone.
    /// </summary>
    private float m_DofInitAmount = -1f;
    private float m_BloomInitAmount = -1f;

    [SerializeField]
    private Volume m_Volume = null; //グラフィック品質調整Volume
    private DOFUrpVolume m_DOFUrpVolume = null; //グラフィック品質調整Volume
    private MobilePostProcessVolume m_PostProcessVolume = null;

    [SerializeField]
    public System.Collections.Generic.List<Renderer> m_RendererList = new System.Collections.Generic.List<Renderer>();

    [SerializeField]
    private MapGridController m_MapGridController = null;
    [SerializeField]
    private MapGridController m_MapSubGridController = null;

    [SerializeField]
    private System.Collections.Generic.List<MapEffectFadeController> m_FadeEffectList = new System.Collections.Generic.List<MapEffectFadeController>();

    [SerializeField]
    private System.Collections.Generic.List<MapObjectController> m_MapObjectList = new System.Collections.Generic.List<MapObjectController>();

    [Header("▼ LightMapデータ")]
    [SerializeField]
    private SettingProperty m_LightmapSetting = new SettingProperty();

    public bool m_AwakeToLightMapAutoLoad = false;

    /// <summary>
    /// Start fills these with one entry per m_RendererList slot, null slots included, so index i
    /// matches renderer i in SetMapColor as long as the renderer list is not changed afterwards.
    /// </summary>
    private System.Collections.Generic.List<Color> m_BaseColorList = new System.Collections.Generic.List<Color>();
    private System.Collections.Generic.List<Color> m_GrayColorList = new System.Collections.Generic.List<Color>();
    /// <summary>
    /// Starts at 0, so a first SetMapColor(0) changes nothing.
    /// </summary>
    private float m_MapColorParam;

    //ボリュームを切り替える
    private void InitializeVolume()
    {
        // Clearing first means a missing Volume or a missing override leaves SetPostProcessVolume
        // with nothing to change.
        m_DOFUrpVolume = null;
        m_PostProcessVolume = null;
        m_DofInitAmount = -1f;
        m_BloomInitAmount = -1f;
        if (m_Volume != null)
        {
            m_Volume.profile.TryGet(out m_DOFUrpVolume);
            m_Volume.profile.TryGet(out m_PostProcessVolume);

            if (m_DOFUrpVolume != null)
            {
                m_DofInitAmount = m_DOFUrpVolume.BlurAmount.value;
            }
            if (m_PostProcessVolume != null)
            {
                m_BloomInitAmount = m_PostProcessVolume.BloomAmount.value;
            }
        }

        // Must come after the capture above, because it scales from the captured amounts and
        // returns early while both are -1.
        SetPostProcessVolume();

        if (m_DOFUrpVolume != null)
        {
            //被写界深度
            int is_dof = StaticParam.GetOption(OptionLabel.OPTION_DOF);
            // Option value 0 turns the depth-of-field override on; any other value turns it off.
            m_DOFUrpVolume.active = is_dof == 0;
        }
    }

    //ボリュームのパラメータを調整する
    public void SetPostProcessVolume()
    {
        if (m_DOFUrpVolume == null && m_PostProcessVolume == null) { return; }
        if (m_DofInitAmount == -1f && m_BloomInitAmount == -1f) { return; }

        // Width ratio to 1280, clamped to 1..3: width 640 gives 1, 2560 gives 2, and 5000 gives
        // 3.90625, clamped to 3.
        float r = StaticParam.ScreenSize.x / 1280.0f;
        if (r < 1)
            r = 1;
        if (r > 3)
            r = 3;

        //被写界深度
        if (m_DOFUrpVolume != null && m_DofInitAmount != -1f)
        {
            if(r == 1f)
            {
                //画像サイズが1280以下は被写界深度いじりません
                m_DOFUrpVolume.BlurAmount.value = m_DofInitAmount;
            }

            if (r != 1f)
            {
                // Blur grows by 20% of the initial amount per unit of r: an initial 1.0 at r = 2
                // becomes 1.0 + 1.0 * 2 * 0.2 = 1.4.
                m_DOFUrpVolume.BlurAmount.value = m_DofInitAmount + (m_DofInitAmount * r * 0.2f);
            }
        }

        //Bloom
        if (m_PostProcessVolume != null && m_BloomInitAmount != -1f)
        {
            if(r == 1f)
            {
                //画像サイズが1280以下はBloomいじりません
                m_PostProcessVolume.BloomAmount.value = m_BloomInitAmount;
            }

            if (r != 1f)
            {
                // Bloom drops by two thirds of r, whatever the initial amount: an initial 2.0 at r
                // = 2 becomes 2.0 - 1.333 = 0.667.
                m_PostProcessVolume.BloomAmount.value = m_BloomInitAmount - (r * 2/3);
            }
        }
    }

    //DOFUrpVolumeを取得
    public DOFUrpVolume GetDOFUrpVolume()
    {
        // Returns null when no Volume is assigned. It is also null before Start has run
        // InitializeVolume, or when the profile lacks this override.
        if(m_Volume == null)
        {
            return null;
        }

        return m_DOFUrpVolume;
    }

    //MobilePostProcessVolumeを取得
    public MobilePostProcessVolume GetMobilePostProcessVolume()
    {
        if(m_Volume == null)
        {
            return null;
        }

        return m_PostProcessVolume;
    }

    void Start()
    {
        m_BaseColorList.Clear();
        m_GrayColorList.Clear();

        for (int i = 0; i < m_RendererList.Count; i++)
        {
            if (m_RendererList[i] == null)
            {
                m_BaseColorList.Add(Color.white);
                m_GrayColorList.Add(Color.gray);
                continue;
            }

            // Reading .material makes Unity create a per-renderer material instance, so later
            // color writes affect only this renderer.
            if (m_RendererList[i].material != null)
            {
                string shader_name = m_RendererList[i].material.shader.name;

                m_RendererList[i].material.shader = Shader.Find(shader_name);

                Color base_color = RLib.GetColor(m_RendererList[i].material);
                m_BaseColorList.Add(base_color);
                // Only the first material's color is cached. Gray is that color halved in all four
                // channels, alpha included.
                m_GrayColorList.Add(base_color * 0.5f);
            }
            else
            {
                m_BaseColorList.Add(Color.white);
                m_GrayColorList.Add(Color.gray);
            }

            for (int material_no = 0; material_no < m_RendererList[i].materials.Length; material_no++)
            {
                string shader_name = m_RendererList[i].materials[material_no].shader.name;
                m_RendererList[i].materials[material_no].shader = Shader.Find(shader_name);
            }
        }

        if(m_AwakeToLightMapAutoLoad)
        {
            LightmapLoad();
        }
        
        InitializeVolume();
    }

    public void SetMapColor(float color_param)
    {
        if (m_MapColorParam != color_param)
        {
            m_MapColorParam = color_param;
            for (int i = 0; i < m_RendererList.Count; i++)
            {
                if(m_RendererList[i] == null)
                {
                    continue;
                }

                Color base_color = m_BaseColorList[i];
                Color gray_color = m_GrayColorList[i];

                // Linear blend from base (param 0) to gray (param 1), with no clamping: base (1,
                // 0.8, 0.6, 1) and gray (0.5, 0.4, 0.3, 0.5) at 0.5 give (0.75, 0.6, 0.45, 0.75).
                // This one color is written to every material of the renderer.
                Color lerp_color = base_color - (base_color - gray_color) * m_MapColorParam;

                for (int material_no = 0; material_no < m_RendererList[i].materials.Length; material_no++)
                {
                    RLib.SetColor(m_RendererList[i].materials[material_no], lerp_color);
                }
            }

            for (int i = 0; i < m_FadeEffectList.Count; i++)
            {
                m_FadeEffectList[i].SetDarkParam(m_MapColorParam);
            }
        }
    }

    public void SetGridView(bool flag)
    {
        if (m_MapGridController != null)
        {
            m_MapGridController.SetView(flag);
        }
        if (m_MapSubGridController != null)
        {
            m_MapSubGridController.SetView(flag);
        }
    }

    public MapGridController GetGridController(string find_name)
    {
        // Exact GameObject name match. The main grid wins when both grids share the name; null is
        // returned if neither matches.
        if (m_MapGridController != null && m_MapGridController.name == find_name)
        {
            return m_MapGridController;
        }
        if (m_MapSubGridController != null && m_MapSubGridController.name == find_name)
        {
            return m_MapSubGridController;
        }

        return null;
    }

    public MapObjectController GetMapObjectController(string find_name)
    {
        // Returns the first entry in list order whose GameObject name equals find_name, or null.
        for (int i = 0; i < m_MapObjectList.Count; i++)
        {
            if(m_MapObjectList[i].gameObject.name != find_name)
            {
                continue;
            }

            return m_MapObjectList[i];
        }

        return null;
    }

    public void LightmapSave()
    {
    }

    public void LightmapLoad()
    {
        LightmapSetting.Load(m_LightmapSetting);
    }
}
