/*
 * ScriptableObject that wraps an EndingText_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class EndingText_DataObject : ScriptableObject
{
	public EndingText_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
