/*
 * Table of shape placement data (vertical offset, Y rotation and chip prefab name), kept in a
 * ScriptableObject and fetched by ShapeTypeLabel index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class ShapeType_Data
{
	[SerializeField]
	[EnumListLabel(typeof(ShapeTypeLabel))]
	public ShapeType[] ListArray;
	/// <summary>
	/// Relies on ListArray holding one entry per enum value, in enum order.
	/// </summary>
	public ShapeType GetData(ShapeTypeLabel id){ return(ListArray[(int)id]); }
	public ShapeType GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].ShapeTypeLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class ShapeType
{
	public ShapeTypeLabel	ShapeTypeLabel;			
	public string			ShapeTypeLabel_string;	
	public float			PosYAdd;				// パネルからの位置のズレ
	public float			Rotation;				// Ｙ軸の回転
	public string			ChipPrefabName;			// チップのPrefab名
}


public class ShapeType_DataObject : ScriptableObject
{
	public ShapeType_Data Data;
	/// <summary>
	/// Returns the entry count and throws when Data is unassigned.
	/// </summary>
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
