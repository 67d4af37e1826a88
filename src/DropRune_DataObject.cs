/*
 * ScriptableObject that wraps a DropRune_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class DropRune_DataObject : ScriptableObject
{
	public DropRune_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
