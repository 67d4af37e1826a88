/*
 * Maps each ScpLabel to a script file name inside a ScriptableObject; Stage holds five ScpLabel
 * fields that resolve to entries here through GetData.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class Scp_Data
{
	[SerializeField]
	[EnumListLabel(typeof(ScpLabel))]
	public Scp[] ListArray;
	public Scp GetData(ScpLabel id){ return(ListArray[(int)id]); }
	public Scp GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// A null element in ListArray throws here rather than being skipped.
			if(ListArray[i].ScpLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class Scp
{
	public ScpLabel	ScpLabel;			
	public string	ScpLabel_string;		
	public string	FileName;
}


public class Scp_DataObject : ScriptableObject
{
	public Scp_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
