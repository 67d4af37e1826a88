/*
 * Unity asset that holds one WeaponModel_Data and reports the length of its ListArray.
 */
using UnityEngine;

public class WeaponModel_DataObject : ScriptableObject
{
	public WeaponModel_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
