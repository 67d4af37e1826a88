/*
 * Small serializable table of rune categories, each with an icon name and a localized list label,
 * kept in a ScriptableObject; Rune.RuneType values index its ListArray through GetData.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class RuneType_Data
{
	[SerializeField]
	[EnumListLabel(typeof(RuneTypeLabel))]
	public RuneType[] ListArray;
	/// <summary>
	/// Casts the label to int and indexes directly, so a mismatched array order returns the wrong
	/// entry.
	/// </summary>
	public RuneType GetData(RuneTypeLabel id){ return(ListArray[(int)id]); }
	public RuneType GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].RuneTypeLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class RuneType
{
	public RuneTypeLabel	RuneTypeLabel;			
	public string			RuneTypeLabel_string;	
	public string			IconName;
	public rLanguageText	ListLabelName;
}


public class RuneType_DataObject : ScriptableObject
{
	public RuneType_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
