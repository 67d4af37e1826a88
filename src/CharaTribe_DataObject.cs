/*
 * ScriptableObject that wraps a CharaTribe_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class CharaTribe_DataObject : ScriptableObject
{
	public CharaTribe_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
