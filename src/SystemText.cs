/*
 * Table of localized system strings keyed by SystemTextLabel inside a ScriptableObject, read by
 * label index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class SystemText_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SystemTextLabel))]
	public SystemText[] ListArray;
	public SystemText GetData(SystemTextLabel id){ return(ListArray[(int)id]); }
	public SystemText GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// Each call walks the array from the start, which the enum overload avoids.
			if(ListArray[i].SystemTextLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class SystemText
{
	public SystemTextLabel	SystemTextLabel;			
	public string			SystemTextLabel_string;		
	public rLanguageText	text;				// テキスト
}


public class SystemText_DataObject : ScriptableObject
{
	public SystemText_Data Data;
	/// <summary>
	/// Zero when the array is empty.
	/// </summary>
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
