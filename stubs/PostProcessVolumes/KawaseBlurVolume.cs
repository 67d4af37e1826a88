// Stand-in for KawaseBlurVolume, a post-process volume component plug-in (Kawase blur):
// keeps its parameter as callers set it; renders nothing.
using UnityEngine.Rendering;

public class KawaseBlurVolume : VolumeComponent
{
    public VolumeParameter<int> passes = new VolumeParameter<int>(0);
}
