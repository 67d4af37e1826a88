/*
 * Serializable effect table and record type; GetData maps an EffectLabel straight to an array
 * index, or returns the first exact string-label match or null. The records hold settings only and
 * have no behavior.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class Effect_Data
{
	[SerializeField, EnumListLabel(typeof(EffectLabel))]
	public Effect[]	ListArray;
	public Effect GetData(EffectLabel id){ return ListArray[(int)id];}

	public Effect GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EffectLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class Effect
{
	public EffectLabel		EffectLabel;
	public string	EffectLabel_string;

	public string	FileName;
	public float	LifeTime;
	public float	QuakeDelay;
	public float	QuakeTime;
	public float	QuakeXMin;
	public float	QuakeXMax;
	public float	QuakeYMin;
	public float	QuakeYMax;
	public float	QuakeSetTiming;
	public float	QuakeCameraSpeed;
	public float	QuakeAttenuation;
	public bool	ThrowAngle;
	public bool	UseParent;
	/// <summary>
	/// SEDelay and SE are separate arrays, and this class does not require their lengths to match.
	/// </summary>
	public float[]	SEDelay;
	public SEFileLabel[]	SE;
}
