/*
 * ScriptableObject that wraps an EnchantCategory_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class EnchantCategory_DataObject : ScriptableObject
{
	public EnchantCategory_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
