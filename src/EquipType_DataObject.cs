/*
 * ScriptableObject that wraps an EquipType_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class EquipType_DataObject : ScriptableObject
{
	public EquipType_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
