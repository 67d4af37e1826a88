/*
 * Scene-wide audio entry point that owns one BGM controller, one SE controller and the registered
 * SoundInfo tables they look up by ID. Initialize creates both controllers and the SE pool, but
 * the ready flag is set separately by SetInitialized; until then Update and most public calls
 * return early. Update drives both controllers every frame. Jingles are played through the SE pool
 * while BGM fades or stops, and a coroutine counting unscaled time then restores or starts BGM.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

namespace lorriMex
{
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{

private SoundManager_BGM m_BGMManager =null;
private SoundManager_SE m_SEManager =null;
private Object m_SoundObjectPrefab=null;
private bool m_Initialized=false;
private List<SoundInfo> m_BGMSoundInfoList = new List<SoundInfo>();
private List<SoundInfo> m_SESoundInfoList = new List<SoundInfo>();
/// <summary>
/// Holds only the coroutine started by the BGM-switching PlayJingle overload, so that StopJingle
/// can cancel it; the other overload does not store its coroutine.
/// </summary>
private IEnumerator m_JingleEnumerator = null;


public bool isFadeBGM()
{
	if(m_BGMManager==null) return false;
	return m_BGMManager.isFadeBGM;
}

public bool isInitialized()
{
	return m_Initialized;
}

public void SetInitialized()
{
	m_Initialized = true;
}

protected override void OnSelfAwake()
{
	m_Initialized = false;
}

/// <summary>
/// SetInitialized must follow this call: the early-return guard reads that flag, not whether the
/// controllers already exist.
/// </summary>
public void Initialize(Object object_prefab, AudioMixer _audio_mixer, AudioMixerGroup _audio_mixer_group)
{
	if(m_Initialized ==true)
	{
		Debug.LogError("Initialize Error::isActive");
		return;
	}

	m_SoundObjectPrefab = object_prefab;
	m_BGMManager = new SoundManager_BGM();
	m_SEManager = new SoundManager_SE();
	m_SEManager.Initialize(_audio_mixer, _audio_mixer_group);
}


void Update()
{
	if(m_Initialized ==false)
	{
		return;
	}

	if(m_BGMManager != null) m_BGMManager.UpdateBGM();
	if(m_SEManager != null) m_SEManager.UpdateSE();
}

public void AddBGMSoundInfo(SoundInfo info)
{
	m_BGMSoundInfoList.Add(info);
}
public void AddSESoundInfo(SoundInfo info)
{
	m_SESoundInfoList.Add(info);
}


/// <summary>
/// Instantiates the sound prefab as a child of this object; GetComponent returns null if the prefab
/// has no SoundObject.
/// </summary>
public SoundObject CreateSoundObject(string set_name)
{
	GameObject obj= RLib.Instantiate(m_SoundObjectPrefab, transform, false) as GameObject;
	return obj.GetComponent<SoundObject>();
}


/// <summary>
/// Linear search by SoundID; an unknown ID logs a warning and falls back to the first entry, and an
/// empty list throws ArgumentOutOfRangeException.
/// </summary>
public SoundInfo GetBGMInfo(int inBGMID)
{
	for(int i=0; i<m_BGMSoundInfoList.Count; ++i)
	{
		if(m_BGMSoundInfoList[i].SoundID == inBGMID)
		{
			return m_BGMSoundInfoList[i];
		}
	}
	Debug.LogWarning(Sbt.i + "BGMInfo is None >> "+ inBGMID);
	return m_BGMSoundInfoList[0];
}

public SoundInfo GetSEInfo(int inSEID)
{
	for(int i=0; i<m_SESoundInfoList.Count; ++i)
	{
		if(m_SESoundInfoList[i].SoundID == inSEID)
		{
			return m_SESoundInfoList[i];
		}
	}
	Debug.LogWarning(Sbt.i + "SEInfo is None >> "+ inSEID);
	return m_SESoundInfoList[0];
}

public void SetOptionBGMVolume(float inVolume)
{
	if(m_Initialized ==false)
	{
		return;
	}
	m_BGMManager.SetOptionVolume(inVolume);
}

public void SetSystemBGMVolume(float inVolume)
{
	if(m_Initialized ==false)
	{
		return;
	}
	m_BGMManager.SetSystemVolume(inVolume);
}

public void SetOptionSEVolume(float inVolume)
{
	if(m_Initialized ==false)
	{
		return;
	}
	m_SEManager.SetVolume(inVolume);
}

public int GetPlayBGMID()
{
	if(m_Initialized ==false)
	{
		return -1;
	}
	if(m_BGMManager == null)
	{
		return -1;
	}
	// Returns 0 when ready but nothing is playing, as opposed to -1 when not initialized.
	if(m_BGMManager.CurrentBGM != null && m_BGMManager.CurrentBGM.IsPlaying())
	{
		return m_BGMManager.CurrentBGM.GetSoundID();
	}
	return 0;
}

/// <summary>
/// Negative IDs are ignored; no = 1 selects the second file path of the track, and any other value
/// selects the first.
/// </summary>
public void PlayBGM(int inSoundID, int no, float inFadeTime = 0.5f,float inVolumePar =1.0f)
{
	if(inSoundID < 0)
	{
		return;
	}
	if(m_Initialized == false)
	{
		return;
	}
	m_BGMManager.Play(inSoundID, no, inFadeTime,inVolumePar);
}

public void StopBGM(float inFadeTime)
{
	if(m_Initialized == false)
	{
		return;
	}
	m_BGMManager.Stop(inFadeTime);
}
public void FadeOutBGM(float inFadeTime,float inEndVolume = 0.0f,bool end_stop = false)
{
	if(m_Initialized == false)
	{
		return;
	}
	m_BGMManager.FadeOut(inFadeTime,inEndVolume,end_stop);
}



public SoundObject PlaySE(int inSEID,bool usePitchCon=false, float fDelay = 0.0f,float inVolume = 1.0f)
{
	if(m_Initialized == false)
	{
		return null;
	}

	return m_SEManager.Play(inSEID,usePitchCon,fDelay,inVolume);
}
public SoundObject PlaySE(SEFileLabel inSEID,bool usePitchCon=false, float fDelay = 0.0f,float inVolume = 1.0f)
{
	return PlaySE((int)inSEID,usePitchCon,fDelay,inVolume);
}


public SoundObject PlayJingle(int inJingleID)
{
	if(m_Initialized == false)
	{
		return null;
	}
	// BGM is faded to zero volume without stopping, so the coroutine can later fade the same track
	// back in.
	m_BGMManager.FadeOut(0.1f, 0.0f, false);
	SoundObject so =m_SEManager.Play(inJingleID, false);

	float time = so.GetLength();

	StartCoroutine(_JingleEnumerator(time));
	return so;
}

/// <summary>
/// Counts down with unscaled delta time so the wait runs even when Time.timeScale is 0; a 2.5 s
/// jingle waits about 2.5 real seconds, then BGM fades in over 0.2 s.
/// </summary>
private IEnumerator _JingleEnumerator(float sound_time =1.0f)
{
	while(sound_time >0.0f)
	{
		sound_time -=Time.unscaledDeltaTime;
		yield return null;
	}
	m_BGMManager.FadeIn(0.2f);
	yield break;
}


/// <summary>
/// Stops the current BGM rather than pausing it, then starts inBGMID after the wait; a sound_time
/// of zero or less uses the clip length.
/// </summary>
public SoundObject PlayJingle(int inJingleID,float sound_time,int inBGMID, int no)
{
	if(m_Initialized == false)
	{
		return null;
	}
	StopBGM(0.1f);
	SoundObject so =m_SEManager.Play(inJingleID, false);

	float time = so.GetLength();
	if(sound_time <= 0.0f)
	{
		sound_time =time;
	}

	m_JingleEnumerator = _JingleEnumerator(inBGMID,no, sound_time);
	StartCoroutine(m_JingleEnumerator);
	return so;
}


private IEnumerator _JingleEnumerator(int inBGMID, int no,float sound_time =1.0f)
{
	while(sound_time >0.0f)
		{
		sound_time -=Time.unscaledDeltaTime;
		yield return null;
		}
	PlayBGM(inBGMID, no,0.5f);
	m_JingleEnumerator=null;
	yield break;
}

/// <summary>
/// Cancels only the pending BGM start; the jingle sound itself keeps playing.
/// </summary>
public void StopJingle()
{
	if(m_JingleEnumerator!=null)
	{
		StopCoroutine(m_JingleEnumerator);
	}
	m_JingleEnumerator =null;
}




public bool IsPlayBGM()
{
	if(m_Initialized == false)
	{
		return false;
	}

	return m_BGMManager.IsPlay();
}


public void StopAllSE(float inFadeTime=0.0f)
{
	if(m_Initialized == false)
	{
		return;
	}
	m_SEManager.StopAll(inFadeTime);
}

}
}
