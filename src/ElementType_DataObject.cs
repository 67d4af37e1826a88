/*
 * ScriptableObject that wraps an ElementType_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class ElementType_DataObject : ScriptableObject
{
	public ElementType_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
