/*
 * Plays one AudioClip through a serialized AudioSource and drives its volume with fades. The
 * source volume is the base volume times a fade factor, passed through a log curve. Fades run as
 * coroutines on SoundManager.I, and only one runs at a time: FadeIn, FadeOut and Stop each stop
 * the stored coroutine before replacing or clearing it. PlayAudio sets up the source and then
 * fades in, and playback actually starts inside that fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace lorriMex
{
	public class SoundObject : MonoBehaviour
	{
		[SerializeField] private AudioSource m_AudioSource;

		private IEnumerator m_IEnumerator;

		protected float m_BaseVolume = 1f;
		private float m_FadeVolume = 1f;

		private bool m_isFade;
		private bool m_isPlay = false;

		private SoundInfo m_SoundInfo;

		/// <summary>
		/// The coroutine runs on SoundManager.I, so destroying this object would not end it;
		/// stopping it here keeps a fade from touching a destroyed source.
		/// </summary>
		private void OnDestroy()
		{
			if (m_IEnumerator != null)
			{
				SoundManager.I.StopCoroutine(m_IEnumerator);
			}

			m_IEnumerator = null;
		}

		public int GetSoundID()
		{
			if (m_SoundInfo == null)
			{
				// Returns 0 before any sound is assigned, not the -1 that a default SoundInfo
				// carries.
				return 0;
			}

			return m_SoundInfo.SoundID;
		}

		public bool isFade()
		{
			return m_isFade;
		}

		public float GetLength()
		{
			if (m_AudioSource.clip == null)
			{
				return 0f;
			}

			return m_AudioSource.clip.length;
		}

		public bool IsPlaying()
		{
			if (m_AudioSource.clip == null)
			{
				return false;
			}

			if (m_AudioSource.isPlaying)
			{
				return true;
			}

			// m_isPlay covers the delay before a fade-in calls Play, when the source is not yet
			// playing.
			return m_isPlay;
		}

		public float PlayTime()
		{
			if (!m_AudioSource.isPlaying)
			{
				return 0f;
			}

			return m_AudioSource.time;
		}

		public void PlayAudio(AudioClip inAudioClip, SoundInfo inSoundInfo, bool loop, float inVolume, float inFadeInFrame,AudioMixerGroup audioMixerGroup = null,float _pitch = 1.0f, float _delay = 0.0f)
		{
			if (inAudioClip != null)
			{
				m_isPlay = true;
			}

			m_AudioSource.clip = inAudioClip;
			if (_pitch != 1)
			{
				m_AudioSource.outputAudioMixerGroup = audioMixerGroup;
			}
			m_AudioSource.dopplerLevel = 1f;
			m_AudioSource.ignoreListenerVolume = false;
			m_AudioSource.loop = loop;
			m_AudioSource.maxDistance = 500f;
			m_AudioSource.minDistance = 0f;
			m_AudioSource.mute = false;
			m_AudioSource.panStereo = 0f;
			m_AudioSource.spatialBlend = 0f;
			m_AudioSource.pitch = _pitch;
			m_AudioSource.playOnAwake = false;
			m_AudioSource.priority = 128;
			m_AudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
			m_AudioSource.spread = 0f;
			m_AudioSource.time = 0f;
			m_AudioSource.timeSamples = 0;
			m_AudioSource.velocityUpdateMode = AudioVelocityUpdateMode.Auto;
			// The volume starts at 0, then SetVolume applies the base volume times the current
			// fade factor, which PlayAudio does not reset.
			m_AudioSource.volume = 0f;
			SetVolume(inVolume);
			m_SoundInfo = inSoundInfo;
			FadeIn(inFadeInFrame, _delay);
		}

		public void FadeIn(float inFadeTime, float Delay = 0.0f)
		{
			if (m_IEnumerator != null)
			{
				SoundManager.I.StopCoroutine(m_IEnumerator);
			}

			m_isPlay = true;
			m_isFade = true;
			m_IEnumerator = _IEFadeIn(inFadeTime, Delay);
			SoundManager.I.StartCoroutine(m_IEnumerator);
		}

		/// <summary>
		/// The delay and the fade both use scaled time if timeScale was above zero when that phase
		/// began, and unscaled time otherwise, so they still finish while the game is paused.
		/// </summary>
		private IEnumerator _IEFadeIn(float inFadeTime, float Delay)
		{
			bool time_scale_enable;
			// Play is called only when the source is idle, so fading in a sound that is already
			// playing only raises its volume.
			if (!m_AudioSource.isPlaying)
			{
				time_scale_enable = Time.timeScale > 0.0f;

				while (Delay > 0.0f)
				{
					if (time_scale_enable)
					{
						Delay -= Time.deltaTime;
					}
					if (!time_scale_enable)
					{
						Delay -= Time.unscaledDeltaTime;
					}

					yield return null;
				}

				m_AudioSource.Play();
			}

			float fadeEndVolume = 1f;
			float fadeSpeedRate = 0f;
			if (inFadeTime > 0f)
			{
				// The rate is fade per second. A 2-second fade from factor 0 adds 0.5 each second
				// and reaches 1 after 2 seconds. A time of 0 or less skips the loop and jumps
				// straight to full volume.
				fadeSpeedRate = 1f / inFadeTime;
			}

			time_scale_enable = Time.timeScale > 0.0f;
			while (m_FadeVolume < fadeEndVolume && fadeSpeedRate > 0f)
			{
				if (time_scale_enable)
				{
					m_FadeVolume += Time.deltaTime * fadeSpeedRate;
				}
				if (!time_scale_enable)
				{
					m_FadeVolume += Time.unscaledDeltaTime * fadeSpeedRate;
				}
				if (m_FadeVolume > fadeEndVolume)
				{
					m_FadeVolume = fadeEndVolume;
				}

				m_AudioSource.volume = _CalcGetVolume(m_BaseVolume * m_FadeVolume);
				yield return null;
			}

			m_FadeVolume = fadeEndVolume;
			m_AudioSource.volume = _CalcGetVolume(m_BaseVolume * m_FadeVolume);

			// Clearing m_isPlay here leaves IsPlaying to the AudioSource's own state.
			m_isFade = false;
			m_isPlay = false;
			m_IEnumerator = null;
		}

		/// <summary>
		/// If the fade factor is already at or below fadeEndVolume, or inFadeTime is 0 or less, the
		/// factor is set straight to the target.
		/// </summary>
		public void FadeOut(float inFadeTime, float fadeEndVolume, bool end_stop)
		{
			if (m_IEnumerator != null)
			{
				SoundManager.I.StopCoroutine(m_IEnumerator);
			}

			m_isFade = true;
			m_IEnumerator = _IEFadeOut(inFadeTime, fadeEndVolume, end_stop);
			SoundManager.I.StartCoroutine(m_IEnumerator);
		}

		private IEnumerator _IEFadeOut(float inFadeTime, float fadeEndVolume, bool end_stop)
		{
			float fadeSpeedRate = 0f;
			if (inFadeTime > 0f)
			{
				fadeSpeedRate = 1f / inFadeTime;
			}

			bool time_scale_enable = Time.timeScale > 0.0f;
			while (m_FadeVolume > fadeEndVolume && fadeSpeedRate > 0f)
			{
				if (time_scale_enable)
				{
					m_FadeVolume -= Time.deltaTime * fadeSpeedRate;
				}
				if (!time_scale_enable)
				{
					m_FadeVolume -= Time.unscaledDeltaTime * fadeSpeedRate;
				}
				if (m_FadeVolume < fadeEndVolume)
				{
					m_FadeVolume = fadeEndVolume;
				}

				m_AudioSource.volume = _CalcGetVolume(m_BaseVolume * m_FadeVolume);
				yield return null;
			}

			m_FadeVolume = fadeEndVolume;
			m_AudioSource.volume = _CalcGetVolume(m_BaseVolume * m_FadeVolume);

			if (end_stop)
			{
				m_AudioSource.Stop();
			}

			m_isFade = false;
			m_isPlay = false;
			m_IEnumerator = null;
		}

		public void Stop()
		{
			m_AudioSource.Stop();
			m_isFade = false;
			m_isPlay = false;
			// Resetting the fade factor to 0 makes a later FadeIn rise from silence.
			m_FadeVolume = 0f;

			if (m_IEnumerator != null)
			{
				SoundManager.I.StopCoroutine(m_IEnumerator);
			}

			m_IEnumerator = null;
		}

		private float _CalcGetVolume(float volLvRatio)
		{
			if (volLvRatio <= 0f)
			{
				return 0f;
			}

			if (volLvRatio >= 1f)
			{
				return 1f;
			}

			// Each halving of the ratio multiplies the volume by about 0.316, so 0.5 gives 0.316
			// and 0.25 gives 0.1.
			return Mathf.Pow(10f,-Mathf.Log(1f / volLvRatio, 2f) * 0.5f);
		}

		public void SetVolume(float inVolume)
		{
			m_BaseVolume = inVolume;
			m_AudioSource.volume = _CalcGetVolume(m_BaseVolume * m_FadeVolume);
		}

		/// <summary>
		/// Only stores the factor; the source volume changes at the next SetVolume call or fade
		/// step.
		/// </summary>
		public void SetFadeVolume(float inVolume) {

			m_FadeVolume = inVolume;
		}

		public void ClipisNull()
		{
			if (m_AudioSource.clip != null)
			{
				m_AudioSource.clip = null;
			}
			if (m_AudioSource.outputAudioMixerGroup != null)
			{
				m_AudioSource.outputAudioMixerGroup = null;
			}

		}
	}
}
