/*
 * Table of localized name and body text pairs keyed by ScpText1Label and kept in a
 * ScriptableObject; its layout matches ScpText2 field for field.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class ScpText1_Data
{
	[SerializeField]
	[EnumListLabel(typeof(ScpText1Label))]
	public ScpText1[] ListArray;
	public ScpText1 GetData(ScpText1Label id){ return(ListArray[(int)id]); }
	public ScpText1 GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// string == is ordinal and case-sensitive; a null label_name matches an entry whose
			// label string is null.
			if(ListArray[i].ScpText1Label_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class ScpText1
{
	public ScpText1Label	ScpText1Label;			
	public string			ScpText1Label_string;		
	public rLanguageText	nametext;
	public rLanguageText	text;
}


public class ScpText1_DataObject : ScriptableObject
{
	public ScpText1_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
