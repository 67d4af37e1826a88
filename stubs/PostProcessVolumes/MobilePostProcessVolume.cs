// Stand-in for MobilePostProcessVolume, a post-process volume component plug-in (bloom):
// keeps its parameter as callers set it; renders nothing.
using UnityEngine.Rendering;

public class MobilePostProcessVolume : VolumeComponent
{
    public VolumeParameter<float> BloomAmount = new VolumeParameter<float>(0f);
}
