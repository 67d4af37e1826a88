// Stand-in for UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset (the Universal render
// pipeline): the pipeline's settings, kept as callers set them.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : ScriptableObject
    {
        private float m_RenderScale = 1f;

        public float renderScale
        {
            get { return m_RenderScale; }
            set { m_RenderScale = value; }
        }
    }
}
