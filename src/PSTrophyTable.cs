/*
 * Serializable trophy table kept in a ScriptableObject asset; callers fetch a record either by
 * enum label, used as the array index, or by its label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class PSTrophyTable
{
	public PSTrophyTableLabel	PSTrophyTableLabel;	
	public string				PSTrophyTableLabel_string;	
	public rLanguageText		TrophyName;
	public rLanguageText		TrophyText;
	public TrophyPresentLabel[]	TrophyPresent;
}


public class PSTrophyTable_DataObject : ScriptableObject
{
	public PSTrophyTable_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}

[System.Serializable]
public class PSTrophyTable_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(PSTrophyTableLabel))]
	public PSTrophyTable[] ListArray;

	public PSTrophyTable GetData(PSTrophyTableLabel id)
	{
		// The array order must follow the enum values, and a value past the end throws.
		return ListArray[(int)id];
	}
	public PSTrophyTable GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// The first exact, case-sensitive match wins.
			if(ListArray[i].PSTrophyTableLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
