/*
 * Trophy reward tiers in a ScriptableObject, keyed by TrophyPresentLabel; TrophyTable and
 * PSTrophyTable both list TrophyPresentLabel arrays that resolve here. Each tier holds a value,
 * text and money, plus one equip, item and rune, each with its count.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class TrophyPresent_Data
{
	[SerializeField]
	[EnumListLabel(typeof(TrophyPresentLabel))]
	public TrophyPresent[] ListArray;
	public TrophyPresent GetData(TrophyPresentLabel id){ return(ListArray[(int)id]); }
	public TrophyPresent GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].TrophyPresentLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class TrophyPresent
{
	public TrophyPresentLabel	TrophyPresentLabel;			
	public string				TrophyPresentLabel_string;	
	public int					TrophyVal;
	public rLanguageText		TrophyText;					// テキスト
	public int					TrophyMoney;				// 報酬
	/// <summary>
	/// Each reward label has its own separate count, and the values are stored unchecked.
	/// </summary>
	public EquipLabel			TrophyEquip;
	public int					TrophyEquipNum;
	public ItemLabel			TrophyItem;
	public int					TrophyItemNum;
	public RuneLabel			TrophyRune;					// トロフィー・ルーン
	public int					TrophyRuneNum;
}

public class TrophyPresent_DataObject : ScriptableObject
{
	public TrophyPresent_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
