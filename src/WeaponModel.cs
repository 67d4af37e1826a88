using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class WeaponModel_Data
{
	[SerializeField]
	[EnumListLabel(typeof(WeaponModelLabel))]
	public WeaponModel[] ListArray;
	/// <summary>
	/// Index by label value; model rows must follow WeaponModelLabel order.
	/// </summary>
	public WeaponModel GetData(WeaponModelLabel id){ return(ListArray[(int)id]); }
	/// <summary>
	/// First exact name match is returned, or null when none is found.
	/// </summary>
	public WeaponModel GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].WeaponModelLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

/// <summary>
/// Asset wrapper; the count throws if Data or its array is unset.
/// </summary>
public class WeaponModel_DataObject : ScriptableObject
{
	public WeaponModel_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
