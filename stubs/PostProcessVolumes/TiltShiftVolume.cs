// Stand-in for TiltShiftVolume, a post-process volume component plug-in (tilt-shift blur):
// keeps its parameter as callers set it; renders nothing.
using UnityEngine.Rendering;

public class TiltShiftVolume : VolumeComponent
{
    public VolumeParameter<float> Area = new VolumeParameter<float>(0f);
}
