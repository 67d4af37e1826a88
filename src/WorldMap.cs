/*
 * World map table in a ScriptableObject; Stage.WorldMap labels resolve here. Each entry has two
 * popup indices, an icon and a localized name. It also holds the flag, operator and operand triple
 * shared with Stage, Rune and WorldMapPath.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class WorldMap_Data
{
	[SerializeField]
	[EnumListLabel(typeof(WorldMapLabel))]
	public WorldMap[] ListArray;
	public WorldMap GetData(WorldMapLabel id){ return(ListArray[(int)id]); }
	public WorldMap GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].WorldMapLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class WorldMap
{
	public WorldMapLabel		WorldMapLabel;				
	public string				WorldMapLabel_string;		
	/// <summary>
	/// Each entry has two independent popup indices, and nothing here picks between them.
	/// </summary>
	public int					PopupIndexDS;				// DSでのPopup位置指定
	public int					PopupIndexCS;				// CSでのPopup位置指定
	public string				IconName;					// アイコンファイル名
	public rLanguageText		WorldMapName;				// 部隊名(日英共通)
	public FlagLabel			FlagLabel;					// フラグコントローラ
	public eComparisonOperation	Operation;					// オペレーション
	public int					OperationParam;				// オペレーションパラメータ
}


public class WorldMap_DataObject : ScriptableObject
{
	public WorldMap_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
