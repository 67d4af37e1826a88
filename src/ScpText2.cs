/*
 * Second name-and-text table with the same layout as ScpText1 but its own label enum, so the two
 * label sets index separate arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class ScpText2_Data
{
	[SerializeField]
	[EnumListLabel(typeof(ScpText2Label))]
	public ScpText2[] ListArray;
	/// <summary>
	/// There is no bounds check: an enum value at or beyond ListArray.Length throws
	/// IndexOutOfRangeException.
	/// </summary>
	public ScpText2 GetData(ScpText2Label id){ return(ListArray[(int)id]); }
	public ScpText2 GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].ScpText2Label_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class ScpText2
{
	public ScpText2Label	ScpText2Label;			
	public string			ScpText2Label_string;		
	public rLanguageText	nametext;
	public rLanguageText	text;
}


public class ScpText2_DataObject : ScriptableObject
{
	public ScpText2_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
