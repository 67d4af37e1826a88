// Stand-in for DOFUrpVolume, a post-process volume component plug-in (depth of field):
// keeps its parameter as callers set it; renders nothing.
using UnityEngine.Rendering;

public class DOFUrpVolume : VolumeComponent
{
    public VolumeParameter<float> BlurAmount = new VolumeParameter<float>(0f);
}
