/*
 * ScriptableObject that wraps a CharaType_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class CharaType_DataObject : ScriptableObject
{
	public CharaType_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
