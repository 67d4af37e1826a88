// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (the engine's audio mixer): the
// mixer takes the exposed parameters that callers set; nothing is mixed.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
