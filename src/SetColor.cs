/*
 * Maps each SetColorLabel to a file name in a ScriptableObject table; State.Color holds a
 * SetColorLabel that resolves here.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class SetColor_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SetColorLabel))]
	public SetColor[] ListArray;
	public SetColor GetData(SetColorLabel id){ return(ListArray[(int)id]); }
	public SetColor GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// A linear search, so its cost grows with the table; the enum overload is a direct
			// index instead.
			if(ListArray[i].SetColorLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class SetColor
{
	public SetColorLabel	SetColorLabel;			
	public string			SetColorLabel_string;		
	public string			FileName;
}


public class SetColor_DataObject : ScriptableObject
{
	public SetColor_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
