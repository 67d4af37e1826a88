// Stand-in for UnityEngine.Rendering.AmbientMode, DefaultReflectionMode and SphericalHarmonicsL2 (the
// engine's lighting settings): values a lightmap setting stores and hands to RenderSettings.
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1,
        Flat = 3,
        Custom = 4,
    }

    public enum DefaultReflectionMode
    {
        Skybox,
        Custom,
    }

    // The ambient probe; callers only store it and hand it on.
    public struct SphericalHarmonicsL2
    {
    }
}
