// Stand-in for the Unity engine: AudioSource and AudioClip. A source keeps its settings and play state; a
// playing clip ends after its length unless it loops. Nothing is heard: the host is told
// of each clip that starts (Host.SoundPlayed).
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] int m_Frequency = 44100;
        public float length => m_Length;
        /// <summary>
        /// Returns true without loading anything in this stub, unlike Unity, which starts loading
        /// the clip's sample data.
        /// </summary>
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        internal int frequency => m_Frequency;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f, m_PanStereo, m_SpatialBlend, m_Spread, m_DopplerLevel = 1f, m_MinDistance = 1f, m_MaxDistance = 500f;
        [SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true, m_IgnoreListenerVolume;
        [SerializeField] int m_Priority = 128;
        [SerializeField] AudioRolloffMode m_RolloffMode;
        [SerializeField] AudioVelocityUpdateMode m_VelocityUpdateMode;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;
        [NonSerialized] float m_StartOffset;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public float panStereo { get => m_PanStereo; set => m_PanStereo = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = value; }
        public float spread { get => m_Spread; set => m_Spread = value; }
        public float dopplerLevel { get => m_DopplerLevel; set => m_DopplerLevel = value; }
        public float minDistance { get => m_MinDistance; set => m_MinDistance = value; }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool ignoreListenerVolume { get => m_IgnoreListenerVolume; set => m_IgnoreListenerVolume = value; }
        public int priority { get => m_Priority; set => m_Priority = value; }
        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }
        public AudioVelocityUpdateMode velocityUpdateMode { get => m_VelocityUpdateMode; set => m_VelocityUpdateMode = value; }

        /// <summary>
        /// The play position moves with the host's frame clock (Time.unscaledTime) times pitch, so
        /// it advances only as Host.RunFrame runs, unlike Unity, where playback runs in real time
        /// apart from frames.
        /// </summary>
        float Elapsed => m_StartOffset + (Time.unscaledTime - m_StartTime) * m_Pitch;

        /// <summary>The play position in seconds (wrapping when looping).</summary>
        public float time
        {
            get
            {
                if (!m_Playing || m_Clip == null) return m_StartOffset;
                float t = Elapsed;
                return m_Loop && m_Clip.length > 0f ? t % m_Clip.length : Math.Min(t, m_Clip.length);
            }
            set { m_StartOffset = value; m_StartTime = Time.unscaledTime; }
        }
        public int timeSamples
        {
            get => m_Clip == null ? 0 : (int)(time * m_Clip.frequency);
            set => time = m_Clip == null ? 0f : (float)value / m_Clip.frequency;
        }

        public bool isPlaying => m_Playing && m_Clip != null && (m_Loop || Elapsed < m_Clip.length);

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
            m_StartOffset = 0f;
            if (m_Clip != null) Host.SoundPlayed?.Invoke(m_Clip);
        }
        public void Stop()
        {
            m_Playing = false;
            m_StartOffset = 0f;
        }
    }
}
