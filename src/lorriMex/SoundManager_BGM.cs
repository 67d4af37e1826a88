/*
 * Tracks BGM in two slots: slot 0 is the current track, and slot 1 holds a newly started track
 * until UpdateBGM promotes it once slot 0 is empty. Play fades out the current track with
 * stop-at-end and puts the new SoundObject in slot 1. UpdateBGM destroys the stopped track, which
 * frees slot 0. Volume is system × option × per-track SoundInfo volume.
 */
using UnityEngine;
using lorriMex;

namespace lorriMex
{
public class SoundManager_BGM
{

private SoundObject[] m_CurrentBGM = new SoundObject[2];
private float m_OptionVolume = 1.0f;
private float m_SystemVolume = 1.0f;

public SoundObject CurrentBGM
{
	get
	{
		if(m_CurrentBGM[0] == null) return null;
		if(m_CurrentBGM[0].gameObject == null) return null;
		return m_CurrentBGM[0];
	}
}

public bool isFadeBGM
{
	get
	{
		if(m_CurrentBGM[0] == null) return false;
		if(m_CurrentBGM[0].gameObject == null) return false;
		return m_CurrentBGM[0].isFade();
	}
}

private AudioClip GetAudioClip(int inSoundID, int no)
{
	SoundInfo ci = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetBGMInfo(inSoundID);
	string file_path = ci.FilePath1;
	string edit_path = ci.EditorPath1;
	// A value of 1 picks the second file and editor path; every other value keeps the first.
	if(no==1)
	{
		file_path = ci.FilePath2;
		edit_path = ci.EditorPath2;
	}
	return GlobalParam.I.poolRes.Load2Data<AudioClip>(edit_path,"sound",file_path);
}

public void UpdateBGM()
{
	if(m_CurrentBGM[0] !=null || m_CurrentBGM[1] !=null)
	{
		// Promotion happens only when slot 0 is null or its object has been destroyed.
		if(CurrentBGM ==null)
		{
			m_CurrentBGM[0] = m_CurrentBGM[1];
			m_CurrentBGM[1] = null;
		}
	}


	if(CurrentBGM !=null)
	{
		// A stopped track is destroyed only while GameScript.IsApplicationFocus is true.
		if(!CurrentBGM.IsPlaying() && GameScript.IsApplicationFocus)
		{
			lorriMex.RLib.Destroy(CurrentBGM.gameObject,0);
		}
	}
}


public void SetOptionVolume(float inVolume)
{
	m_OptionVolume = inVolume;
	if(CurrentBGM != null)
	{
		SoundInfo ci = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetBGMInfo(CurrentBGM.GetSoundID());
		CurrentBGM.SetVolume(m_SystemVolume *m_OptionVolume *ci.Volume);
	}
}


public void SetSystemVolume(float inVolume)
{
	m_SystemVolume = inVolume;
	if(CurrentBGM != null)
	{
		SoundInfo ci = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetBGMInfo(CurrentBGM.GetSoundID());
		CurrentBGM.SetVolume(m_SystemVolume *m_OptionVolume *ci.Volume);
	}
}

public void Play(int inSoundID,int no =0, float inFadeTime = 2.0f,float inVolume =1.0f)
{
	float stopFadeTime =inFadeTime;
	float playFadeTime =inFadeTime;
	// Requesting the ID that is already playing fades it back in rather than restarting it.
	if(CurrentBGM != null && CurrentBGM.IsPlaying()&& CurrentBGM.GetSoundID() == inSoundID)
	{
		CurrentBGM.FadeIn(playFadeTime);
		return;
	}
	// Refused while both slots are occupied, meaning the previous change has not been promoted
	// yet.
	if(m_CurrentBGM[0] != null && m_CurrentBGM[1] != null)
	{
		Debug.LogWarning("Set BGMLabel is ChangeDouble");
		return;
	}

	SoundInfo info = lorriMex.SingletonMonoBehaviour<SoundManager>.I.GetBGMInfo(inSoundID);
	// For example, system 0.8 × option 0.5 × request 1.0 × info 0.6 gives 0.24.
	inVolume = m_SystemVolume* m_OptionVolume*inVolume*info.Volume;
	Stop(stopFadeTime);
	SoundObject so = lorriMex.SingletonMonoBehaviour<SoundManager>.I.CreateSoundObject("BGMClip_" + GlobalParam.I.GetIntString(inSoundID));
	AudioClip ac = GetAudioClip(inSoundID, no);
	so.PlayAudio(ac, info, info.IsLoop, inVolume, playFadeTime, null);

	m_CurrentBGM[1] =so;
}


public void Stop(float inFadeTime)
{
	// Fades to zero and stops at the end, which lets UpdateBGM destroy the object afterwards.
	FadeOut(inFadeTime,0.0f,true);
}

public void FadeIn(float inFadeTime)
{
	if(CurrentBGM!= null && CurrentBGM.IsPlaying())
	{
		CurrentBGM.FadeIn(inFadeTime);
	}
}

public void FadeOut(float inFadeTime,float inEndVolume,bool end_stop)
{
	if(CurrentBGM!= null && CurrentBGM.IsPlaying())
	{
		CurrentBGM.FadeOut(inFadeTime,inEndVolume,end_stop);
	}
}



public bool IsPlay()
{
	if(CurrentBGM!= null && CurrentBGM.IsPlaying())
	{
		return true;
	}
	return false;
}
}
}
