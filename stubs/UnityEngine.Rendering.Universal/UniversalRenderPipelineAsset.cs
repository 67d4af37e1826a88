// Stand-in for UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset (the Universal render
// pipeline): the pipeline's settings, kept as callers set them.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : ScriptableObject
    {
        public float renderScale { get; set; } = 1f;
    }
}
