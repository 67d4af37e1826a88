// Stand-in for RadialBlurVolume, a post-process volume component plug-in (radial blur):
// keeps its parameter as callers set it; renders nothing.
using UnityEngine.Rendering;

public class RadialBlurVolume : VolumeComponent
{
    public VolumeParameter<float> Strength = new VolumeParameter<float>(0f);
}
