/*
 * Serializable rune table wrapped in a ScriptableObject and looked up by RuneLabel index or label
 * string. Each rune carries a RuneTypeLabel that indexes RuneType_Data. It also holds the same
 * flag, operator and operand triple that Stage, WorldMap and WorldMapPath hold.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class Rune_Data
{
	[SerializeField]
	[EnumListLabel(typeof(RuneLabel))]
	public Rune[] ListArray;
	public Rune GetData(RuneLabel id){ return(ListArray[(int)id]); }
	public Rune GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].RuneLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class Rune
{
	public RuneLabel			RuneLabel;								
	public string				RuneLabel_string;						
	public string				IconName;
	/// <summary>
	/// Two independent sort orders are kept for each rune.
	/// </summary>
	public int					SortID_JP;
	public int					SortID_EN;
	public rLanguageText		RuneName;
	public rLanguageText		EnchantAbilityName;
	public RuneTypeLabel		RuneType;
	public EnchantCategoryLabel	EnchantCategory;
	public FlagLabel			FlagLabel;
	public eComparisonOperation	Operation;
	public int					OperationParam;
	public int					Buy;
	public int					Sell;
	public bool					Rare;
	/// <summary>
	/// Param and Equip are plain arrays, and nothing here checks their lengths.
	/// </summary>
	public int[]				Param;
	public bool[]				Equip;
	public rLanguageText		RuneInfo;
}


public class Rune_DataObject : ScriptableObject
{
	public Rune_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
