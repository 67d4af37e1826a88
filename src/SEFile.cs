/*
 * Sound effect table in a ScriptableObject, found by SEFileLabel index or label string. Each entry
 * holds a path string, two float volumes and two booleans, MultipleAfter and MultipleSkip.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class SEFile_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SEFileLabel))]
	public SEFile[] ListArray;
	public SEFile GetData(SEFileLabel id){ return(ListArray[(int)id]); }
	public SEFile GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].SEFileLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class SEFile
{
	public SEFileLabel	SEFileLabel;			
	public string		SEFileLabel_string;	
	public string		path;			
	/// <summary>
	/// VolumeSwitch and VolumePS are stored side by side, and no range is enforced on either.
	/// </summary>
	public float		VolumeSwitch;
	public float		VolumePS;
	public bool			MultipleAfter;
	public bool			MultipleSkip;
}


public class SEFile_DataObject : ScriptableObject
{
	public SEFile_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
