/*
 * Table of world map paths in a ScriptableObject, each holding only a label and a flag, comparison
 * operator and int operand, looked up by label index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class WorldMapPath_Data
{
	[SerializeField]
	[EnumListLabel(typeof(WorldMapPathLabel))]
	public WorldMapPath[] ListArray;
	public WorldMapPath GetData(WorldMapPathLabel id){ return(ListArray[(int)id]); }
	public WorldMapPath GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// The match is exact and ordinal; the first equal label string wins, and otherwise the
			// result is null.
			if(ListArray[i].WorldMapPathLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class WorldMapPath
{
	public WorldMapPathLabel	WorldMapPathLabel;			
	public string				WorldMapPathLabel_string;	
	public FlagLabel			FlagLabel;					// フラグコントローラ
	public eComparisonOperation	Operation;					// オペレーション
	public int					OperationParam;				// オペレーションパラメータ
}


public class WorldMapPath_DataObject : ScriptableObject
{
	public WorldMapPath_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
