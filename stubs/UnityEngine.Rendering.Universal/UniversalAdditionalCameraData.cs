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
        public bool renderPostProcessing { get; set; }

        public AntialiasingMode antialiasing { get; set; }

        public AntialiasingQuality antialiasingQuality { get; set; } = AntialiasingQuality.High;

        // The overlay cameras drawn over this base camera, in order.
        public List<Camera> cameraStack { get; } = new List<Camera>();
    }
}
