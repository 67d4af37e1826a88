/*
 * Trophy definitions in a ScriptableObject, each with an icon, a name, a route and a
 * TrophyPresentLabel array resolved through TrophyPresent_Data; entries are fetched by label index
 * or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class TrophyTable_Data
{
	[SerializeField]
	[EnumListLabel(typeof(TrophyTableLabel))]
	public TrophyTable[] ListArray;
	public TrophyTable GetData(TrophyTableLabel id){ return(ListArray[(int)id]); }
	public TrophyTable GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].TrophyTableLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class TrophyTable
{
	public TrophyTableLabel	TrophyTableLabel;			
	public string			TrophyTableLabel_string;	
	public string			IconName;					// アイコンファイル名
	public rLanguageText	TrophyName;
	public eStoryType		Route;						// 表示するルート
	/// <summary>
	/// TrophyMaxRank and TrophyPresent.Length are stored separately, and nothing here keeps them
	/// equal.
	/// </summary>
	public int				TrophyMaxRank;				// TrophyPresent要素数
	public int				TrophyValMax;				// 達成閾値(最終)
	/// <summary>
	/// This is an array of labels, not records, so each one must be looked up in
	/// TrophyPresent_Data.
	/// </summary>
	public TrophyPresentLabel[]	TrophyPresent;
}


public class TrophyTable_DataObject : ScriptableObject
{
	public TrophyTable_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
