/*
 * ScriptableObject that wraps an Equip_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class Equip_DataObject : ScriptableObject
{
	public Equip_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
