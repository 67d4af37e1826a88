/*
 * ScriptableObject that wraps an EndingImage_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class EndingImage_DataObject : ScriptableObject
{
	public EndingImage_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
