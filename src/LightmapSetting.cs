/*
 * Pushes a serialized snapshot of scene lighting into Unity's global state. SettingProperty
 * carries the values. LightmapSetting.Load copies its environment, fog, ambient, reflection and
 * flare fields into RenderSettings and rebuilds LightmapSettings.lightmaps from the texture
 * arrays. It then points each listed renderer at its lightmap slot and scale-offset. Renderer slot
 * numbers index that rebuilt array, so the lightmap arrays and RendererInfos have to be authored
 * together. Load also switches the system scene's background canvas on or off depending on whether
 * a skybox was supplied.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// One renderer's baked-lightmap binding. LightmapIndex is a slot in the array Load builds from
/// LightmapsColor, and LightmapOffsetScale is written to the renderer's lightmapScaleOffset.
/// </summary>
[Serializable]
public class RendererInfo
{
    public Renderer renderer;
    public int LightmapIndex;
    public Vector4 LightmapOffsetScale;
}

/// <summary>
/// Serializable container for one lighting setup. Lightmap textures sit in parallel arrays that
/// share an index, and each RenderSettings field has a same-named counterpart here that Load copies
/// across.
/// </summary>
[Serializable]
/// <summary>
/// Various settings are exported in this class.
/// Used for LightmapSetting
/// </summary>
public class SettingProperty
{
    [Header("▼ LightmapSettings")]
    /// <summary>Lightmaps</summary>
    [SerializeField]
    public LightmapsMode LightmapsMode;
    [SerializeField]
    public Texture2D[] LightmapsColor;
    [SerializeField]
    public Texture2D[] LightmapsDir;
    [SerializeField]
    public Texture2D[] ShadowMask;
    /// <summary>LightProbes</summary>
    [SerializeField]
    public LightProbes LightProbes;	

    [Header("▼ RenderSettings-Environment")]
    [SerializeField]
    /// <summary>Skybox</summary>
    public Material Skybox;
    [SerializeField]
    /// <summary>directional light(sun)</summary>
    public UnityEngine.Light sun;
    [Header("▼ RenderSettings-Environment:Lighting")]
    /// <summary>Environment/Lighting</summary>
    [SerializeField]
    public AmbientMode ambientMode;
    [SerializeField]
    public Color ambientLight;
    [SerializeField]
    public Color ambientSkyColor;
    [SerializeField]
    public Color ambientEquatorColor;
    [SerializeField]
    public Color ambientGroundColor;
    [SerializeField]
    public Color subtractiveShadowColor;
    [SerializeField]
    public float ambientIntensity;
    [SerializeField]
    public UnityEngine.Rendering.SphericalHarmonicsL2 ambientProbe;
    [Header("▼ RenderSettings-Environment:Reflections")]
    /// <summary>Environment/Reflections</summary>
    [SerializeField]
    public DefaultReflectionMode defaultReflectionMode;
    [SerializeField]
    public int defaultReflectionResolution;
    [SerializeField]
    public Cubemap customReflection;
    [SerializeField]
    public float reflectionIntensity;
    [SerializeField]
    public int reflectionBounces;

    [Header("▼ RenderSettings-OtherSettings")]
    [SerializeField]
    public bool useFog;
    [SerializeField]
    public Color fogColor;
    /// <summary>
    /// Starts as Linear rather than the enum's first value, so a new instance uses start and end
    /// distances instead of density.
    /// </summary>
    [SerializeField]
    public FogMode fogMode = FogMode.Linear;
    [SerializeField]
    public float fogDensity;
    [SerializeField]
    public float fogStartDistance;
    /// <summary>
    /// Starts at 300 so a new linear-fog setup does not open with a zero-length fog range.
    /// </summary>
    [SerializeField]
    public float fogEndDistance = 300f;
    [SerializeField]
    public float haloStrength;
    [SerializeField]
    public float flareFadeSpeed;
    [SerializeField]
    public float flareStrength;

    [Header("▼ RendererInfo")]
    [SerializeField]
    /// <summary>Lightmap setting of renderer</summary>
    public RendererInfo[] RendererInfos;

    [Header("▼ Terrain")]
    [SerializeField]
    /// <summary>Terrain information</summary>
    public RendererInfo TerrainRendererInfo;


}




[Serializable]
/// <summary>
/// Load lightmap information
/// </summary>
public class LightmapSetting {


    public static void Save(SettingProperty settingProperty, MeshRenderer[] subRenderers)
    {
   
    }

    /// <summary>
    /// Order matters: RenderSettings is written first, then the lightmap array, then lightmapsMode,
    /// then the per-renderer bindings, because those bindings refer to slots in the array built
    /// just before them.
    /// </summary>
    public static void Load(SettingProperty settingProperty)
    {
        // A null setting leaves every global lighting value untouched.
        if (settingProperty == null)
        {
            return;
        }


        RenderSettings.skybox = settingProperty.Skybox;
        
		RenderSettings.ambientLight = settingProperty.ambientLight;

        RenderSettings.fog = settingProperty.useFog;
        RenderSettings.fogColor = settingProperty.fogColor;
        RenderSettings.fogMode = settingProperty.fogMode;
        RenderSettings.fogDensity = settingProperty.fogDensity;
        RenderSettings.fogStartDistance = settingProperty.fogStartDistance;
        RenderSettings.fogEndDistance = settingProperty.fogEndDistance;
        RenderSettings.ambientMode = settingProperty.ambientMode;

        RenderSettings.ambientSkyColor = settingProperty.ambientSkyColor;
        RenderSettings.ambientEquatorColor = settingProperty.ambientEquatorColor;
        RenderSettings.ambientGroundColor = settingProperty.ambientGroundColor;
        RenderSettings.haloStrength = settingProperty.haloStrength;
        RenderSettings.defaultReflectionResolution = settingProperty.defaultReflectionResolution;
        RenderSettings.defaultReflectionMode = settingProperty.defaultReflectionMode;
        RenderSettings.reflectionBounces = settingProperty.reflectionBounces;
        RenderSettings.reflectionIntensity = settingProperty.reflectionIntensity;
        RenderSettings.customReflection = settingProperty.customReflection;
        RenderSettings.ambientProbe = settingProperty.ambientProbe;
        RenderSettings.subtractiveShadowColor = settingProperty.subtractiveShadowColor;
        RenderSettings.flareStrength = settingProperty.flareStrength;
        RenderSettings.ambientIntensity = settingProperty.ambientIntensity;
        RenderSettings.flareFadeSpeed = settingProperty.flareFadeSpeed;

        // This reads RenderSettings.skybox after the assignment above, so the background canvas is
        // shown only when the setting supplied no skybox. The null check lets Load run when no
        // system scene exists.
        if (Scene_System_Behaviour.R != null) {
            Scene_System_Behaviour.R.SetBGCanvasEnable( RenderSettings.skybox == null);
        }

        // A null or empty color array clears all lightmaps. Color is the array that decides the
        // count; the direction and shadow-mask arrays only fill matching positions.
        if ( settingProperty.LightmapsColor != null
          && settingProperty.LightmapsColor.Length > 0 )
        {
            var lightmaps = new LightmapData[settingProperty.LightmapsColor.Length];
            for (int i = 0; i < settingProperty.LightmapsColor.Length; i++)
            {
                lightmaps[i] = new LightmapData();
                lightmaps[i].lightmapColor = settingProperty.LightmapsColor[i];
                // A shorter or missing direction array leaves the remaining slots at null. For
                // example, with three color maps and one direction map, slot 0 gets that direction
                // map and slots 1 and 2 get null. ShadowMask follows the same rule.
                lightmaps[i].lightmapDir = (settingProperty.LightmapsDir != null && i < settingProperty.LightmapsDir.Length) ? settingProperty.LightmapsDir[i] : null;
                lightmaps[i].shadowMask = (settingProperty.ShadowMask != null && i < settingProperty.ShadowMask.Length) ? settingProperty.ShadowMask[i] : null;
            }
            LightmapSettings.lightmaps = lightmaps;
        } else {
            LightmapSettings.lightmaps = null;
        }

        // The mode is applied after the array is assigned, and it is set even when the array was
        // cleared.
        LightmapSettings.lightmapsMode = settingProperty.LightmapsMode;
        
        // RendererInfos is iterated without a null check, so a setting needs at least an empty
        // array here.
        for (int i = 0; i < settingProperty.RendererInfos.Length; i++)
        {
            var rendererInfo = settingProperty.RendererInfos[i];
            // Entries whose renderer reference is missing are skipped, so the other entries are
            // still applied.
            if (rendererInfo.renderer == null)
                continue;
            rendererInfo.renderer.lightmapIndex = rendererInfo.LightmapIndex;
            rendererInfo.renderer.lightmapScaleOffset = rendererInfo.LightmapOffsetScale;
       }
    }




    

}
