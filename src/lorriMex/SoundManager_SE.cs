/*
 * Pools SoundObjects for sound effects. Initialize creates 25 inactive objects, RentalObject
 * activates a free one or grows the pool up to 100, and UpdateSE deactivates those that have
 * stopped so they can be reused. Play applies per-ID rules from SoundInfo (return the sound
 * already playing, or stop it first), scales the volume, and can set a mixer pitch parameter to
 * offset Time.timeScale.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using lorriMex;

namespace lorriMex
{
public class SoundManager_SE
{
private const int m_ObjectListNum = 25;
private const int m_ObjectListNumMax = 100;

private List<SoundObject> m_PlayList = new List<SoundObject>();
private List<SoundObject> m_ObjectList = new List<SoundObject>();
private AudioMixer m_AudioMixer = null;
private AudioMixerGroup m_AudioMixerGroup = null;

/// <summary>
/// Option volume multiplier, applied only to sounds started after it changes.
/// </summary>
private float m_Volumet = 1.0f;
/// <summary>
/// Last value sent to the mixer, kept so an unchanged pitch does not call SetFloat again.
/// </summary>
private float m_AudioPitchParam = 1.0f;
private string m_SetAudioPitchParamName = "PitchParam";

private AudioClip GetAudioClip(int inSoundID)
{
	SoundInfo ci = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetSEInfo(inSoundID);
	string file_path = ci.FilePath1;
	string edit_path = ci.EditorPath1;
	return GlobalParam.I.poolRes.Load2Data<AudioClip>(edit_path,"sound",file_path);
}

public void Initialize(AudioMixer _audio_mixer, AudioMixerGroup _audio_mixer_group)
{
	m_AudioMixer = _audio_mixer;
	m_AudioMixerGroup = _audio_mixer_group;

	m_PlayList.Clear();
	m_ObjectList.Clear();

	for(int i=0;i<m_ObjectListNum;++i)
	{
		CreateObject();
	}
}

public void UpdateSE()
{
	for(int i=0;i<m_PlayList.Count;++i)
	{
		SoundObject so = m_PlayList[i];
		if(so.IsPlaying() == false)
		{
			m_PlayList.Remove(so);
			so.ClipisNull();
			RLib.SetSelfActive(so.gameObject, false);
			// Steps back after the removal so the element that shifted into slot i is not skipped.
			i--;
		}
	}
}

private SoundObject CreateObject()
{

	// At 100 objects no more are created, and Play then returns null.
	if(m_ObjectList.Count >= m_ObjectListNumMax)
	{
		return null;
	}

	SoundObject so = lorriMex.SingletonMonoBehaviour<SoundManager>.I.CreateSoundObject((Sbt.i +"SEObject_"+ m_ObjectList.Count));
	RLib.SetSelfActive(so.gameObject, false);
	m_ObjectList.Add(so);
	return so;
}

private SoundObject RentalObject(SoundInfo inSoundInfo)
{
	SoundObject so = null;
	for(int i=0;i<m_ObjectList.Count;++i)
	{
		SoundObject findObject = m_ObjectList[i];
		if(findObject.gameObject.activeSelf == true)
		{
			continue;
		}
		so = findObject;
		break;
	}

	if(so == null)
	{
		Debug.LogWarning( Sbt.i +"Add SoundObject Count " + m_ObjectList.Count );
		so = CreateObject();
	}

	if(so != null)
	{
		RLib.SetSelfActive(so.gameObject, true);
	}
	
	return so;
}

public void SetVolume(float inVolume)
{
	m_Volumet = inVolume;
}

/// <summary>
/// Among the playing objects with this ID, returns the one with the smallest PlayTime() value, or
/// null if there is none.
/// </summary>
private SoundObject GetPlay(int inID)
{

	SoundObject r = null;
	for(int i=0;i<m_PlayList.Count;++i)
	{
		SoundObject so = m_PlayList[i];
		if(so == null) continue;

		if(so.GetSoundID() != inID)
		{
			continue;
		}
		if(r !=null && r.PlayTime() < so.PlayTime()) continue;
		r = so;
	}

	return r;
}

public SoundObject Play(int inID,bool usePitchCon, float fDelay = 0.0f,float inVolume = 1.0f)
{
	SoundObject soCP = CheckPlay(inID);
	if(soCP != null)
	{
		return soCP;
	}

	SoundInfo info = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetSEInfo(inID);
	SoundObject so = RentalObject(info);
	if(so == null)
	{
		return null;
	}

	AudioClip ac = GetAudioClip(inID);
	inVolume =m_Volumet*info.Volume*inVolume;

	float pitch_param =1.0f;		// 音に影響を与えない為
	// For example, a timeScale of 0.5 gives pitch_param 0.5 and sets the mixer's PitchParam to 2.
	if(usePitchCon && Time.timeScale > 0.0f)	// 0で割らない為
	{
		pitch_param =Time.timeScale;	//timescale解除をかけたい音が再生された時に再生レートをtimeScaleの値にする音が１倍になる
		SetAudioPitch(1 / Time.timeScale);
	}

	so.PlayAudio(ac, info, info.IsLoop, inVolume,0.0f, m_AudioMixerGroup, pitch_param, fDelay);
	so.SetFadeVolume(1.0f);
	m_PlayList.Add(so);	
	return so;
}

public void SetAudioPitch(float _param)
{
	if(m_AudioMixer == null)
	{
		return;
	}

	if(Mathf.Approximately(m_AudioPitchParam,_param) == true)
	{
		return;
	}

	m_AudioMixer.SetFloat(m_SetAudioPitchParamName, _param);
	m_AudioPitchParam = _param;
}

private SoundObject CheckPlay(int inID)
{
	SoundObject so = GetPlay(inID);
	if(so == null)
	{
		return null;
	}

	SoundInfo info = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetSEInfo(inID);
	// MultipleSkip hands back the sound already playing and plays nothing new; MultipleAfter stops
	// it and lets a new one start; with neither flag the sounds overlap.
	if(info.MultipleSkip)	return so;
	if(info.MultipleAfter)	so.Stop();
	return null;
}

public void Stop(int inID)
{
	SoundObject so = GetPlay(inID);
	if(so == null)
	{
		return;
	}
	so.Stop();
}

public void StopAll(float inFadeTime=0.0f)
{
	for(int i=0;i<m_PlayList.Count;++i)
	{
		SoundObject so = m_PlayList[i];
		if(so == null) continue;

		// Each sound fades out and stops at the end; UpdateSE then returns it to the pool once it
		// is no longer playing.
		so.FadeOut(inFadeTime,0.0f, true);
	}	
}
}
}
