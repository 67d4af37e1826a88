/*
 * Table of name entries, each pairing a tribe label with localized name and info text, stored in a
 * ScriptableObject and read by label index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class RandomName_Data
{
	[SerializeField]
	[EnumListLabel(typeof(RandomNameLabel))]
	public RandomName[] ListArray;
	public RandomName GetData(RandomNameLabel id){ return(ListArray[(int)id]); }
	public RandomName GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// When label strings repeat, the earliest entry wins; no match returns null.
			if(ListArray[i].RandomNameLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class RandomName
{
	public RandomNameLabel	RandomNameLabel;		
	public string			RandomNameLabel_string;	
	public CharaTribeLabel	CharaTribe;
	public rLanguageText	CharaName;
	public rLanguageText	UnitInfoText;
}


public class RandomName_DataObject : ScriptableObject
{
	public RandomName_Data Data;
	/// <summary>
	/// Throws if Data or its array was never assigned.
	/// </summary>
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
