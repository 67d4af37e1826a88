using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

/// <summary>
/// One row of the trophy table; rows are matched by label or by label name.
/// </summary>
[System.Serializable]
public class PSTrophyTable
{
	public PSTrophyTableLabel	PSTrophyTableLabel;	
	public string				PSTrophyTableLabel_string;	
	public rLanguageText		TrophyName;
	public rLanguageText		TrophyText;
	public TrophyPresentLabel[]	TrophyPresent;
}


/// <summary>
/// Asset wrapper; GetListArrayNum reads Data.ListArray.Length, so Data and its array must be
/// assigned first.
/// </summary>
public class PSTrophyTable_DataObject : ScriptableObject
{
	public PSTrophyTable_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
