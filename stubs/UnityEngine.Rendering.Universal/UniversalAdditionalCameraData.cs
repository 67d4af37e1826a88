// Stand-in for UnityEngine.Rendering.Universal.UniversalAdditionalCameraData and its antialiasing enums
// (the Universal render pipeline): the pipeline settings of a camera, kept as callers set them.
// Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode
    {
        None,
        FastApproximateAntialiasing,
        SubpixelMorphologicalAntiAliasing,
    }

    public enum AntialiasingQuality
    {
        Low,
        Medium,
        High,
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        private bool m_RenderPostProcessing;
        private AntialiasingMode m_Antialiasing = AntialiasingMode.None;
        private AntialiasingQuality m_AntialiasingQuality = AntialiasingQuality.High;
        private List<Camera> m_Cameras = new List<Camera>();

        public bool renderPostProcessing
        {
            get { return m_RenderPostProcessing; }
            set { m_RenderPostProcessing = value; }
        }

        public AntialiasingMode antialiasing
        {
            get { return m_Antialiasing; }
            set { m_Antialiasing = value; }
        }

        public AntialiasingQuality antialiasingQuality
        {
            get { return m_AntialiasingQuality; }
            set { m_AntialiasingQuality = value; }
        }

        // The overlay cameras drawn over this base camera, in order.
        public List<Camera> cameraStack
        {
            get { return m_Cameras; }
        }
    }
}
